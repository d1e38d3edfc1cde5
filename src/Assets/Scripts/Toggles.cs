/*
 * Runs a row of tab toggles. Each tab owns a panel, and the selected tab's button grows taller.
 * Awake caches each toggle's RectTransform and uses the first toggle's width as the fixed width.
 * Start selects tab 0. OnToggleChange accepts a new tab only after the tutorial is complete and
 * only when the tab differs from the current one. DoDefaultEnable then activates the chosen tab
 * and deactivates the others. Both LastestSelectecIndex and tempIndex record the active tab, and
 * tempIndex is used to skip re-activating it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class Toggles : MonoBehaviour {

	public UIPanels[] TogglePanels;
	public Toggle[] toggles;
	public Sprite[] toggleImages;
	private RectTransform[] buttonRects;
	public Graphic[] icons;

	private int LastestSelectecIndex = -1;
    private float ToggleEnableY = 142f;
    private float ToggleDisableY = 122f;
    public Color FadeInColor;
    public Color FadeOutColor;

    private float IconEnableY;
    /// <summary>
    /// IconEnableY is private and never assigned here, so selected icons move to y 0.
    /// </summary>
    private float IconDisableY = -4;

	private float defaultX;

    private float duration = 0.1f;
    private int tempIndex = -1 ;
    
    void Awake()
	{
        LastestSelectecIndex = -1;

        this.tempIndex = -1;
		buttonRects = new RectTransform[this.toggles.Length];
		for (int i = 0; i < this.toggles.Length; i++)
        {
			buttonRects[i] = this.toggles[i].GetComponent<RectTransform>();
		}

		// Every button keeps this width while only its height animates, so there must be at least
		// one toggle.
		defaultX = buttonRects[0].sizeDelta.x;
	}
	void Start()
	{
        ToggleOnStart();
        
	}

    private void ToggleOnStart()
    {
        LastestSelectecIndex = 0;
        DoDefaultEnable(0);
    }

    // Event Function///////////////////////////////////////////////////////////
    public void OnToggleChange(int index)
    {
        if(!TutorialManager.Instance.CompleteTutorial)
        {
            Debug.Log("Need Complete Tutorial");
            return;
        }

        if (LastestSelectecIndex.Equals(index)) return;
        // Leaving tab 0 notifies the drag handler before the switch.
        if (LastestSelectecIndex.Equals(0)) MixDragHandler.Instance.OnChangeToggle();

        LastestSelectecIndex = index;
        DoDefaultEnable (index);
	}

    private void DoDefaultEnable(int index)
    {
        for (int i = 0; i < this.toggles.Length; i++)
        {

            if (i.Equals(index)) {
                // If the tab is already active, the method returns completely, so toggles after it
                // are not deactivated in that pass.
                if (tempIndex.Equals(i)) return;
                DoActivePanel(i);
                SoundManager.Instacne.UI_DownToggle();
            }
            else
                DoDeActivePanel(i);
        }
    }

	private void DoActivePanel(int i)
	{
        this.tempIndex = i;
		LastestSelectecIndex = i;

        // Only panel 2 gets true as the first argument to DoActive.
        TogglePanels [i].DoActive(i.Equals(2),false);
		toggles[i].interactable = false;
		toggles[i].image.sprite = toggleImages[0];
		icons [i].color = FadeOutColor;

        buttonRects[i].DOKill(false);
        icons[i].rectTransform.DOKill(false);
        // Earlier tweens are killed so the height animates cleanly to 142 over 0.1 seconds.
        buttonRects[i].DOSizeDelta(new Vector2(this.defaultX, ToggleEnableY), this.duration, false).SetEase(Ease.Linear);
        icons[i].rectTransform.DOAnchorPosY(IconEnableY,this.duration,false).SetEase(Ease.Linear);


        // Each tab sets its popup box and refreshes its own manager. Tab 2 does not call
        // DoPanelDown.
        switch (i)
        {
            case 0:
                GameManager.CurrentPopupBox = CurrentPopupBox.BOX_1;
                MixDragHandler.Instance.SpawnGridBoxes();
                UIManager.Instance.DoPanelDown();
                break;
            case 1:
                GameManager.CurrentPopupBox = CurrentPopupBox.BOX_2;
                RebirthManager.Instance.SetMainPanelCostText();
                UIManager.Instance.DoPanelDown();
                MixDragHandler.Instance.DoTopBoxDisable();
                break;
            case 2:
                GameManager.CurrentPopupBox = CurrentPopupBox.BOX_3;
                InappManager.Instance.SetEnable ();

                break;
            case 3:
                GameManager.CurrentPopupBox = CurrentPopupBox.BOX_4;
                UIManager.Instance.DoPanelDown();
                SettingManager.Instance.Init();
                break;
        }
	}
    
	private void DoDeActivePanel(int i)
	{
        TogglePanels [i].DoDeactive();
		toggles[i].interactable = true;
		toggles[i].image.sprite = toggleImages[1];
		icons [i].color = FadeInColor;
        
        // The shrink tween runs only when the height is not already 122, so tabs that are already
        // down do not restart it.
        if (buttonRects[i].sizeDelta.y != ToggleDisableY)
        {
			
            buttonRects[i].DOKill(false);
            icons[i].rectTransform.DOKill(false);
            buttonRects[i].DOSizeDelta(new Vector2(this.defaultX, ToggleDisableY), this.duration, false).SetEase(Ease.Linear);
            icons[i].rectTransform.DOAnchorPosY(IconDisableY, this.duration, false).SetEase(Ease.Linear);

        }
	}


}
