/*
 * Test hooks that preload ads or show a real or test ad for each AdsType through AdsManager; each
 * method does nothing when no AdsManager exists. ShowAd and ShowTestAd use replayLevel, the 1
 * variants use end, and the 2 variants use AdBox.
 */
using UnityEngine;

public class TestAds : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }


    public void LoadAds()
    {
        if(AdsManager.Instance != null)
        {
            AdsManager.Instance.PreloadAd();
        }
    }

    public void ShowAd()
    {
        if (AdsManager.Instance != null)
        {
            // AdsManager.ShowAd also reports AdStart to AnalyticManager before showing.
            AdsManager.Instance.ShowAd(AdsType.replayLevel);
        }
    }

    public void ShowTestAd()
    {
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.ShowTestView(AdsType.replayLevel);
        }
    }

    public void ShowAd1()
    {
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.ShowAd(AdsType.end);
        }
    }

    public void ShowTestAd1()
    {
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.ShowTestView(AdsType.end);
        }
    }

    /// <summary>
    /// 激励视频开宝箱
    /// </summary>
    public void ShowAd2()
    {
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.ShowAd(AdsType.AdBox);
        }
    }

    public void ShowTestAd2()
    {
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.ShowTestView(AdsType.AdBox);
        }
    }
}
