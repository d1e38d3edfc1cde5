using DG.Tweening;

using Facebook.Unity;

using System.Text;

using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Percent.Event;
using Boomlagoon.JSON;

using System.Collections;

public class InappManager : MonoBehaviour, IStoreListener
{
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.


    public static InappManager Instance;

    private PercentTracker tracker;

  

    private Color BGEnableColor = new Color(0, 0, 0, 0.8f);

    private float BGDuration = 0.5f;
    private float RestoreButtonDisableY = 130;
    private float RopeDisablePosY = 664;
    private float ShopMobDisablePosY = 200;
    private float RestoreButtonEnableY = -100f;
    private float RopeEnablePosY = 165;
    private float ShopMobEnablePosY = -360;
    private float FullBoxDisable = -1500;
    private float MaxTime = 180f;



    public UIPanels myPanel;
    public Image BackGroundImage;
    public RectTransform TheRope;
    public RectTransform TheRopeMonster;
    public RectTransform SpeachBubble;
    public RectTransform RestoreButton;
    public RectTransform InappFullBox;
    public Text SpeachText;
    [TextArea]
    public string[] RandomTexts;

    private float FullBoxEnable = 0;

   

    [Header("NoADS DoubleCoin")]
    public Graphic ButtonImage;
    public Button NoAdsDoubleCoinButton;
    public Color EnableColor;
    public Color DisableColor;
    public Graphic[] EnableGraphics;

  
   

    //PACKAGE 

    public Color PackagesEnableColor;
    public Color PackagesDisableColor;

    [Header("Package 2")]
    public Graphic Pack_2_ButtonImage;
    public Button Pack_2_Button;
    public Graphic[] Pack_2_EnableGraphics;

    [Header("Package 3")]
    public Graphic Pack_3_ButtonImage;
    public Button Pack_3_Button;
    public Graphic[] Pack_3_EnableGraphics;

    public InappRandomGachaManager RandomGachaManager;


    [Header("TIMER")]
    public Text TimerText;

    public Button ADSButton;
    public Graphic ADSButtonImage;
    public Graphic VideoImage;

    public Color ADSEnableColor;
    public Color ADSDisableColor;

    public Color VideoImageEnableColor;
    public Color VideoImageDisableColor;

    private float CurrentTime;
    private bool StartCount;
    public const int GachaCost = 300;

    public int[] PACKAGE_COST = { 1000, 2000, 5000 };

    public bool InappShopIsEnable;



    public string receiptUrl = "http://203.0.113.10:8801?a=n";
    public string receiptDevUrl = "http://203.0.113.10:8801?a=idation";
    string gameID = "YOUR_GAME_ID";
    string uuid = "0000";


    //Inapp Purchase

    private string IAP_NOADS = "ugacha_noads";
    private string IAP_DIA_LV1 = "ugacha_300dia";
    private string IAP_DIA_LV2 = "ugacha_1000dia";
    private string IAP_DIA_LV3 = "ugacha_1800dia";
    private string IAP_DIA_LV4 = "ugacha_4000dia";
    private string IAP_DIA_LV5 = "ugacha_15000dia";



    private int REWARD_DIACOUNT_LV1 = 1000;
    private int REWARD_DIACOUNT_LV2 = 3500;
    private int REWARD_DIACOUNT_LV3 = 6500;
    private int REWARD_DIACOUNT_LV4 = 14000;
    private int REWARD_DIACOUNT_LV5 = 50000;


    private void Awake()
    {
        Instance = this;
        tracker = gameObject.AddComponent<PercentTracker>();
        InitializePurchasing();
    }


    private void Start()
    {
        StopTimer();
    }

    // Update is called once per frame
    void Update()
    {

        if (!StartCount)
        {
            return;
        }

        if (CurrentTime > 0)
        {
            CurrentTime -= Time.deltaTime * 1f;
            TimerText.text = FormatSeconds(CurrentTime);
        }
        else
        {
            StopTimer();
        }
    }


    public void DoCountTimer()
    {
        StartCount = true;
        TimerText.enabled = true;
        ADSButton.enabled = false;

        ADSButtonImage.color = ADSDisableColor;

        CurrentTime = MaxTime;
        VideoImage.color = VideoImageDisableColor;
    }


    void StopTimer()
    {
        StartCount = false;
        TimerText.enabled = false;
        ADSButton.enabled = true;

        ADSButtonImage.color = ADSEnableColor;

        VideoImage.color = VideoImageEnableColor;
    }





