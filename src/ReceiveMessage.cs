using UnityEngine;

public class ReceiveMessage
{
    /// <summary>
    /// True when the phone can reach a network.
    /// </summary>
    public static bool IsNetwork()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
