/*
 * Shows a stage banner: the image slides in from two canvas widths off-screen to the centre while
 * the text fades in, then after DelayTime both leave and disable themselves. Success enters from
 * the left, exits right and shows CurrentStage + 2; failure runs the other way and shows
 * CurrentStage, with 0 shown as 1. The tweens use SetUpdate(true), so they run on unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class NoticeBox : MonoBehaviour
{
    RectTransform myRect;
    public Text InfoText;
    public Image NoticeImage;
    public Image GradationLeft;
    public Image GradationRight;

    float ScreenWidth = 0;

    void Awake()
    {
        myRect = GetComponent<RectTransform>();
        Init();
    }

    void Start()
    {
        ScreenWidth = GameManager.CanvasWidth;

        NoticeImage.rectTransform.sizeDelta = new Vector2(ScreenWidth, NoticeImage.rectTransform.sizeDelta.y);
        // Gradations take the canvas width, with a zero height delta.
        GradationLeft.rectTransform.sizeDelta = new Vector2(ScreenWidth, 0);
        GradationRight.rectTransform.sizeDelta = new Vector2(ScreenWidth, 0);
    }
    
    void Init()
    {
        // Needs MixManager.Instance already set when this Awake runs.
        InfoText.color = MixManager.Instance.WhiteClearColor;
        NoticeImage.enabled = false;
        GradationLeft.enabled = false;
        GradationRight.enabled = false;
    }
    /// <summary>
    /// 알림창을 띄웁니다.
    /// </summary>
    /// <param name="Success">success/fail (success = true , fail = false)</param>
    public void DoNotice(Boolean Success, float fadeinTime, float fadeOutTime, float DelayTime)
    {
        // Stops tweens still running on these targets without completing them.
        DOTween.Kill(myRect, false);
        DOTween.Kill(InfoText, false);

        int startIndex = DataManager.CurrentStage;

        if (startIndex.Equals(0))
        {
            startIndex = 1;
        }
            

        // With a canvas width of 1080, the image starts or ends at ±2160, well beyond either edge.
        float Left = -(ScreenWidth * 2);
        float Right = (ScreenWidth * 2);

        float InitPosX = (Success) ? Left : Right;
        float ReturnPosX = (Success) ? Right : Left;

        NoticeImage.rectTransform.anchoredPosition = new Vector2(InitPosX ,NoticeImage.rectTransform.anchoredPosition.y);
        InfoText.text = String.Format("STAGE {0}", (Success) ? DataManager.CurrentStage + 2 : startIndex);

        Reset(Success);
       
        // Delayed by fadeinTime, so the text starts fading in as the slide ends; the fade-out and
        // exit then begin DelayTime after arrival.
        InfoText.DOFade(1, fadeinTime).SetUpdate(true).SetDelay(fadeinTime);
        
        NoticeImage.rectTransform.DOAnchorPosX(0, fadeinTime).SetUpdate(true).OnComplete(() =>
        {
            InfoText.DOFade(0, fadeOutTime).SetUpdate(true).SetDelay(DelayTime).OnComplete(() =>
            {
                InfoText.enabled = false;
            });


            NoticeImage.rectTransform.DOAnchorPosX(ReturnPosX, fadeOutTime).SetUpdate(true).SetDelay(DelayTime).OnComplete(() =>
            {
                NoticeImage.enabled = false;
            });
           
        });
    }

    void Reset(Boolean Success)
    {
        NoticeImage.enabled = true;
        InfoText.enabled = true;

        GradationLeft.enabled = true;
        GradationRight.enabled = true;

        NoticeImage.color = Color.black;
        // Empties the fill and makes the text transparent at once, before the new fade-in.
        NoticeImage.fillAmount = 0;
     
        InfoText.DOFade(0, 0);

    }
}
