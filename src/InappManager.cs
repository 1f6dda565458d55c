using DG.Tweening;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;

/// <summary>
/// Singleton store listener that survives scene loads; UI references are rebound from the scene
/// each time the main scene is joined.
/// </summary>
public class InappManager : MonoBehaviour, IStoreListener
{

    public static InappManager Inst;
    /// <summary>
    /// Static so a second instance created after a reload still sees the controller set by the
    /// first initialization.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider;
    public bool InappPanelIsOn;
    TempInappConnection Connection;
    private string IAP_NOADS = "digdigdig_removeads" ;


    [Header("UI")]
    public Transform NoADSPanel;
    public Image BackGroundImage;
    public RectTransform NoADSBoxRect;
    public RectTransform NoADSButtonRect;
    public Image NoADSImage;
    public Image NoADSBoxImage;
    public Button NoADSButtonReal;
    private Sequence NoADSButtonSequence;

    private Vector2 DeafaultScale = Vector2.one * 0.65f ;

   

    // Awake is called when the script instance is being loaded.
    private void Awake ( )
    {
        // A second copy, from a later load of its scene, removes itself before it subscribes.
        if (Inst != null) { Destroy(gameObject); return; }
        Inst = this ;
        GameManager.OnJoinMain += OnJoinMain ;
        // Must persist so the asynchronous IAP initialization and purchase callbacks reach a
        // living object.
        DontDestroyOnLoad(this.gameObject);
        InitializePurchasing();
    }
    private void OnJoinMain ()
    {
        // Throws if the main scene has no object named TempInappConnection or it lacks that
        // component.
        Connection = GameObject.Find("TempInappConnection").GetComponent<TempInappConnection>() ;

        NoADSPanel = Connection.NoADSPanel ;
        BackGroundImage = Connection.BackGroundImage ;
        NoADSBoxRect = Connection.NoADSBoxRect ;
        NoADSButtonRect = Connection.NoADSButtonRect ;
        NoADSImage = Connection.NoADSImage ;
        NoADSBoxImage = Connection.NoADSBoxImage ;
        NoADSButtonReal = Connection.NoADSButtonReal ;

        // Builds the button tween before SetNoADSButton, which restarts or pauses it; reversing
        // the order would touch a null sequence.
        Initilize();
        InappPanelIsOn = false ;
        NoADSPanel.gameObject.SetActive(false);
        SetNoADSButton();
    }
    private void Initilize ()
    {
      float OriginalScaleTime = 0.6f;
      float FadeTime = 1f ;

      // Each join kills the previous sequence and builds a new one on the scene's button.
      NoADSButtonSequence?.Kill();
      NoADSButtonSequence = DOTween.Sequence();

      NoADSButtonSequence.Append(NoADSButtonRect.DOScale(Vector3.one * 1.15f , OriginalScaleTime).SetEase(Ease.OutSine));
      // The delay adds to the first tween's time, so one loop lasts 0.6 + 0.6 + 1 = 2.2 seconds.
      NoADSButtonSequence.Append(NoADSButtonRect.DOScale(Vector3.one , FadeTime).SetEase(Ease.OutBounce).SetDelay(OriginalScaleTime));
      NoADSButtonSequence.SetLoops(-1 , LoopType.Restart);
      // Held paused until SetNoADSButton decides whether the button should pulse.
      NoADSButtonSequence.Pause() ;
    }
    private void SetNoADSButton()
    {
        // When ads are already removed the buy button is hidden and frozen at scale 1; otherwise
        // it pulses forever.
        bool T = DataManager.NoADS ;
        NoADSBoxImage.enabled = !T;
        NoADSButtonReal.enabled = !T;


        if (T)
        {
            NoADSButtonRect.localScale = Vector3.one ;
            NoADSButtonSequence.Pause();
        }
        else
        {
            // Restart with delay -1 keeps the sequence's own delay instead of overriding it.
            NoADSButtonSequence.Restart(true , -1.0f);
        }


    }
    public void SetNoADSPanel(bool tru)
    {
        InappPanelIsOn = tru;
        NoADSPanel.gameObject.SetActive(tru);
        SoundManager.Inst.OnButtonPress();

        if (tru)
        {
            // Box starts at y -100 and slides to y 50 while the backdrop fades from clear to 0.8
            // alpha over half a second.
            NoADSBoxRect.anchoredPosition = new Vector2(0 , -100f);
            BackGroundImage.color = Color.clear ;
            BackGroundImage.DOFade(0.8f , 0.5f) ;
            NoADSBoxRect.DOAnchorPosY(50f , 0.5f).SetEase(Ease.OutQuad);
        }
    }
    private bool IsInitialized()
    {
        Debug.Log("m_StoreExtensionProvider : " + (m_StoreController != null)) ;
        Debug.Log("m_StoreExtensionProvider : " + (m_StoreExtensionProvider != null)) ;
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
    /// <summary>
    /// Does nothing if the store controller and extensions are already set, so a second Awake does
    /// not reinitialize.
    /// </summary>
    private void InitializePurchasing()
    { 
        if (IsInitialized())
        { Debug.Log("init return") ;return; }

        // Create a builder, first passing in a suite of Unity provided stores.
        string mystore = string.Empty;

        mystore = "GooglePlay";

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // The same string is used as product id and as the Google Play store id.
        builder.AddProduct(IAP_NOADS, ProductType.NonConsumable, new IDs() { { IAP_NOADS, mystore }, });

        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("GOOGLE_PLAY_PUBLIC_KEY_PLACEHOLDER");

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Content is granted only when the receipt validates, but the transaction is always reported
    /// Complete, so a failed validation is not retried.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        bool validPurchase = true; // Presume valid for platforms with no R.V.

        // Validation checks the receipt signature against the tangle data and that the receipt
        // belongs to this application identifier.
        CrossPlatformValidator validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

        try
        {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            IPurchaseReceipt[] result = validator.Validate(e.purchasedProduct.receipt);


            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
        }
        if (validPurchase)
        {


            DataManager.PurchaseNoADS();
            UnityAnalyticsManager.Inst.OnPurchase();

        }
        // Loading overlay is released on every outcome so the UI never stays blocked.
        OnRealeasePurchase();


        return PurchaseProcessingResult.Complete;

    }
    // --- IStoreListener
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("\t****\tInitialized Failed");
        // Releases the overlay in case a purchase or restore was waiting on initialization.
        OnRealeasePurchase();
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("\t****\tOnPurchaseFailed" + failureReason);
        OnRealeasePurchase();
    }


