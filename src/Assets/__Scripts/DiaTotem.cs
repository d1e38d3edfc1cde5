/*
 * Timed diamond generator shown as a fill bar. Init reads DiaArtiLevel; at level 0 it hides the
 * bar and reward texts, and Update does nothing. Otherwise Update fills the bar over MaxTime
 * seconds, grants RewardDia diamonds, and starts again. Each grant plays a rising, fading text
 * taken in turn from the RewardTexts pool. isEnable starts false, so nothing runs until Init is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DiaTotem : MonoBehaviour
{
    private float CurrentTime;
    private float MaxTime;
    //3분
    private const float DefaultMaxTime = 60f*3;
    /// <summary>
    /// Caps the cycle reduction, so MaxTime never drops below 180 - 150 = 30 seconds.
    /// </summary>
    private const float MinusMax = 150f;
    private const float MinusPow = 10f;
    private const float aniTime = 1f;
    private int index;
    private bool isEnable;

    public Image ProgressBar;
    public Image ProgressBarBG;

    private int RewardDia = 1;

    public Text[] RewardTexts;
    public Image[] RewardTextsCoinImages;
    
    private RectTransform myRect;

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
        int ArtiLevel = DataManager.DiaArtiLevel;
        isEnable = ArtiLevel > 0;
        ProgressBar.enabled = isEnable;
        ProgressBarBG.enabled = isEnable;
        if (isEnable)
        {
            // Level 1 gives 0, so the cycle is 180s. Level 5 gives 40, so MaxTime is 140. From
            // level 16 up, the cap of 150 applies and MaxTime is 30.
            float minusPow = (ArtiLevel * MinusPow) - MinusPow;
            if (minusPow >= MinusMax)
            {
                minusPow = MinusMax;
            }
            MaxTime = DefaultMaxTime - minusPow;
            // The reward per cycle equals the artifact level.
            RewardDia = ArtiLevel;
            CurrentTime = 0f;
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
            return;

        if (CurrentTime < MaxTime)
        {
            CurrentTime += Time.deltaTime * 1f;
            ProgressBar.fillAmount = CurrentTime / MaxTime;
        }
        else
        {
            // Any time past MaxTime is dropped, because the timer restarts from zero.
            CurrentTime = 0f;
            ProgressBar.fillAmount = 0f;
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
        DataManager.SetDia(true, RewardDia);
        // Kills the earlier tweens on the slot being reused, so its old OnComplete cannot hide the
        // new text.
        RewardTexts[index].rectTransform.DOKill();
        RewardTexts[index].DOKill();
        RewardTextsCoinImages[index].DOKill();

        // index is captured here because it advances before the OnComplete callback runs.
        int shownIndex = index;
        RewardTexts[index].gameObject.SetActive(true);
        // Zero-duration tweens snap alpha and position back to their starting values before the
        // real animation begins.
        RewardTexts[index].DOFade(1f, 0f);
        RewardTextsCoinImages[index].DOFade(1f, 0f);
        RewardTexts[index].rectTransform.DOAnchorPosY(0f, 0f);
        RewardTexts[index].rectTransform.DOAnchorPosY(30f, aniTime).SetEase(Ease.OutSine).OnComplete(() => { RewardTexts[shownIndex].gameObject.SetActive(false); });
        RewardTexts[index].DOFade(0f, aniTime);
        RewardTextsCoinImages[index].DOFade(0f, aniTime);

        index++;

        // Wraps around, so with three texts the slots are used 0, 1, 2, 0 and so on.
        if (index > RewardTexts.Length - 1)
        {
            index = 0;
        }
    }

    private void DoPunchRot()
    {
        //punch추가.
        SoundManager.Instacne.OnTotemShake();
        RectTransform targ = myRect;
        targ.DOKill();
        targ.localScale = Vector3.one * 1.5f;
        // The OnKill callbacks restore scale and rotation if a later DoPunchRot kills these tweens
        // early.
        targ.DOScale(Vector3.one, 2.5f).OnKill(()=> { targ.localScale = Vector3.one; });
        targ.DOPunchRotation(Vector3.one * 10f, 5f, 10, 1f).OnKill(()=> { targ.rotation = Quaternion.Euler(0f,0f,0f); });
    }
}
