using UnityEngine;

using GoogleMobileAds.Api;

public class promoads : MonoBehaviour
{
    public static promoads Instance;
    public string AdmobInterstitialID;

    AdRequest request;
    InterstitialAd interstitial;

    void Awake()
    {
        // Only the key's presence is checked, so any stored value removes the ad object.
        if (PlayerPrefs.HasKey("noads"))
        {
            Destroy(this.gameObject);
        }

        if (Instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    private void Start()
    {
        MobileAds.Initialize("YOUR_ADMOB_APP_ID");

        LoadIntersitalAd();
    }

    void LoadIntersitalAd()
    {
        interstitial = new InterstitialAd(AdmobInterstitialID);
        // npa=1 requests non-personalized ads, and the content rating is capped at G.
        request = new AdRequest.Builder()
            .AddExtra("npa", "1")
            .AddExtra("max_ad_content_rating", "G")
            .Build();
        interstitial.LoadAd(request);
    }

    public void ShowAds()
    {

        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            // When no ad is loaded, this call only starts a load, and nothing shows until a later
            // call. The old ad is destroyed first, so its native resources are released.
            interstitial.Destroy();
            LoadIntersitalAd();
        }

    }
}
