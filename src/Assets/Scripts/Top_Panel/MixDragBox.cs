/*
 * Shows one monster as a draggable card in a merge grid. Init copies the monster's type, star
 * level and race, and shows its icon and stars. While mix mode is on, dragging shows the shared
 * TempDragBox under the pointer and raycasts the DragBox layer for another card, which becomes the
 * target only if its race and star level match. Dropping on a target asks MixManager to combine
 * the two monsters, then rebuilds and sparks the grid. Update eases the card toward MyTargetVector
 * and tints its graphics, but only while popup BOX_1 is shown and isWorking is true.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MixDragBox : MonoBehaviour, IEventSystemHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public Image CharacterIconImage;
    public StarBox myStarBox;
    public Monster ConnectedMob;
    public Transform myDragImage;
    public BoxCollider2D myCollider;
    public Transform myTransform;
    public RectTransform myRect;
    public Button myButton;
    public bool isSelected;
    public int RaceIndex;
    public int myTypeIndex;
    public int StarLevel;
    private TempDragBox DragBox;
    public Image SparkImage;
    public Graphic[] fadeImages;
    public bool CanCombine;
    public Image GradationImage;

    public int myLocalIndex;
    /// <summary>
    /// True only when the star level is exactly 6; it makes all three drag handlers return at once,
    /// so a six-star card cannot be dragged.
    /// </summary>
    private bool isUpper6;

    /// <summary>
    /// Anchored position that Update eases the card toward on every frame.
    /// </summary>
    public Vector3 MyTargetVector;
    public bool isWorking;

    private void Awake()
    {
        myTransform = transform;
        myRect = GetComponent<RectTransform>();
        myCollider = GetComponent<BoxCollider2D>();
        SparkImage.enabled = false;

        myButton.onClick.AddListener(() =>
        {
            OnButtonClick();
        });
    }

    public void Init(Monster mob, bool isFirst, int index)
    {
        myLocalIndex = index;
        // In mix mode the gradation overlay is always hidden; outside it, the overlay shows on
        // every card except the one passed with isFirst true.
        SetMyGradationImage(MixDragHandler.Instance.isMixMode ? false : !isFirst);
        ConnectedMob = mob;
        myTypeIndex = mob.myTypeIndex;
        StarLevel = mob.myStarLevel;
        RaceIndex = mob.GetMyRaceIndex();
        // Cleared on each Init; during a drag, Update fades this card toward FadeOutColor unless
        // this flag is true.
        CanCombine = false;

        CharacterIconImage.sprite = MixManager.Instance.MobSprites[myTypeIndex];
        myStarBox.SetStars(StarLevel);
        isUpper6 = StarLevel.Equals(6);
    }

    public void SetMyGradationImage(bool tru)
    {
        GradationImage.enabled = tru;
    }

    /// <summary>
    /// Restarts the flash by killing any running tween and showing the spark at full white. After a
    /// 0.15 s delay it fades to WhiteClearColor over 0.7 s and is hidden when the fade completes.
    /// </summary>
    public void DoSparkImage()
    {
        SparkImage.DOKill();
        SparkImage.enabled = true;
        SparkImage.color = Color.white;
        SparkImage.DOColor(MixManager.Instance.WhiteClearColor, 0.7F).SetDelay(0.15F).SetEase(Ease.OutSine).OnComplete(() =>
        {
            SparkImage.enabled = false;
        });
    }

    public void OnButtonClick()
    {
        CharacterSelectionManager.Instance.SetOnCharacterInformationPanel(myTypeIndex);
    }

    public void OnSelected()
    {
        isSelected = true;
    }

    public void OnRealeaseSelect()
    {
        isSelected = false;
    }

    private void Update()
    {
        if (!GameManager.CurrentPopupBox.Equals(CurrentPopupBox.BOX_1))
            return;
        if (!isWorking)
            return;

        // The lerp factor is deltaTime * 15, which is 0.25 at 60 fps, so each frame covers a
        // quarter of the remaining distance.
        myRect.anchoredPosition3D = Vector3.Lerp(myRect.anchoredPosition3D, MyTargetVector, Time.deltaTime * 15);

        // With no drag in progress, every graphic returns to white.
        if (!MixDragHandler.Instance.isTouching)
        {
            for (int i = 0; i < fadeImages.Length; i++)
            {
                if (fadeImages[i].color != Color.white)
                {
                    fadeImages[i].color = Color.Lerp(fadeImages[i].color, Color.white, Time.deltaTime * 11);
                }
            }
        }
        else
        {
            // During a drag, the hovered target grows to 1.1 times its size and every other card
            // eases back to 1.
            myTransform.localScale = Vector2.Lerp(myTransform.localScale, isSelected ? Vector2.one * 1.1F : Vector2.one, 14 * Time.deltaTime);
            for (int i = 0; i < fadeImages.Length; i++)
            {
                if (CanCombine)
                {
                    if (fadeImages[i].color != Color.white)
                    {
                        fadeImages[i].color = Color.Lerp(fadeImages[i].color, Color.white, Time.deltaTime * 11);
                    }
                }
                else
                {
                    if (fadeImages[i].color != Color.gray)
                    {
                        // Cards that cannot combine fade toward FadeOutColor at rate 5, which is
                        // slower than the rate 11 used to restore white.
                        fadeImages[i].color = Color.Lerp(fadeImages[i].color, MixDragHandler.Instance.FadeOutColor, Time.deltaTime * 5);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The card currently hovered as a merge target. It is cleared when a drag begins and when it
    /// is released.
    /// </summary>
    private MixDragBox SelectedDeckSlot;

    /// <summary>
    /// Makes this card the handler's current drag box and fetches the shared TempDragBox on first
    /// use. It shows that box with this card's sprite and stars, hides the card's own drag image,
    /// and passes this card's star level and race to SetCanCombine.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!MixDragHandler.Instance.isMixMode || isUpper6)
            return;
        MixDragHandler.Instance.CurrentDragBox = this;
        SelectedDeckSlot = null;
        MixDragHandler.Instance.isTouching = true;
        if (DragBox == null)
        {
            DragBox = MixDragHandler.Instance.DragBox;
        }
        DragBox.DoEnable(myTypeIndex, StarLevel);
        myDragImage.gameObject.SetActive(false);
        MixDragHandler.Instance.SetCanCombine(StarLevel, RaceIndex);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!MixDragHandler.Instance.isMixMode || isUpper6)
            return;
        // If another popup opens mid-drag, the drag is torn down at once.
        if (!GameManager.CurrentPopupBox.Equals(CurrentPopupBox.BOX_1))
        {
            DoRealease();
            return;
        }
        DragBox.DoMove(eventData.position);

        var hitData = returnHitObject(Input.mousePosition);
        // Over empty space or over this card itself, the target is cleared, so a drop there
        // combines nothing.
        if (hitData.collider == null || hitData.collider.gameObject.Equals(this.gameObject))
        {
            SelectedDeckSlot = null;
            MixDragHandler.Instance.SetDeactiveAllGrids();
            return;
        }

        MixDragBox tempST = hitData.collider.GetComponent<MixDragBox>();

        // A card may become the target only if race and star level both match. For example, two
        // 3-star cards of one race qualify, while a 3-star and a 4-star card do not.
        if (!CheckRaceCount(this, tempST) || !CheckStarCount(this, tempST))
        {
            MixDragHandler.Instance.SetDeactiveAllGrids();
            return;
        }

        // The previous target is deselected first, so only one card is enlarged at a time.
        if (SelectedDeckSlot != null)
        {
            SelectedDeckSlot.OnRealeaseSelect();
            SelectedDeckSlot = tempST;
            SelectedDeckSlot.OnSelected();
        }
        else
        {
            SelectedDeckSlot = tempST;
            SelectedDeckSlot.OnSelected();
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!MixDragHandler.Instance.isMixMode || isUpper6)
            return;
        MixDragHandler.Instance.isTouching = false;
        // Combines only when a target was chosen and this card is below 6 stars.
        if (SelectedDeckSlot != null && StarLevel < 6)
        {
            MixManager.Instance.DoCombine(this.ConnectedMob, SelectedDeckSlot.ConnectedMob);
            // The grid is respawned first; then the card at MixManager's LastestCombineIndex is
            // flashed.
            MixDragHandler.Instance.SpawnGridBoxes();
            MixDragHandler.Instance.FindAndSpark(MixManager.Instance.LastestCombineIndex);
            if (!TutorialManager.Instance.CompleteTutorial)
            {
                TutorialManager.Instance.DoTutorial((int)TutorialSteps.STEP_3);
            }
        }

        // Runs for both combining and empty drops, and restores the drag image and handler state.
        DoRealease();
    }

    /// <summary>
    /// Builds a mask holding only the DragBox layer. It converts the screen point to world space
    /// through the UI camera, with z set to 100 as the distance from the camera, and casts a 2D ray
    /// from there. The result's collider is null when nothing is hit.
    /// </summary>
    private RaycastHit2D returnHitObject(Vector3 eventDataPos)
    {
        LayerMask dragLayer = 1 << LayerMask.NameToLayer("DragBox");
        Vector3 pos = eventDataPos;
        pos.z = 100F;
        Vector2 ray = MixDragHandler.Instance.UICamera.ScreenToWorldPoint(pos);
        return Physics2D.Raycast(ray, Vector3.forward * 100, Mathf.Infinity, dragLayer);
    }

    private void DoRealease()
    {
        MixDragHandler.Instance.CurrentDragBox = null;
        SelectedDeckSlot = null;
        DragBox.DoDisable();
        MixDragHandler.Instance.RealeaseCanCombine();
        myDragImage.gameObject.SetActive(true);
        MixDragHandler.Instance.SetDeactiveAllGrids();
    }

    /// <summary>
    /// Compares the race indices of the connected monsters rather than the cached RaceIndex fields.
    /// </summary>
    private bool CheckRaceCount(MixDragBox boxA, MixDragBox boxB)
    {
        int tempA = boxA.ConnectedMob.GetMyRaceIndex();
        int tempB = boxB.ConnectedMob.GetMyRaceIndex();
        return tempA.Equals(tempB);
    }

    private bool CheckStarCount(MixDragBox boxA, MixDragBox boxB)
    {
        int tempA = boxA.ConnectedMob.myStarLevel;
        int tempB = boxB.ConnectedMob.myStarLevel;
        return tempA.Equals(tempB);
    }
}
