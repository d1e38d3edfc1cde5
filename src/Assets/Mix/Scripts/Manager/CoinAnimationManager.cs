/*
 * Animates reward icons flying across the UI to the gold and diamond counters and credits the
 * reward as each one arrives. Icons come from fixed pools, the children of CoinHead and DiaHead,
 * reused in round-robin order, and an enabled Image marks an icon in flight. OnGetCoin and
 * OnGetDia turn a world position into canvas coordinates and spawn several icons, or credit a
 * single reward at once while a UI panel is up. OnRebirth cancels all flights, and SetInstanceGet
 * credits every flight still under way immediately.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class CoinAnimationManager : MonoBehaviour {

    public static CoinAnimationManager Instance;
    public RectTransform GoldEndPos;
    public RectTransform DiaEndPos;
    private Vector3 EndPosition;

    private RectTransform[] GoldCoins;
    private Image[] GoldImages;
    public Transform CoinHead;
    private int goldMaxPoolingCount = 0;
    private int CurrentGoldPoolingCount = 0;


    public Transform DiaHead;
    private RectTransform[] Dias;
    private Image[] DiaImages;
    private int diaMaxPoolingCount = 0;
    private int CurrentDiaPoolingCount = 0;
    private int DiaRewardCost = 1;


    private Vector2 BounceSize = Vector2.one * 1.5f;

    void Awake()
    {
        Instance = this;
        // Subscribes to a static event, so OnDestroy must unsubscribe or the event would keep
        // calling into a destroyed object.
        GameManager.OnRebirth += OnRebirth;
        GoldCoins = new RectTransform [CoinHead.childCount];
        GoldImages = new Image[GoldCoins.Length];
        Dias = new RectTransform [DiaHead.childCount];
        DiaImages = new Image[Dias.Length];
        // Pool sizes equal the child counts set up in the scene; each icon starts hidden.
        goldMaxPoolingCount = GoldCoins.Length;
        CurrentGoldPoolingCount = 0;
        diaMaxPoolingCount = Dias.Length;
        CurrentDiaPoolingCount = 0;

        for (int i = 0; i < GoldCoins.Length; i++)
        {
            GoldCoins [i] = CoinHead.GetChild (i).GetComponent<RectTransform> ();
            GoldImages [i] = GoldCoins [i].GetComponent<Image> ();
            GoldImages [i].enabled = false;
        }
        for (int i = 0; i < Dias.Length; i++)
        {
            Dias [i] = DiaHead.GetChild (i).GetComponent<RectTransform> ();
            DiaImages [i] = Dias [i].GetComponent<Image> ();
            DiaImages [i].enabled = false;
        } 
    }
    void OnDestroy()
    {
        GameManager.OnRebirth -= OnRebirth;
    }

    /// <summary>
    /// Kills tweens without crediting anything, unlike SetInstanceGet.
    /// </summary>
    void OnRebirth()
    {
        for (int i = 0; i < GoldCoins.Length; i++)
        {
            GoldCoins[i].DOKill ();
            if (GoldImages [i].enabled)
                GoldImages [i].enabled = false;
        }
        for (int i = 0; i < Dias.Length; i++)
        {
            Dias [i].DOKill ();
            if (DiaImages [i].enabled)
                DiaImages [i].enabled = false;
        }
    }


    public void OnGetCoin(int ranCoinCount, Vector2 startPos)
    {
        SoundManager.Instacne.OnGetCoin ();
        // With a panel up only one Boss_RewardGold is credited, whatever ranCoinCount is.
        if (UIManager.Instance.PanelIsUp)
        {
            DataManager.SetCoin (true, Enums.Boss_RewardGold);
            BounceCoinImage ();
            return;
        }
        // Values 0 to 3 pick a tier count from Enums; any other value is used as the count itself,
        // so 7 spawns 7 coins, or 14 with DOUBLECOIN, each worth Boss_RewardGold.
        switch (ranCoinCount)
        {
            case 0:
                ranCoinCount = Enums.Boss_DefaultCoinCount;
                break;
            case 1:
                ranCoinCount = Enums.Boss_MiddleBossCoinCount;
                break;
            case 2:
                ranCoinCount = Enums.Boss_BossCoinCount;
                break;
            case 3:
                ranCoinCount = Enums.Boss_BigBossCoinCount;
                break;

        } 
        int reward = Enums.Boss_RewardGold;
        Vector2 StartPos = returnViewPort(Camera.main.WorldToViewportPoint(startPos));
        Vector2 EndPos = returnViewPort(Camera.main.WorldToViewportPoint(GoldEndPos.position));
        if (DataManager.DOUBLECOIN)
            ranCoinCount *= 2;
        for (int i = 0; i < ranCoinCount; i++)
            SpawnCoin (reward, StartPos, EndPos);
    }
    public void OnGetDia(Vector2 startPos)
    {
        SoundManager.Instacne.OnGetDiamonds ();
        if (UIManager.Instance.PanelIsUp)
        {
            DataManager.SetDia (true, DiaRewardCost);
            BounceDiaImage ();
            return;
        }
        // Integer Random.Range excludes its upper bound, so 15 to 19 diamonds fly, each crediting
        // DiaRewardCost.
        int ranCount = Random.Range (15, 20);
        Vector2 StartPos = returnViewPort(Camera.main.WorldToViewportPoint(startPos));
        Vector2 EndPos = returnViewPort(Camera.main.WorldToViewportPoint(DiaEndPos.position));
        for (int i = 0; i < ranCount; i++)
            SpawnDia (StartPos, EndPos);
    }
    private void SpawnDia(Vector2 startAnchorPos, Vector2 endAnchorPos)
    {
        float delaytime = Random.Range (0, .4f);
        // The slot index is copied so the completion callback hides this slot even after the
        // shared index has moved on.
        int tempCount = CurrentDiaPoolingCount;
        RectTransform rect = Dias [tempCount];
        // When more icons are spawned than the pool holds, a slot still in flight is killed here
        // and restarted, and its earlier reward is not credited.
        rect.DOKill ();
        rect.anchoredPosition = new Vector2 (startAnchorPos.x + Random.Range (-35f, 35f), startAnchorPos.y + Random.Range (-35f, 35f));
        DiaImages [tempCount].enabled = true;
        // Each icon starts within 35 units of the start point, waits up to 0.4 s, then takes 0.75
        // s with an InBack ease to reach the counter.
        rect.DOAnchorPos (endAnchorPos, .75f, false).SetEase (Ease.InBack).SetDelay (delaytime).OnComplete (delegate {
            DiaImages [tempCount].enabled = false;
            DataManager.SetDia (true, DiaRewardCost);
            BounceDiaImage ();
        });

        CurrentDiaPoolingCount++;
        if (CurrentDiaPoolingCount > diaMaxPoolingCount - 1)
            CurrentDiaPoolingCount = 0;
    }
    private void SpawnCoin(int reward, Vector2 startAnchorPos, Vector2 endAnchorPos)
    {
        float delaytime = Random.Range (0, .4f);
        int tempCount = CurrentGoldPoolingCount;
        RectTransform rect = GoldCoins [tempCount];
        rect.DOKill ();
        rect.anchoredPosition = new Vector2 (startAnchorPos.x + Random.Range (-35f, 35f), startAnchorPos.y + Random.Range (-35f, 35f));
        GoldImages [tempCount].enabled = true;
        rect.DOAnchorPos (endAnchorPos, .75f, false).SetEase (Ease.InBack).SetDelay (delaytime).OnComplete (delegate {
            GoldImages [tempCount].enabled = false;
            DataManager.SetCoin (true, reward);
            BounceCoinImage(); 
        });

        CurrentGoldPoolingCount++;
        if (CurrentGoldPoolingCount > goldMaxPoolingCount - 1)
            CurrentGoldPoolingCount = 0;
    }
    private void BounceCoinImage()
    {
        GoldEndPos.DOKill ();
        GoldEndPos.localScale = Vector2.one;
        // Scale is reset first so an interrupted bounce cannot leave it enlarged; two yoyo loops
        // grow to 1.5 and back in 0.3 s total.
        GoldEndPos.DOScale(BounceSize, .15f).SetLoops(2, LoopType.Yoyo);   
    }
    private void BounceDiaImage()
    {
        DiaEndPos.DOKill ();
        DiaEndPos.localScale = Vector2.one;
        DiaEndPos.DOScale(BounceSize, .15f).SetLoops(2, LoopType.Yoyo);  
    }
    /// <summary>
    /// Scales a 0–1 viewport point to canvas units; (0.5, 0.25) on a 1080×1920 canvas gives (540,
    /// 480).
    /// </summary>
    Vector2 returnViewPort(Vector2 viewPort)
    {
        return new Vector2 (viewPort.x * GameManager.CanvasWidth, viewPort.y * GameManager.CanvasHeight);
    }
    /// <summary>
    /// Credits each icon still in flight as if it had arrived, then restarts both pools from slot
    /// 0.
    /// </summary>
    public void SetInstanceGet()
    {
        int reward = Enums.Boss_RewardGold;
        for (int i = 0; i < GoldCoins.Length; i++)
        {
            if (GoldImages [i].enabled)
            {
                GoldCoins [i].DOKill ();
                GoldImages [i].enabled = false;
                DataManager.SetCoin (true, reward);
            }
        }
        for (int i = 0; i < Dias.Length; i++)
        {
            if (DiaImages [i].enabled)
            {
                Dias [i].DOKill ();
                DiaImages [i].enabled = false;
                DataManager.SetDia (true, 1);
            }
        }
        CurrentGoldPoolingCount = 0;
        CurrentDiaPoolingCount = 0;
    }
}
