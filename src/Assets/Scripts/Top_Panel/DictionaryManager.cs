/*
 * Drives the collection panel that shows which of 60 creature types are unlocked, split into six
 * coloured tabs of ten. Opening it slides the panel in, selects tab 0 and fills ten icon slots
 * from the matching sprite and type-index arrays. Each slot is tinted by a saved unlock flag
 * stored under "CHR" plus the type index. SetNewIcon records the most recently obtained type, and
 * SetLastestRaceNewImage turns it into a remembered tab index and type so that SetIcons can mark
 * that one slot. Closing the panel clears these markers again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

using DG.Tweening;

public class DictionaryManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; other scripts reach the panel through this single instance.
    /// </summary>
    public static DictionaryManager Instance;
    public Transform DictionaryPanel;
    public Text SupplyText;

    public Button CloseButton;

    public RectTransform CenterBox;
    public Image BackgroundImage;

    public Color[] Toggles_EnableColor;
    public Sprite Glow_On;
    public Sprite Glow_Off;
    public RectTransform[] Toggles;
    public Image[] ToggleImages;

    public RectTransform[] icons;
    public Image[] iconsImages;

    /// <summary>
    /// Anchored X targets for the tabs: a selected tab moves further left (-277) than an unselected
    /// one (-236).
    /// </summary>
    float Toggle_DisablePos = -236;
    float Toggle_EnablePos = -277;
    public Color IconEnableColor;
    public Color[] IconDisableColors;
    float Icon_EnableX = -12.5f;
    float Icon_DisableX = -32;

    public RectTransform[] IconBoxes;
    float[] BoxesDefaultPositions;

    public Image[] MobIcons;
    public DictionaryBox[] BoxScripts;

    public Sprite[] Mobs_RED;
    public Sprite[] Mobs_YELLOW;
    public Sprite[] Mobs_GREEN;
    public Sprite[] Mobs_BROWN;
    public Sprite[] Mobs_PURPLE;
    public Sprite[] Mobs_BLUE;

    /// <summary>
    /// Half-transparent black that the backdrop fades to on open.
    /// </summary>
    Color BGEnableColor = new Color(0, 0, 0, 0.5f);
    /// <summary>
    /// Both lists are filled in Awake in the same colour order, so entry i of one pairs with entry
    /// i of the other and with tab i.
    /// </summary>
    List<Sprite[]> spritesDeck = new List<Sprite[]>();
    List<int[]> indexesDeck = new List<int[]>();

    Color IconColorEnable = new Color(1f, 1f, 1f, 1);
    public Color IconColorDisable;

    /// <summary>
    /// Type indexes interleave the six colours: colour c owns c, c+6, c+12 … c+54, so YELLOW (c=1)
    /// holds 1, 7, …, 55 and the six arrays cover 0–59 once each.
    /// </summary>
    int[] RED_INDEX = { 0, 6, 12, 18, 24, 30, 36, 42, 48, 54 };
    int[] YELLOW_INDEX = { 1, 7, 13, 19, 25, 31, 37, 43, 49, 55 };
    int[] GREEN_INDEX = { 2, 8, 14, 20, 26, 32, 38, 44, 50, 56 };
    int[] BROWN_INDEX = { 3, 9, 15, 21, 27, 33, 39, 45, 51, 57 };
    int[] PURPLE_INDEX = { 4, 10, 16, 22, 28, 34, 40, 46, 52, 58 };
    int[] BLUE_INDEX = { 5, 11, 17, 23, 29, 35, 41, 47, 53, 59 };

    //신규 사진 

    public Image NewIcon;
    public Image[] LastestNewImages;
    public Image[] RaceNewImages;

    /// <summary>
    /// Type index of the latest new creature and the tab that contains it; -1 means none, and
    /// SetOffAllRaceNewImages resets both.
    /// </summary>
    int SavedLastestNewImageIndex = -1;
    int OnlyPanelIndex = -1;

    private void Awake()
    {
        Instance = this;
        // Caches each box's starting anchored Y before anything moves.
        BoxesDefaultPositions = new float[IconBoxes.Length];
        for (int i = 0; i < BoxesDefaultPositions.Length; i++)
        {
            BoxesDefaultPositions[i] = IconBoxes[i].anchoredPosition.y;
        }

        spritesDeck.Add(Mobs_RED);
        spritesDeck.Add(Mobs_YELLOW);
        spritesDeck.Add(Mobs_GREEN);
        spritesDeck.Add(Mobs_BROWN);
        spritesDeck.Add(Mobs_PURPLE);
        spritesDeck.Add(Mobs_BLUE);

        indexesDeck.Add(RED_INDEX);
        indexesDeck.Add(YELLOW_INDEX);
        indexesDeck.Add(GREEN_INDEX);
        indexesDeck.Add(BROWN_INDEX);
        indexesDeck.Add(PURPLE_INDEX);
        indexesDeck.Add(BLUE_INDEX);

        DictionaryPanel.gameObject.SetActive(false);

        SetOffAllLastestNewImage();
        SetOffAllRaceNewImages();
    }

    public void SetEnable()
    {
        // The panel stays shut until the tutorial is finished.
        if (!TutorialManager.Instance.CompleteTutorial)
        {
            return;
        }
        SoundManager.Instacne.UI_Button();
        CloseButton.enabled = true;
        Instance.SetNewIcon(false, 0);
        // Kills running tweens and puts the box off-screen left with a clear backdrop, so every
        // open plays the same slide-in from -1000 to 0.
        CenterBox.anchoredPosition = new Vector2(-1000, 0);
        BackgroundImage.DOKill();
        CenterBox.DOKill();
        BackgroundImage.color = Color.clear;

        DictionaryPanel.gameObject.SetActive(true);
        BackgroundImage.DOColor(BGEnableColor, 0.3f);
        CenterBox.DOAnchorPosX(0, 0.7f).SetEase(Ease.OutQuad);
        // Always opens on tab 0.
        OnToggleChange(0);
        SetSupplyText();
    }
    public void SetDisable()
    {
        CloseButton.enabled = false;
        // Markers are cleared and the panel deactivated only after the slide-out finishes, so they
        // stay visible while it animates.
        CenterBox.DOAnchorPosX(-1500, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
          {
              SetOffAllLastestNewImage();
              SetOffAllRaceNewImages();
              DictionaryPanel.gameObject.SetActive(false);
          });

        BackgroundImage.DOColor(Color.clear, 0.4f);
    }

    public void OnToggleChange(int index)
    {
        // True only when the chosen tab is the one holding the latest new type, which SetIcons
        // needs to decide whether any slot shows its marker.
        bool thisPanel = OnlyPanelIndex.Equals(index);
        for (int i = 0; i < Toggles.Length; i++)
        {
            if (index.Equals(i))
            {
                ToggleImages[i].sprite = Glow_On;
                Toggles[i].DOAnchorPosX(Toggle_EnablePos, 0.5f).SetEase(Ease.OutSine);
                icons[i].DOAnchorPosX(Icon_EnableX, 0.5f).SetEase(Ease.OutSine);
                // Toggles_EnableColor, icons, iconsImages and IconDisableColors are all indexed by
                // tab and must be at least as long as Toggles.
                ToggleImages[i].color = Toggles_EnableColor[i];
                iconsImages[i].DOColor(IconEnableColor, 0.5f);
                SetIcons(thisPanel, i);
            }
            else
            {
                ToggleImages[i].sprite = Glow_Off;
                ToggleImages[i].color = Color.white;
                Toggles[i].DOKill();
                icons[i].DOKill();
                iconsImages[i].DOKill();
                Toggles[i].DOAnchorPosX(Toggle_DisablePos, 0.2f).SetEase(Ease.OutSine);
                icons[i].DOAnchorPosX(Icon_DisableX, 0.2f).SetEase(Ease.OutSine);
                iconsImages[i].DOColor(IconDisableColors[i], 0.2f);
            }
        }
    }

    public void SetIcons(bool thisPanel, int index)
    {
        // The tab index picks the sprite and type-index arrays; MobIcons must not be longer than
        // either (ten entries each).
        Sprite[] sprs = spritesDeck[index];
        int[] typeIndexes = indexesDeck[index];
        for (int i = 0; i < MobIcons.Length; i++)
        {
            MobIcons[i].sprite = sprs[i];
            // Full white when the type's saved flag is true, IconColorDisable otherwise; a missing
            // key counts as locked.
            MobIcons[i].color = ObscuredPrefs.GetBool("CHR" + typeIndexes[i], false) ? IconColorEnable : IconColorDisable;
            // Tells the slot which type it now shows, e.g. slot 3 on tab 2 gets type 20.
            BoxScripts[i].myIndex = typeIndexes[i];
            if (!thisPanel)
            {
                RaceNewImages[i].gameObject.SetActive(false);
            }
            else
            {
                if (typeIndexes[i].Equals(SavedLastestNewImageIndex))
                {
                    RaceNewImages[i].gameObject.SetActive(true);
                }
                else
                {
                    RaceNewImages[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Passing false only hides the badge; true also replays its pop animation and records
    /// typeIndex as the latest new type.
    /// </summary>
    public void SetNewIcon(bool tru, int typeIndex)
    {
        NewIcon.gameObject.SetActive(tru);
        if (tru)
        {
            NewIcon.transform.DOKill();
            NewIcon.transform.localScale = Vector3.one * 1.2f;
            // Grows from 1.2 to 1.5 in 0.4 s, then settles to 1 in 0.3 s; SetUpdate(true) lets
            // both steps run regardless of Time.timeScale.
            NewIcon.transform.DOScale(Vector3.one * 1.5f, 0.4f).SetUpdate(true).SetEase(Ease.OutBack).OnComplete(() =>
              {
                  NewIcon.transform.DOScale(Vector3.one, 0.3f).SetUpdate(true);
              });
            SetLastestRaceNewImage(typeIndex);
        }
    }

    public void SetLastestRaceNewImage(int typeIndex)
    {

        // The race index from MixManager selects which of LastestNewImages is shown below.
        int myRaceIndex = MixManager.Instance.ReturnCorrectMob(typeIndex).GetMyRaceIndex();
        SavedLastestNewImageIndex = typeIndex;
        // Finds the tab whose index array contains typeIndex, e.g. 25 is in YELLOW_INDEX so
        // OnlyPanelIndex becomes 1; if no array contains it, the previous value stays.
        for (int i = 0; i < indexesDeck.Count; i++)
        {
            for (int k = 0; k < indexesDeck[i].Length; k++)
            {
                if (indexesDeck[i][k].Equals(typeIndex))
                {
                    OnlyPanelIndex = i;
                    break;
                }
            }
        }
        for (int i = 0; i < LastestNewImages.Length; i++)
        {
            LastestNewImages[i].gameObject.SetActive(i.Equals(myRaceIndex));
        }
    }
    void SetOffAllLastestNewImage()
    {
        for (int i = 0; i < LastestNewImages.Length; i++)
        {
            LastestNewImages[i].gameObject.SetActive(false);
        }
    }

    void SetOffAllRaceNewImages()
    {
        SavedLastestNewImageIndex = -1;
        OnlyPanelIndex = -1;
        for (int i = 0; i < RaceNewImages.Length; i++)
        {
            RaceNewImages[i].gameObject.SetActive(false);
        }
    }

    public void SetSupplyText()
    {
        int unlockedCount = 0;
        int monNumber = 60;
        // Counts saved flags for types 0–59; the total of 60 is fixed both here and in the text.
        for (int i = 0; i < monNumber; i++)
        {
            unlockedCount += ObscuredPrefs.GetBool("CHR" + i, false) ? 1 : 0;
        }
        SupplyText.text = string.Format("{0} / 60", unlockedCount);
    }
}
