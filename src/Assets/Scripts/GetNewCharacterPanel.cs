/*
 * Plays a timed "new character" popup for one character index. SetEnable stops running tweens and
 * the DelayOff timer. It shows the chosen model, fades the background, text and white graphics in,
 * and grows the model from 120 to 150 over 0.7 seconds. After 2 seconds, DelayOff calls
 * SetDisable. SetDisable fades everything out over 0.15 seconds and deactivates the object when
 * the background fade ends. isEnable is shared between the two paths, so an early SetDisable makes
 * the running timer stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GetNewCharacterPanel : MonoBehaviour {

	private Image BGImage;
    public Transform CharacterHead;
    public StarBox myStarBox;
	public Text NameText;
	public Text NewText;

	public Graphic[] WhiteAnimations;
	public Button[] buttons;

	public Color[] BGLightColors;
	public Image BrightLight_Front;
	public Image BrightLight_Back;

    public Transform[] GetNewChrList;

    private Transform TargetMob;

    public bool isEnable = false;

	private Color RedClear = new Color (0.8f, 0.0f, 0.0f, 0.0f);
	private Color WhiteClear = new Color (1.0f, 1.0f, 1.0f, 0.0f);
	private Color EnableColor = new Color (0f, 0f, 0f, 0.4f);
	private Color RedEnable = new Color (0.8f, 0f, 0f, 1f);

	private Vector3 DefaultSize = new Vector3 (150, 150, 1.0f);
	private Vector3 ScaleSize = new Vector3 (120, 120, 1.0f);

    private float durationTime = 0.7f;
    private float DisableDurationTime = 0.15f;

    void Awake () {
		BGImage = GetComponent<Image> ();
		// The popup starts hidden, and SetEnable reactivates it.
		this.gameObject.SetActive (false);
	}
	public void SetEnable(int index){

        this.gameObject.SetActive(true);
        // Stopping the timer and killing the tweens first means a repeated call restarts the 2
        // second countdown. It also stops old fades from fighting the new ones.
        StopCoroutine("DelayOff");
        BGImage.DOKill(false);
        NewText.DOKill(false);
        BrightLight_Front.DOKill(false);
        BrightLight_Back.DOKill(false);
        isEnable = true;
		SetGraphics (true);

		NameText.color = WhiteClear;
		BGImage.color = WhiteClear;
		NewText.color = RedClear;

        for (int i = 0; i < GetNewChrList.Length; i++)
        {
            if (i.Equals(index))
            {
                // The name, light colours, stars and TargetMob are set only when the model was
                // inactive. If the same index is already showing, the values from the earlier call
                // are kept.
                if (!GetNewChrList[i].gameObject.activeInHierarchy)
                {
                    GetNewChrList[i].gameObject.SetActive(true);
                    Monster tempMon = MixManager.Instance.ReturnCorrectMob(index);
                    NameText.text = tempMon.myName;
                    int raceIndex = tempMon.GetMyRaceIndex();
                    BrightLight_Front.color = BGLightColors[raceIndex];
                    BrightLight_Back.color = BGLightColors[raceIndex];
                    myStarBox.SetStars(tempMon.myStarLevel);
                    TargetMob = GetNewChrList[i].transform;
                }
            }
            else
            {
                if (GetNewChrList[i].gameObject.activeInHierarchy)
                    GetNewChrList[i].gameObject.SetActive(false);
            }
        }

        // TargetMob must already be set here, from this call or an earlier one.
        TargetMob.localScale = ScaleSize;
        TargetMob.DOScale(DefaultSize,durationTime);

		BGImage.DOColor (EnableColor,durationTime);
		NewText.DOColor (RedEnable,durationTime);

        StartCoroutine("DelayOff");

    }

	private IEnumerator DelayOff(){

		float t = 0.0f;
		float MaxTime = 2.0f;

        while (t < MaxTime)
		{
            // Time is counted in scaled frame time. The loop exits as soon as isEnable turns
            // false, so SetDisable is not called twice.
            t += Time.deltaTime * 1;
            if (!isEnable) yield break;
			yield return null;
		}

		SetDisable ();
	}

	public void SetDisable()
	{
        isEnable = false;

        BGImage.DOKill(false);
        NewText.DOKill(false);

        BrightLight_Front.DOKill(false);
        BrightLight_Back.DOKill(false);

        if (TargetMob != null) TargetMob.DOKill(false);


		SetGraphics (false);

        // The GameObject is deactivated only after the 0.15 second background fade completes.
        BGImage.DOColor(Color.clear, DisableDurationTime).OnComplete(() => { this.gameObject.SetActive(false);});
		NewText.DOColor (RedClear,DisableDurationTime);
		BrightLight_Front.DOFade(0.0f,DisableDurationTime);
		BrightLight_Back.DOFade(0.0f,DisableDurationTime);
        // At most one model is active at a time, so the loop stops at the first active one.
        for (int i=0;i<GetNewChrList.Length;i++)
        {
            int temp = i;
            if (GetNewChrList[temp].gameObject.activeInHierarchy)
            {
                GetNewChrList[temp].gameObject.SetActive(false);
                break;
            }
        }
        StopCoroutine("DelayOff");
	}

	/// <summary>
	/// When tru is true, each graphic is reset to clear white and faded to opaque over 0.7 seconds.
	/// When tru is false, it fades to clear over 0.15 seconds.
	/// </summary>
	private void SetGraphics(bool tru)
	{
		for (int i = 0; i < WhiteAnimations.Length; i++)
		{
			WhiteAnimations[i].DOKill(false);
			if (tru) WhiteAnimations [i].color = WhiteClear;
			WhiteAnimations[i].DOColor(tru ? Color.white : WhiteClear, tru ? durationTime : DisableDurationTime);
		}
	}
}