    public void PurchaseNoADS()
    {
         // Returns before showing the loading panel, so no release is needed on this path.
         if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
         { Debug.Log("No INTERNET") ; return ; }


        // Every branch after this point must end in OnRealeasePurchase, either directly or through
        // ProcessPurchase or OnPurchaseFailed.
        OnStartPurchase();

        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // Look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(IAP_NOADS);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                OnRealeasePurchase();
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initialization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
            OnRealeasePurchase();
        }
    }



    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.

    public void RestorePurchase()
    {
        if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
        { Debug.Log("No INTERNET") ; return ; }


        OnStartPurchase();

        if (!IsInitialized())
        { Debug.Log("RestorePurchase FAIL. Not initialized.") ; OnRealeasePurchase() ; return ; }

        bool isAndroid = false; 


        // The Android path is always taken, so the Apple restore branch below is never reached.
        isAndroid = true;
        // Android.
        if (isAndroid)
        {
            Debug.Log("Called RestorePurchase In Android");

            // On Google Play restored purchases already appear as receipts on the product, so
            // restoring only re-checks the local receipt.
            bool restore = HasValidReceipt(m_StoreController.products.WithID(IAP_NOADS));

            if (restore)
            {
                Debug.Log("Restore NoAds");
                // Skips granting again when the flag is already set.
                if (!DataManager.NoADS)
                {
                    DataManager.PurchaseNoADS();
                }
            }
            else
            {
                Debug.Log("Restore Nothing");
            }
            OnRealeasePurchase();
            return;
        }


        // Otherwise ...
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.// Begin the asynchronous process of restoring purchases.
            IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Result arrives asynchronously; each branch of the callback releases the overlay
            // itself.
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");


                if(result)
                {
                    bool TeaReceipt = HasValidReceipt(m_StoreController.products.WithID(IAP_NOADS));
                    if (TeaReceipt)
                    {
                        Debug.Log("Restore NoAds");
                        if (!DataManager.NoADS)
                        {
                            DataManager.PurchaseNoADS();
                        }
                        OnRealeasePurchase();
                    }
                    else
                    {
                        Debug.Log("Restore Nothing");
                        OnRealeasePurchase();
                    }






                    Debug.Log("****************\t\t\tRestore Successsss\t\t\t****************");
                }
                else
                {
                    Debug.Log("****************\t\t\tRestore Failedddddd\t\t\t****************");
                    OnRealeasePurchase();
                }
                

            });
        }
        else
        {
            OnRealeasePurchase();
        }
    }


    /// <summary>
    /// Returns false for a missing product, a product without a receipt, or a receipt that fails
    /// signature validation.
    /// </summary>
    private bool HasValidReceipt(Product product)
    {
        if (product == null || !product.hasReceipt) { return false; }

        CrossPlatformValidator validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
        try
        {
            validator.Validate(product.receipt);
            return true;
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not restoring content");
            return false;
        }
    }

    private void OnStartPurchase()
    {
        UIManager.Inst.loadingPanel.SetEnable() ;
    }

    private void OnRealeasePurchase()
    {
        UIManager.Inst.loadingPanel.SetDisable();
    }
    /// <summary>
    /// Kills running tweens first so the pulse loop and any earlier pop do not fight the new scale
    /// and rotation.
    /// </summary>
    public void PurchaseNoADSCallback()
    {
        NoADSButtonRect.DOKill();
        NoADSImage.transform.DOKill();

        NoADSButtonRect.localScale = Vector3.one ;
        // Image pops to twice its size, then settles at DeafaultScale of 0.65.
        NoADSImage.transform.DOScale(Vector3.one * 2, 0.5f).SetEase(Ease.OutQuad).OnComplete(() => { NoADSImage.transform.DOScale(DeafaultScale, 1f); });
        NoADSImage.transform.localRotation = Quaternion.Euler(0,0,0);
        NoADSImage.transform.DOShakeRotation(0.5f , 90f , 10 , 90 , true);
        SoundManager.Inst.OnGachaReward();
        SetNoADSButton();
        SetNoADSPanel(false);
    }
}