    string FormatSeconds(float elapsed)
    {
        int minutes = (int)(elapsed % 3600 / 60);
        int seconds = (int)(elapsed % 3600 % 60);
        return System.String.Format("{0:00} : {1:00}", minutes, seconds);
    }

    public void PurchaseRandomGacha(int index)
    {


        if (DataManager.CurrentSupplyCount >= DataManager.MaxSupplyCount)
        {
            UIManager.Instance.SupplyDenied(Color.red);
            return;
        }


        if(DataManager.Diamonds < GachaCost)
        {
            Debug.Log("NoMoney");
            UIManager.Instance.DiaDenied();
            return;
        }

        DataManager.SetDia(false, GachaCost);

        RandomGachaManager.gameObject.SetActive(true);
        RandomGachaManager.SetEnable(index);

    }


    public void PurchasePackage(int index)
    {
        int cost = PACKAGE_COST[index];

        if(DataManager.Diamonds < cost)
        {

            Debug.Log("NoMoney");
            UIManager.Instance.DiaDenied();
            return;
        }



        switch (index)
        {
            case 1:
                DataManager.OnPurchasePackage_2();
                break;
            case 2:
                DataManager.OnPurchasePackage_3();
                break;
        }


        DataManager.SetDia(false, cost);
    }




    


    public void SetEnable()
    {
        InappShopIsEnable = true;
        CoinAnimationManager.Instance.SetInstanceGet();

        UIManager.Instance.DoPanelUp();
        DoKillAll();

        BackGroundImage.color = Color.clear;
        InappFullBox.anchoredPosition = new Vector2(InappFullBox.anchoredPosition.x, FullBoxDisable);
        TheRope.anchoredPosition = new Vector2(TheRope.anchoredPosition.x, RopeDisablePosY);
        TheRopeMonster.anchoredPosition = new Vector2(TheRopeMonster.anchoredPosition.x, ShopMobDisablePosY);
        RestoreButton.anchoredPosition = new Vector2(RestoreButton.anchoredPosition.x, RestoreButtonDisableY);


        string Text = RandomTexts[Random.Range(0, RandomTexts.Length)];

        SpeachText.DOKill();
        SpeachText.text = string.Empty;
        SpeachText.DOText(Text, 1.0f);

        SpeachBubble.localScale = Vector2.zero;


        InappFullBox.DOAnchorPosY(FullBoxEnable, 0.3f).SetDelay(0.1f).SetEase(Ease.Linear);

        BackGroundImage.DOColor(BGEnableColor, BGDuration);

        TheRope.DOAnchorPosY(RopeEnablePosY, 0.7f).SetEase(Ease.OutQuad);

        RestoreButton.DOAnchorPosY(RestoreButtonEnableY, 0.7f).SetEase(Ease.OutQuad);


        TheRopeMonster.DOAnchorPosY(ShopMobEnablePosY, 0.5f).SetEase(Ease.OutBounce).SetDelay(0.3f);

        SpeachBubble.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutQuad).SetDelay(0.4f);



