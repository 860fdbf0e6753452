/*
 * Tests the online star lookup against a local StarApi server that the constructor starts on a
 * free loopback port, fed from a temporary one-line record file. The constructor clears
 * UNITY_OFFLINE and points UNITY_WEB_PROXY at that server before StartMain, and Dispose stops the
 * server and clears the proxy before the base cleanup. Each test queries an id, waits, and checks
 * the spawned star, the PlayerPrefs cache, the log or the alert text.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

/// <summary>
/// Finding a star online, with the server stand-in started here and reached through the proxy setting.
/// </summary>
public class OnlineTest : App
{
    WebApplication server;

    public OnlineTest()
    {
        string records = Path.GetTempFileName();
        // One record with fields split by ##, whose first field HIPSRV1 is the id the tests query.
        File.WriteAllText(records, "HIPSRV1##服务器星##2021年01月01日##天鹅座##4.2##20h41m25s##45°16m49s##你好\n");
        int port = FreePort();
        server = StarApi.Start(records, port);
        Environment.SetEnvironmentVariable("UNITY_OFFLINE", null);
        // Both variables are set ahead of StartMain.
        Environment.SetEnvironmentVariable("UNITY_WEB_PROXY", "http://127.0.0.1:" + port);
        StartMain();
    }

    public override void Dispose()
    {
        server.StopAsync().Wait();
        Environment.SetEnvironmentVariable("UNITY_WEB_PROXY", null);
        base.Dispose();
    }

    /// <summary>
    /// Port 0 lets the OS pick a free loopback port, which is read back and released so the server
    /// or a failing test can use it.
    /// </summary>
    static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    [Fact]
    public void AServerRecordIsCreatedCachedAndFoundAgainWithTheServerGone()
    {
        // The first lookup must reach the server, and its record is then stored in PlayerPrefs
        // under the id itself.
        Query("HIPSRV1");
        Player.Wait(0.2f);
        Assert.True(Get<XingxieBasicStar>("FXXingxieBasicStar(Clone)").SelectedInMain);
        Assert.StartsWith("HIPSRV1##服务器星", PlayerPrefs.GetString("HIPSRV1"));

        // With the server stopped and the app relaunched, the same query can only succeed from the
        // PlayerPrefs copy, and the log must say a cached star was created.
        server.StopAsync().Wait();
        Host.Launch();
        Player.Wait(0.5f);
        Query("HIPSRV1");
        Assert.True(Get<XingxieBasicStar>("FXXingxieBasicStar(Clone)").SelectedInMain);
        Assert.Contains("创建PlayerPrefs缓存星体", Log.ToString());
    }

    [Fact]
    public void ALowerCaseIdIsFoundByTheUpperCaseRetry()
    {
        // The server holds only HIPSRV1, so a match here means the lower-case id was retried
        // upper-cased.
        Query("hipsrv1");
        Player.Wait(0.2f);
        Assert.Equal("HIPSRV1", Get<XingxieBasicStar>("FXXingxieBasicStar(Clone)").namecn);
    }

    [Fact]
    public void ALocalRecordIsTakenWhenTheServerHasNone()
    {
        // The server has no hip6548 record, so the star must come from the local table.
        Query("hip6548");
        Player.Wait(0.2f);
        Assert.Equal("HIP6548", Get<XingxieBasicStar>("FXXingxieBasicStar(Clone)").namecn);
    }

    [Fact]
    public void AnUnknownIdShowsTheServersMessage()
    {
        Query("nowhere");
        Player.Wait(0.2f);
        Assert.Equal("未找到该证书星体", AlertText());
    }

    [Fact]
    public void AnUnreachableServerShowsTheRequestFailed()
    {
        // The proxy now names a port that was freed again, so nothing is listening and the request
        // itself fails.
        Environment.SetEnvironmentVariable("UNITY_WEB_PROXY", "http://127.0.0.1:" + FreePort());
        Query("HIPSRV1");
        Player.Wait(0.2f);
        Assert.Equal("Http 请求失败", AlertText());
    }
}
