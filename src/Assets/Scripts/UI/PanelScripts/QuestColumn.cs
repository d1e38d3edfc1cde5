/*
 * One row of a timed quest list. Init stores the rewards and unlock cost, then Reset fills the
 * countdown. While locked, StartGetReward charges PurchaseCost gold and unlocks the row. Once
 * unlocked, Update starts the row, counts down each frame, pays gold and diamonds when the time
 * runs out, and resets, so the timer loops without further input. The progress bar and timer text
 * refresh only while GameManager.CurrentPopupBox is BOX_3.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public enum QuestState
{
    Close,
    Countdown,
    Open
}

public class QuestColumn : MonoBehaviour
{
    [Header("Textsss")]
    public QuestManager ParentTap;
    public RectTransform myRect;

    public int myIndex;
    public Text QuestNameText;
    public Text CurrenTimeText;
    public Text RewardGoldText;
    public Text RewardDiaText;
    public Image ProgressImage;
    public Text InfoText;
    public Text PurchaseCostText;
    public Image ButtonImage;
    public Button ButtonReal;
    public Image SparkImage;

    /// <summary>
    /// Set by Init or by a successful purchase, and never cleared afterwards in this class.
    /// </summary>
    private bool isOpen;
    private float CurrentRewardTime;
    private float RewardTime;
    private int RewardGold;
    private int RewardDia;
    private int PurchaseCost;
    /// <summary>
    /// Guards against restarting a running countdown; Reset clears it and DoStartReward sets it.
    /// </summary>
    private bool isStart;

	void Awake()
	{
        myRect = GetComponent<RectTransform>();
	}

    public void Init(int index, string name, float MaxRewardTime, bool isopen, int dia, int gold, int purchaseCost)
    {
        PurchaseCost = purchaseCost;

        myIndex = index;
        RewardTime = MaxRewardTime;
        isOpen = isopen;
        RewardDia = dia;
        RewardGold = gold;
        SparkImage.enabled = false;

        // Shown only while locked; SetPurchaseGoldText swaps it for InfoText once open.
        PurchaseCostText.text = string.Format("{0}", PurchaseCost);
        QuestNameText.text = name;
        RewardGoldText.text = string.Format("{0}", gold);
        RewardDiaText.text = string.Format("{0}", dia);
        SetPurchaseGoldText(isOpen);
        // Reset must run after RewardTime is stored, since it copies that value into the
        // countdown.
        Reset();
    }

    public void StartGetReward()
    {
        // A running countdown ignores further taps.
        if (isStart)
        {
            return;
        }

        if (isOpen)
        {
            DoStartReward();
        }
        else
        {
            // When the player lacks gold, the row stays locked and no gold is taken.
            if (DataManager.GOLD >= PurchaseCost)
            {
                DataManager.SetCoin(false, PurchaseCost);
                isOpen = true;
                // The countdown does not start here; the next Update sees isOpen and starts it.
                SetPurchaseGoldText(isOpen);
             }
            else
            {
                UIManager.Instance.CoinDenied();
                return;
            }
        }
    }

    void SetPurchaseGoldText(bool isopen)
    {
        if (isopen)
        {
            PurchaseCostText.gameObject.SetActive(false);
            InfoText.gameObject.SetActive(true);
        }
        else
        {
            PurchaseCostText.gameObject.SetActive(true);
            InfoText.gameObject.SetActive(false);
            ButtonReal.enabled = true;
            ButtonImage.color = Color.white;
        }
    }

    void Update()
    {
        // Locked rows do nothing per frame.
        if (!isOpen)
        {
            return;
        }
        if (!isStart)
        {
            DoStartReward();
        }
        if (CurrenTimeText.color != Color.white)
        {
            CurrenTimeText.color = Color.white;
        }
        if (ButtonReal.enabled)
        {
            ButtonReal.enabled = false;
        }

        // The reward fires one frame after the time drops below zero, not at exactly zero.
        if(CurrentRewardTime < 0)
        {
            GetReward();
        }
        else
        {
            CurrentRewardTime -= Time.deltaTime * 1.0f;
        }

        // Below this point only visuals change, so the countdown keeps running while the panel is
        // not shown.
        if (!GameManager.CurrentPopupBox.Equals(CurrentPopupBox.BOX_3))
        {
            return;
        }
        // Fills from empty to full, e.g. RewardTime 60 with 15 seconds left gives 0.75.
        ProgressImage.fillAmount = 1.0f - CurrentRewardTime / RewardTime;
        SetTimer(CurrentRewardTime);
    }

    private void SetTimer(float t)
    {
        // Adds 0.2 seconds before rounding down, e.g. 3725.0 becomes 3725.2, giving 1 hour, 2
        // minutes and 5 seconds, shown as "01 : 02 : 05".
        t += 0.2f;

        if(t < 0.0f)
        {
            CurrenTimeText.text = "00 : 00 : 00";
            return;
        }

        int hours = Mathf.FloorToInt(t / 3600);
        int minutes = Mathf.FloorToInt((t - hours * 3600) / 60);
        int seconds = Mathf.FloorToInt(t - hours * 3600 - minutes * 60);

        CurrenTimeText.text = String.Format("{0:00} : {1:00} : {2:00}", hours, minutes, seconds);
    }

    private void Reset()
    {
        isStart = false;
        ProgressImage.fillAmount = 0.0f;
        CurrentRewardTime = RewardTime;
        // Gray marks an idle timer; Update turns it white once the row is open.
        CurrenTimeText.color = Color.gray;
        SetTimer(CurrentRewardTime);
        ButtonReal.enabled = true;
        InfoText.text = "START";
        InfoText.color = Color.white;
    }

    void GetReward()
    {
        DataManager.SetCoin(true, RewardGold);
        DataManager.SetDia(true, RewardDia);
        Reset();

        // The flash plays only when the quest panel is the current popup.
        if (GameManager.CurrentPopupBox.Equals(CurrentPopupBox.BOX_3))
        {
            ParentTap.DOSpark(SparkImage);
        }
    }

    void DoStartReward()
    {
        InfoText.text = "WAITING...";
        InfoText.color = Color.yellow;
        isStart = true;
    }
}
