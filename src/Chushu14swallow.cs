/*
 * Starts the audio source again every 5 seconds for as long as the object exists. Play restarts a
 * clip that is still playing.
 */
using UnityEngine;
using System.Collections;

public class Chushu14swallow : MonoBehaviour
{
    public AudioSource audioSource;
    IEnumerator Start()
    {
        while (true)
        {
            audioSource.Play();
            yield return new WaitForSeconds(5);
        }
    }

}
