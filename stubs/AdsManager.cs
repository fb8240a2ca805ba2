// Stand-in for the ad service's AdsManager: no ads are shown; each call only prints "ads <MethodName>".
using System;
using System.Runtime.CompilerServices;

public class AdsManager
{
    public static AdsManager Instance { get; } = new AdsManager();

    static void Call([CallerMemberName] string method = "") => Console.WriteLine($"ads {method}");

    public void HideBanner() => Call();
    public void ShowSmartBannerAtBottom() => Call();
    public void ShowInterstitial() => Call();
    public void Level_Selection_Admob_Unity_CB() => Call();
    public void Level_Exit_CB_Unity_Admob() => Call();
    public void Level_Clear_CB_Unity_Admob() => Call();
    public void Level_Fail_CB_Unity_Admob() => Call();
    public void Level_Pause_Unity_CB_Admob() => Call();
}
