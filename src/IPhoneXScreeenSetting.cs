/*
 * Decides from SystemInfo whether the device is an iPhone with a notched screen. IsIPhoneX
 * compares the model string with a fixed list of identifiers. DeviceIOSAction instead parses the
 * model prefix and the iOS major version.
 */
using System.Text.RegularExpressions;
using Unity.XR.Huawei;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IPhoneXScreeenSetting : MonoBehaviour
{
    void Awake()
    {
    }

    public float UIMoveValus;
    RectTransform RT;

    static bool IsIPhoneX()
    {
        string devModel = SystemInfo.deviceModel;
        return devModel.Equals("iPhone10,3") || devModel.Equals("iPhone10,6") || //set X
                   devModel.Equals("iPhone11,8") || //set Xr
                   devModel.Equals("iPhone11,2") || devModel.Equals("iPhone11,6")//set Xs
                   ;
    }

    public bool DeviceIOSAction()
    {
        //设备型号
        string device = SystemInfo.deviceModel;
        //设备名称
        string strDeviceName = Regex.Replace(device.Split(',')[0], "[0-9]", "", RegexOptions.IgnoreCase);
        //设备版本
        int strDeviceVision = int.Parse(Regex.Replace(device.Split(',')[0], @"[^\d.\d]", ""));
        //系统版本
        int iOSsys = int.Parse(Regex.Replace(SystemInfo.operatingSystem, @"[^\d.\d]", "").Split('.')[0]);
        Debug.Log("iossys==" + iOSsys + " strDevice  " + device);
        if (iOSsys >= 11 && strDeviceName == "iPhone")
        {
            // Model numbers 11 and up pass. Model 10 passes only for the two exact identifiers
            // below, so "iPhone10,3" reaches the exact match.
            if (strDeviceVision > 10)
            {
                return true;
            }
            else if (device.Equals("iPhone10,3") || device.Equals("iPhone10,6"))
            {
                return true;
            }
        }
        return false;
    }

}
