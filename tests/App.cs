using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's state is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the app as a new user would (fresh PlayerPrefs file, offline, in Beijing) and keeps what it logs.
/// </summary>
public class App : IDisposable
{
    static readonly string Prefs = Path.Combine(Path.GetTempPath(), "xingxie-tests-prefs.json");
    protected StringWriter Log = new StringWriter();
    TextWriter console = Console.Out;

    public App()
    {
        File.Delete(Prefs);
        Environment.SetEnvironmentVariable("UNITY_PREFS", Prefs);
        Environment.SetEnvironmentVariable("UNITY_OFFLINE", "1");
        Environment.SetEnvironmentVariable("UNITY_LOCATION", "39.9,116.4");
        Console.SetOut(Log);
    }

    public virtual void Dispose()
    {
        Console.SetOut(console);
    }

    /// <summary>A launch after consent: the main scene, running.</summary>
    protected static void StartMain()
    {
        PlayerPrefs.SetInt("UserAgreePrivacy", 1);
        Host.Launch();
        Player.Wait(0.5f);
    }

    protected static T Get<T>(string name)
    {
        return Host.Find(name).GetComponent<T>();
    }

    protected static void Query(string id)
    {
        Host.Execute("type InputFieldID " + id);
        Host.Execute("call XingxieControl StartQueryID");
    }

    protected static string AlertText()
    {
        GameObject alert = Host.Find("AlertText(Clone)");
        return alert == null ? null : alert.GetComponent<UnityEngine.UI.Text>().text;
    }
}
