// Stand-in for the ASCSDK ad SDK: no ads; prints what is asked, always has a video and an interstitial, and reports a shown video on the next frame.
using System;
using UnityEngine;

public enum CallBackStatus
{
    SUCCEED,
    FAILED,
}

public class ASCSDKInterface
{
    /// <summary>
    /// What ShowVideo reports; watched unless a test sets otherwise.
    /// </summary>
    public static CallBackStatus VideoResult = CallBackStatus.SUCCEED;

    public static ASCSDKInterface Instance { get; } = new ASCSDKInterface();

    public Action<CallBackStatus> OnVideoCallBack;

    public void Init()
    {
        Debug.Log("[ASCSDK] init");
    }

    public bool GetVideoFlag()
    {
        return true;
    }

    public void ShowVideo()
    {
        var result = VideoResult;
        Debug.Log($"[ASCSDK] show video, result {result}");
        Engine.Post(() => OnVideoCallBack?.Invoke(result));
    }

    public bool GetIntersFlag()
    {
        return true;
    }

    public void ShowInters()
    {
        Debug.Log("[ASCSDK] show interstitial");
    }
}
