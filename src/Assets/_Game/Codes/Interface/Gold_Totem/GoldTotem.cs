/*
 * Grants gold at intervals when the gold artifact level is above zero. Init derives the cycle
 * length and the reward from that level. Update advances a timer, draws it on ProgressBar, and
 * calls GetReward when the timer expires, which credits the coins and plays a rising, fading
 * "+amount" label. Labels are taken from RewardTexts in round-robin order, so a new reward can
 * animate while an earlier one is still fading. At level 0 the bar is hidden and Update does
 * nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GoldTotem : MonoBehaviour
{
    private float CurrentTime;
    private float MaxTime;

    private int RewardGold = 1000;
    private int DefaultRewardGold = 1000;

    private bool isEnable;
    /// <summary>
    /// Base cycle of 180 seconds. MinusMax (150 s) caps the reduction, so a cycle is never shorter
    /// than 30 s.
    /// </summary>
    private float DefaultMaxTime = 60 * 3;
    private float MinusMax = 60 * 2 + 30;
    private float MinusPow = 10;

    public Image ProgressBar;
    public Image ProgressBarBG;

    public Text[] RewardTexts;
    public Image[] RewardTextsCoinImages;

    private RectTransform myRect;

    private int index;

    private float aniTime = 1.0F;

    private void Awake()
    {
        myRect = GetComponent<RectTransform>();
        for (int i = 0; i < RewardTexts.Length; i++)
        {
            RewardTexts[i].gameObject.SetActive(false);
        }
    }

    public void Init()
    {
        index = 0;
        int goldArti = DataManager.GoldArtiLevel;
        isEnable = goldArti > 0;

        ProgressBar.enabled = isEnable;
        ProgressBarBG.enabled = isEnable;
        if (isEnable)
        {
            // Each level past the first removes 10 s from the cycle. For example, level 4 gives 40
            // − 10 = 30, so MaxTime is 150 s and the reward is 4000. From level 16 onward the
            // reduction stays at 150, so MaxTime is 30 s.
            float temp = ((goldArti * MinusPow) - MinusPow);
            if (temp >= MinusMax)
                temp = MinusMax;

            MaxTime = DefaultMaxTime - temp;
            RewardGold = goldArti * DefaultRewardGold;
            CurrentTime = 0;
            DoPunchRot();
        }
        else
        {
            SetOffAll();
        }
    }

    private void Update()
    {
        if (!isEnable)
        {
            return;
        }

        if (CurrentTime < MaxTime)
        {
            // Uses scaled deltaTime, so the timer stops while Time.timeScale is 0.
            CurrentTime += Time.deltaTime * 1;
            ProgressBar.fillAmount = CurrentTime / MaxTime;
        }
        else
        {
            CurrentTime = 0;
            ProgressBar.fillAmount = 0;
            GetReward();
        }
    }

    private void SetOffAll()
    {
        for (int i = 0; i < RewardTexts.Length; i++)
        {
            RewardTexts[i].gameObject.SetActive(false);
        }
    }

    private void GetReward()
    {
        DataManager.SetCoin(true, RewardGold);
        // Kills any earlier tweens on this slot, so a reused label restarts fully opaque at y 0.
        RewardTexts[index].rectTransform.DOKill();
        RewardTexts[index].DOKill();
        RewardTextsCoinImages[index].DOKill();
        RewardTexts[index].gameObject.SetActive(true);
        RewardTexts[index].DOFade(1, 0);
        RewardTextsCoinImages[index].DOFade(1, 0);
        RewardTexts[index].rectTransform.DOAnchorPosY(0, 0);
        RewardTexts[index].text = string.Format("+{0}", RewardGold.ToString("N0"));
        // The slot is copied into a local because index is incremented before the OnComplete
        // callback runs.
        int rewardIndex = index;
        RewardTexts[index].rectTransform.DOAnchorPosY(30, aniTime).SetEase(Ease.OutSine).OnComplete(() =>
        {
            RewardTexts[rewardIndex].gameObject.SetActive(false);
        });
        RewardTexts[index].DOFade(0, aniTime);
        RewardTextsCoinImages[index].DOFade(0, aniTime);
        index++;
        if (index > RewardTexts.Length - 1)
        {
            index = 0;
        }
    }

    /// <summary>
    /// Shakes the totem by dropping its scale from 1.5 to 1 over 2.5 s while a punch rotation
    /// plays. The OnKill callbacks, which DOTween calls both on completion and on an early kill,
    /// reset the scale to 1 and the rotation to zero.
    /// </summary>
    private void DoPunchRot()
    {
        SoundManager.Instacne.OnTotemShake();
        var temp = myRect;
        temp.DOKill();
        temp.localScale = Vector3.one * 1.5F;
        temp.DOScale(Vector3.one, 2.5F).OnKill(() =>
            {
                temp.localScale = Vector3.one;
            });

        temp.DOPunchRotation(Vector3.one * 10, 5, 10, 1).OnKill(() =>
         {
             temp.rotation = Quaternion.Euler(0, 0, 0);
         });
    }
}
