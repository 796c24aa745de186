using UnityEngine;

public class TALTADORAdmob : MonoBehaviour
{
    #region Singleton

    static TALTADORAdmob m_Instance;
    public static TALTADORAdmob Instance
    {
        get { return m_Instance; }
    }
    #endregion

    #region Privates

    private bool IsAdReady
    {
        get;
        set;
    }
    private bool showOwnAds = false;
    private bool m_RequestWasSent;


    #endregion


    #region Definitions
    public static bool EnableAdsBanner = true;

    //Admob delegates
    public delegate void RequestInterstitialAdEventHandler(string adUnitID);
    
    public delegate void ShowAdEventHandler();

    public delegate void AdsEventHandler();

    //Admob events
    public event RequestInterstitialAdEventHandler OnRequestInterstitialAdEvent;

    public event ShowAdEventHandler OnShowAdEvent;

    //Admob vars
    public string AdUnitID = string.Empty;

    #endregion
    public int TimeForNextAdMS = 10000; //milliseconds
    int FullScreenAdsTries = 5;

    void Awake()
    {
        // Awake overwrites the instance, so the most recently awakened object wins.
        m_Instance = this;
        bool isAdsAllowed = TALTADORGameData.AllowAds;
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);

        IsAdReady = false;
    }



    /// <summary>
    /// Used to receive the bool from the native iOS and Android Plugin for AdStatus
    /// </summary>
    /// <param name="ready"></param>
    public void setAdStatus(bool ready)
    {
        // Called by the native plugin. Readiness resets the retry count to 5.
        this.IsAdReady = ready;
        if (ready)
        {
            FullScreenAdsTries = 5;
        }
        
    }

    /// <summary>
    /// Used to receive the bool from the native iOS and Android Plugin for AdStatus if AdRecieve faild
    /// </summary>
    public void FailedToRecieveAd()
    {
        this.IsAdReady = false;
        Debug.Log("Unity: Failed To Recieve Ad");
    }

    #region Ads Requests
    public bool IsTestAds
    {
        get
        {
            return TALTADORGameData.IsTestMode;
        }
    }

	/// <summary>
	/// Raises OnRequestInterstitialAdEvent with the ad unit id
	/// </summary>
    public void RequestInterstitialAd()
    {
        // With no subscriber the request is dropped, but PrepareFullScreenAd has still set
        // m_RequestWasSent.
        if (this.OnRequestInterstitialAdEvent != null)
        {
            Debug.Log("Unity: Request Ad");
            this.OnRequestInterstitialAdEvent(AdUnitID);
        }
    }


    #endregion

    #region show
	/// <summary>
    /// Show the Full Screen Ad Banner
    /// </summary>
    public void ShowFullScreenAd()
    {
        // AllowAds is read on every call, so turning ads off takes effect at once.
        if (!TALTADORGameData.AllowAds)
            return;
        
        if (IsAdReady)
        {
            // Both the ready flag and a subscriber are needed. Readiness is cleared after showing,
            // so the next show needs another setAdStatus(true).
            if (this.OnShowAdEvent != null)
            {
                Debug.Log("Unity: Show Ad");
                this.OnShowAdEvent();
                this.m_RequestWasSent = false;
                IsAdReady = false;
            }
        }

    }
    #endregion



    /// <summary>
    /// Make sure that ad Prepared and ready to show it.
    /// </summary>
    public void PrepareFullScreenAd()
    {
        if (!TALTADORGameData.AllowAds)
            return;

        // Each call while not ready raises another request.
        if (!IsAdReady)
        {
            this.m_RequestWasSent = true;
            RequestInterstitialAd();
        }
    }




}
