// Plain stand-ins for the ad services (not rebuilt): banners and ad sequences are only logged, the URLs are
// placeholders, and no interstitial is ever loaded unless a test sets DoneWithAds.
using UnityEngine;

public enum InterstitalState
{
    Loaded,
    Closed
}

public class ZalrefenSdk
{
    static ZalrefenSdk instance;
    public static ZalrefenSdk Instance => instance ??= new ZalrefenSdk();
    public InterstitalState DoneWithAds = InterstitalState.Closed;

    public void ShowSequence(int sequence) => Engine.Log("ads: sequence " + sequence);

    public void ShowBanner() => Engine.Log("ads: banner shown");

    public void HideBanner() => Engine.Log("ads: banner hidden");

    public string MoreFunURL() => "https://example.com/more-fun";

    public string RateUsURL() => "https://example.com/rate-us";
}

public class SabloSdk
{
    static SabloSdk instance;
    public static SabloSdk Instance => instance ??= new SabloSdk();

    public void HideBanner() => Engine.Log("ads: banner hidden");
}

namespace GoogleMobileAds.Api
{
    /// <summary>Holds the namespace that two scripts name; nothing in it is used.</summary>
    class Placeholder
    {
    }
}
