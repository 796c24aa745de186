/*
 * Keeps in-app purchase state in statics behind a MonoBehaviour singleton that survives scene
 * loads. LoadLicense marks the license as loaded and fills a default price table, and in test mode
 * it also sets IsLicenseReady. Purchase requests call LoadLicense first if it has not run yet.
 * FullFill maps a product ID to a PlayerPrefs key, stores 99 there and saves.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
public class TALTADORInAppPurchase : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null until an instance has awoken, and a later instance replaces
    /// it.
    /// </summary>
    private static TALTADORInAppPurchase m_Instance;
    public static TALTADORInAppPurchase Instance
    {
        get { return m_Instance ; }
    }
    #region Delegates
    public delegate void OnPurchaseCompletedEventHandler(string productName);
    public event OnPurchaseCompletedEventHandler OnPurchaseCompletedEvent;
    #endregion

    /// <summary>
    /// Set once LoadLicense() has run
    /// </summary>
    static bool isLicenseLoaded = false;
    /// <summary>
    /// Set true by LoadLicense, and only when IsTestMode is on.
    /// </summary>
    public static bool IsLicenseReady = false;
    /// <summary>
    /// Reads TALTADORGameData.IsTestMode on every access instead of caching it.
    /// </summary>
    public static bool IsTestMode
    {
        get
        {
            return TALTADORGameData.IsTestMode;
        }
    }
    /// <summary>
    /// Products/Prices Dictionary (Automatically set from LoadLicense() fn.
    /// These products prices are default prices.
    /// </summary>
    public static Dictionary<string, string> ProductsPrices = new Dictionary<string, string>();

    /// <summary>
    /// Setting the instance in Awake means other components can reach Instance from their Start;
    /// DontDestroyOnLoad keeps the object alive across scene loads.
    /// </summary>
    void Awake()
    {
        m_Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {

    }

    /// <summary>
    /// Writes through the indexer, so repeated calls overwrite the same seven keys instead of
    /// throwing on duplicates as Add would.
    /// </summary>
    static void initProductPrices()
    {
        ProductsPrices["Unlock.Sparta"] = "$ 1.99";
        ProductsPrices["Unlock.Layla"] = "$ 1.99";
        ProductsPrices["Unlock.Anoushka"] = "$ 1.99";
        ProductsPrices["Unlock.Duke"] = "$ 1.99";
        ProductsPrices["Unlock.Robo"] = "$ 1.99";
        ProductsPrices["Unlock.Elf"] = "$ 1.99";
        ProductsPrices["Unlock.AllLevelNoAds"] = "$ 2.99";
    }

    public static void CheckUnFullfilledItems()
    {
        CheckUnfulfilledDurables();
    }

    /// <summary>
    /// Checks the same seven product IDs as the price table, in a different order.
    /// </summary>
    private static void CheckUnfulfilledDurables()
    {
        checkLicense("Unlock.Sparta");
        checkLicense("Unlock.Layla");
        checkLicense("Unlock.Anoushka");
        checkLicense("Unlock.Elf");
        checkLicense("Unlock.Duke");
        checkLicense("Unlock.Robo");
        checkLicense("Unlock.AllLevelNoAds");
    }
    static void checkLicense(string productID)
    {
    }


    /// <summary>
    /// Each call sets isLicenseLoaded and refills the prices, and it reads the test-mode flag fresh
    /// every time.
    /// </summary>
    public static void LoadLicense()
    {
        isLicenseLoaded = true;
        initProductPrices();

        if (IsTestMode)
        {
            IsLicenseReady = true;

            string xmlSrting = "<?xml version=\"1.0\"?><ProductListings><ProductListing Key=\"Sparta\" Purchased=\"false\" Fulfilled=\"false\"><Name>Sparta</Name><Description>Unlock Sparta Character</Description><ProductId>Unlock.Sparta</ProductId><ProductType>Durable</ProductType><FormattedPrice>$1.99</FormattedPrice><ImageUri></ImageUri><Keywords>Unlock;Sparta</Keywords><Tag> </Tag></ProductListing><ProductListing Key=\"Layla\" Purchased=\"false\" Fulfilled=\"false\"><Name>Layla</Name><Description>Unlock Layla Character</Description><ProductId>Unlock.Layla</ProductId><ProductType>Durable</ProductType><FormattedPrice>$1.99</FormattedPrice><ImageUri></ImageUri><Keywords>Unlock;Layla</Keywords><Tag> </Tag></ProductListing><ProductListing Key=\"Anoushka\" Purchased=\"false\" Fulfilled=\"false\"><Name>Anya</Name><Description>Unlock Anya Character</Description><ProductId>Unlock.Anoushka</ProductId><ProductType>Durable</ProductType><FormattedPrice>$1.99</FormattedPrice><ImageUri></ImageUri><Keywords>Unlock;Anya</Keywords><Tag> </Tag></ProductListing><ProductListing Key=\"Elf\" Purchased=\"false\" Fulfilled=\"false\"><Name>Geldir</Name><Description>Unlock Geldir Character</Description><ProductId>Unlock.Elf</ProductId><ProductType>Durable</ProductType><FormattedPrice>$1.99</FormattedPrice><ImageUri></ImageUri><Keywords>Unlock;Geldir</Keywords><Tag> </Tag></ProductListing><ProductListing Key=\"Duke\" Purchased=\"false\" Fulfilled=\"false\"><Name>Duke</Name><Description>Unlock Duke Character</Description><ProductId>Unlock.Duke</ProductId><ProductType>Durable</ProductType><FormattedPrice>$1.99</FormattedPrice><ImageUri></ImageUri><Keywords>Unlock;Duke</Keywords><Tag> </Tag></ProductListing><ProductListing Key=\"Robo\" Purchased=\"false\" Fulfilled=\"false\"><Name>Robo</Name><Description>Unlock Robo Character</Description><ProductId>Unlock.Robo</ProductId><ProductType>Durable</ProductType><FormattedPrice>$1.99</FormattedPrice><ImageUri></ImageUri><Keywords>Unlock;Robo</Keywords><Tag> </Tag></ProductListing><ProductListing Key=\"UnlockAndNoAds\" Purchased=\"false\" Fulfilled=\"false\"><Name>UnlockAndNoAds</Name><Description>Unlock all Chapters and Levels, And Remove Ads.</Description><ProductId>Unlock.AllLevelNoAds</ProductId><ProductType>Durable</ProductType><FormattedPrice>$2.99</FormattedPrice><ImageUri></ImageUri><Keywords>Unlock;NoAds;AllLevels</Keywords><Tag> </Tag></ProductListing></ProductListings>";
        }
        else
        {
        }
    }

    /// <summary>
    /// Only IDs that contain "Unlock" are matched, and each key is the part after "Unlock.", except
    /// the all-levels product, which writes "UnlockGame". A null ID throws on Contains.
    /// </summary>
    public static void FullFill(string productID)
    {

        if (productID.Contains("Unlock"))
        {
            if (productID == "Unlock.Sparta")
            {
                // Fulfilling the same ID twice rewrites the same value, so a repeat leaves the
                // stored state unchanged.
                PlayerPrefs.SetInt("Sparta", 99);
            }
            else if (productID == "Unlock.Layla")
            {
                PlayerPrefs.SetInt("Layla", 99);
            }
            else if(productID == "Unlock.Elf")
            {
                PlayerPrefs.SetInt("Elf", 99);
            }
            else if (productID == "Unlock.Robo")
            {
                PlayerPrefs.SetInt("Robo", 99);
            }
            else if (productID == "Unlock.Duke")
            {
                PlayerPrefs.SetInt("Duke", 99);
            }
            else if (productID == "Unlock.Anoushka")
            {
                PlayerPrefs.SetInt("Anoushka", 99);
            }
            else if (productID == "Unlock.AllLevelNoAds")
            {
                PlayerPrefs.SetInt("UnlockGame", 99);
            }
        }
        // Save runs on every call, including IDs that matched no branch, and persists any pending
        // PlayerPrefs writes.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// If the license is not loaded yet, the call only runs LoadLicense and returns, so the
    /// requested product is not acted on during that call.
    /// </summary>
    static void Purchase(string productID)
    {
        if (!isLicenseLoaded)
        {
            LoadLicense();
            return;
        }
    }

    public static void BuyGame()
    {
        Purchase("Unlock.AllLevelNoAds");
    }
    /// <summary>
    /// Maps a character name to its product ID by adding the "Unlock." prefix. Any unmatched name,
    /// including null, falls to default and does nothing.
    /// </summary>
    public static void BuyCharacter(string characterName)
    {
        switch (characterName)
        {
            case "Sparta":
                Purchase("Unlock.Sparta");
                break;
            case "Layla":
                Purchase("Unlock.Layla");
                break;
            case "Anoushka":
                Purchase("Unlock.Anoushka");
                break;
            case "Robo":
                Purchase("Unlock.Robo");
                break;
            case "Elf":
                Purchase("Unlock.Elf");
                break;
            case "Duke":
                Purchase("Unlock.Duke");
                break;
            default:
                break;
        }

    }

    void Update()
    {
    }
}