        SetNoAdsButtons(DataManager.DOUBLECOIN && DataManager.NOADS);
        RandomGachaManager.SetDisable();
    }




    void SetNoAdsButtons(bool tru)
    {
        ButtonImage.color = tru ? DisableColor : EnableColor;
        NoAdsDoubleCoinButton.enabled = !tru;

        for (int i = 0; i < EnableGraphics.Length; i++)
        {
            EnableGraphics[i].enabled = !tru;
        }
    }


    public void SetDisable()
    {
        UIManager.Instance.DoPanelDown();
        InappShopIsEnable = false;
        SpeachText.DOText(string.Empty, 0.5f);
        DoKillAll();

        RestoreButton.DOAnchorPosY(RestoreButtonDisableY, 0.2f).SetEase(Ease.InSine);


        TheRope.DOAnchorPosY(RopeDisablePosY, 0.2f).SetEase(Ease.InSine).OnComplete(() =>
        {
            myPanel.DoDeactive();
        });
    }

    void DoKillAll()
    {
        BackGroundImage.DOKill();
        TheRope.DOKill();
        TheRopeMonster.DOKill();
        SpeachBubble.DOKill();
        RestoreButton.DOKill();
    }

    public void GivePurchaseReward(PurchaseEventArgs args)
    {


        string id = args.purchasedProduct.definition.id;
        SendPercentTracker(id);

        SoundManager.Instacne.OnRewardSuccess();

        if (id.Equals(IAP_NOADS))
        {
            DataManager.OnPurchaseNoAdsDoubleCoin();
            SetNoAdsButtons(true);

            GameManager.sendAnalyticsLog("인앱 결제", "노애즈 & 따블코인", "노애즈 & 따블코인");
        }

        else if (id.Equals(IAP_DIA_LV1))
        {
            DataManager.SetDia(true, REWARD_DIACOUNT_LV1);
            RewardActionManager.Instance.DoRewardDia();

            GameManager.sendAnalyticsLog("인앱 결제", "다이아몬드", "다이아 1000");


        }
        else if (id.Equals(IAP_DIA_LV2))
        {
            DataManager.SetDia(true, REWARD_DIACOUNT_LV2);
            RewardActionManager.Instance.DoRewardDia();
            GameManager.sendAnalyticsLog("인앱 결제", "다이아몬드", "다이아 3500");
       
        }
        else if (id.Equals(IAP_DIA_LV3))
        {
            DataManager.SetDia(true, REWARD_DIACOUNT_LV3);
            RewardActionManager.Instance.DoRewardDia();
            GameManager.sendAnalyticsLog("인앱 결제", "다이아몬드", "다이아 6500");
    
        }
        else if (id.Equals(IAP_DIA_LV4))
        {
            DataManager.SetDia(true, REWARD_DIACOUNT_LV4);
            RewardActionManager.Instance.DoRewardDia();
            GameManager.sendAnalyticsLog("인앱 결제", "다이아몬드", "다이아 14000");

        }
        else if (id.Equals(IAP_DIA_LV5))
        {
            DataManager.SetDia(true, REWARD_DIACOUNT_LV5);
            RewardActionManager.Instance.DoRewardDia();
            GameManager.sendAnalyticsLog("인앱 결제", "다이아몬드", "다이아 50000");

        }

    }

    private void SendPercentTracker(string itemName)
    {

        if (tracker == null)
        {
            return;
        }

        tracker.triggerInAppPurchase(itemName);

    }


    private void OnStartPurchase()
    {
        LoadingPanel.Instance.SetEnable();
    }



    private void OnRealeasePurchase()
    {
        LoadingPanel.Instance.SetDisable();
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log("Successsss purachsedddddd \t\t*************");


        StartCoroutine(sendPostReceipt(args));

        return PurchaseProcessingResult.Complete;

    }

    private bool IsInitialized()
    {
        Debug.Log("m_StoreExtensionProvider : " + (m_StoreController != null));
        Debug.Log("m_StoreExtensionProvider : " + (m_StoreExtensionProvider != null));
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;

        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }



    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("\t****\tInitialized Failed");
    }



    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("\t****\tOnPurchaseFailed" + failureReason);
        OnRealeasePurchase();
    }


    void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            Debug.Log("init return");
            return;
        }

        string IAP_KEY = string.Empty;
        IAP_KEY = "GooglePlay";
        



        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(IAP_NOADS, ProductType.NonConsumable, new IDs { { IAP_NOADS, IAP_KEY } });
        builder.AddProduct(IAP_DIA_LV1, ProductType.Consumable, new IDs { { IAP_DIA_LV1, IAP_KEY } });
        builder.AddProduct(IAP_DIA_LV2, ProductType.Consumable, new IDs { { IAP_DIA_LV2, IAP_KEY } });
        builder.AddProduct(IAP_DIA_LV3, ProductType.Consumable, new IDs
        {
        { IAP_DIA_LV3, IAP_KEY}
    });
        builder.AddProduct(IAP_DIA_LV4, ProductType.Consumable, new IDs
        {
        { IAP_DIA_LV4, IAP_KEY}
    });
        builder.AddProduct(IAP_DIA_LV5, ProductType.Consumable, new IDs
        {
        { IAP_DIA_LV5, IAP_KEY}
    });
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        



        UnityPurchasing.Initialize(this, builder);
    }


    public void PurchaseInapplItems(int index)
    {



        gameID = Percent.Config.GAME_ID.ToString();

        OnStartPurchase();
        // If Purchasing has been initialized ...
      
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(returnGoods(index));


            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);

            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                OnRealeasePurchase();
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
            OnRealeasePurchase();
        }

    }


    IEnumerator sendPostReceipt(PurchaseEventArgs args)
    {
        Debug.Log("Start receipt validation");

        string os = "android";
        var payload = buildAndroidPayload(args);

        Debug.Log("receipt payload : " + payload);

        gameID = Percent.Config.GAME_ID.ToString();
        if (Percent.UUIDLoader.hasUUID())
        {
            uuid = Percent.UUIDLoader.tryGetUUID();
        }


        WWWForm data = new WWWForm();
        data.AddField("os", os);
        data.AddField("gameId", gameID);
        data.AddField("uuid", uuid);
        data.AddField("payload", payload);


        string url = receiptUrl;
        Debug.Log("url : " + url + data.data);
        if (Debug.isDebugBuild)
        {
            url = receiptDevUrl;
        }

        WWW www = new WWW(url, data);


        float timer = 0;
        while (!www.isDone)
        {
            if (timer > 10)
            {
                Debug.Log("Receipt request time expired");

                GivePurchaseReward(args);
                OnRealeasePurchase();
                www.Dispose();
                yield break;
            }

            timer += Time.deltaTime;
            yield return null;
        }

        yield return www;
        if (www.text.Equals("false"))
        {
            www.Dispose();
            Debug.Log("Purchase Failed");
            OnRealeasePurchase();

            yield break;
        }

        if (www.text.Equals("true"))
        {

            Debug.Log("Receipt validation SUCCESS. It's valid receipt.");
            GivePurchaseReward(args);
            OnRealeasePurchase();
        }
        else
        {
            Debug.Log("Receipt validation No Response.");
            GivePurchaseReward(args);
            OnRealeasePurchase();
        }
        

        www.Dispose();
    }

    string buildAndroidPayload(PurchaseEventArgs args)
    {
        StringBuilder sb = new StringBuilder();

        sb.Append("{\"packageName\":\"");
        sb.Append(Application.identifier);
        sb.Append("\",\"productId\":\"");
        sb.Append(args.purchasedProduct.definition.id);
        sb.Append("\",\"token\":\"");
        var receiptJson = args.purchasedProduct.receipt;
        var wrapper = JSONObject.Parse(receiptJson);

        var payload = wrapper.GetString("Payload");
        payload = payload.Replace(@"\", string.Empty);
        int indexStart = 7;
        int indexEnd = 3;

        payload = payload.Substring((payload.IndexOf("json") + indexStart));
        payload = payload.Remove(payload.IndexOf("signature") - indexEnd);

        var gson = JSONObject.Parse(payload);

        var token = gson.GetString("purchaseToken");
        sb.Append(token);
        sb.Append("\"}");


        return sb.ToString();
    }

    string returnGoods(int index)
    {
        string goods = string.Empty;
        if (index.Equals(0))
        {
            goods = IAP_NOADS;
        }
        else if (index.Equals(1))
        {
            goods = IAP_DIA_LV1;
        }
        else if (index.Equals(2))
        {
            goods = IAP_DIA_LV2;
        }
        else if (index.Equals(3))
        {
            goods = IAP_DIA_LV3;
        }
        else if (index.Equals(4))
        {
            goods = IAP_DIA_LV4;
        }
        else if (index.Equals(5))
        {
            goods = IAP_DIA_LV5;
        }

        return goods;
    }

    public void RestorePurchase()
    {

        OnStartPurchase();


        bool flag = false;

#if UNITY_INN
        flag = true;
#endif

        if (flag)
        {
            Debug.Log("Called RestorePurchase In Android");
            bool noneCostPurchased = m_StoreController.products.WithID(IAP_NOADS).hasReceipt;

            if (noneCostPurchased)
            {
                Debug.Log("Restore NoAds");
                DataManager.OnPurchaseNoAdsDoubleCoin();
            }


            OnRealeasePurchase();
        }
        else
        {


            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // 요청이 완료되는 때에 이를 보고하는 비동기 구동 구매
                apple.RestoreTransactions((result) => {
                    // 구매 복원 요청 결과는 고객의 앱스토어 인증 정보에 따라 달라질 것입니다.
                    // 복원할 항목이 존재하지 않는 경우 OnTransactionsRestored 콜백을 통해 이를 고지할 것입니다.
                    // 고객에 대한 인증 문제가 발생하는 경우 OnTransactionsRestored를 통해 결과가 false라는 고지를 받게 됩니다.
                    // 에디터에 있으면서 응용프로그램이 빌드된 경우 이 API에서 아무런 일도 발생하지 않을 것입니다.
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                    if (result)
                    {

                        bool noneCostPurchased = m_StoreController.products.WithID(IAP_NOADS).hasReceipt;

                        if (noneCostPurchased)
                        {
                            Debug.Log("Restore NoAds");
                            DataManager.OnPurchaseNoAdsDoubleCoin();
                        }
                        OnRealeasePurchase();
                        Debug.Log("****************\t\t\tRestore Successsss\t\t\t****************");
                    }
                    else
                    {
                        OnRealeasePurchase();
                        Debug.Log("****************\t\t\tRestore Failedddddd\t\t\t****************");
                    }


                });
            }
        }



        OnRealeasePurchase();


    }


}
