/*
 * A coroutine reads the device location once. It stops if the user disabled location and polls
 * every second while it initializes. Once running, it stores longitude and latitude in statics and
 * invokes the registered star reposition callback.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The phone's location; once a fix arrives every star is placed again.
/// </summary>
public class GetGPS : MonoBehaviour
{
    public static float longitude;
    public static float latitude;

    IEnumerator Start()
    {
        if (!Input.location.isEnabledByUser)
        {
            Debug.Log("定位服务未开启");
            yield break;
        }

        Input.location.Start();
        while (Input.location.status == LocationServiceStatus.Initializing)
        {
            yield return new WaitForSeconds(1);
        }

        if (Input.location.status == LocationServiceStatus.Running)
        {
            longitude = Input.location.lastData.longitude;
            latitude = Input.location.lastData.latitude;
            if (UsingModels.Instance.SetAllStarPosition != null)
                UsingModels.Instance.SetAllStarPosition();
        }
    }
}
