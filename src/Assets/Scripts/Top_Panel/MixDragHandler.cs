/*
 * Lays out one box per spawned monster in six per-race grid columns and expands or collapses the
 * top panel that holds them. SpawnGridBoxes sorts MixManager's monster list and hides every shown
 * box. It then reuses pooled boxes or instantiates new ones, parenting each into its race's grid
 * and stacking it by how many boxes that grid already holds. The TopBoxEnable flag, set by
 * DoTopBoxEnable and DoTopBoxDisable, picks the vertical spacing, the tween targets and whether
 * the grid can scroll, so it must be set before those layouts are recomputed. CurrentInfoBoxList
 * is the shared set of visible boxes that the selection, combine and spark helpers walk.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MixDragHandler : MonoBehaviour
{
    public static MixDragHandler Instance;
    /// <summary>
    /// Every box ever instantiated; boxes are never destroyed here, only moved under SetOffBoxHead
    /// when unused.
    /// </summary>
    [HideInInspector]   public List<MixDragBox> PoolingBoxList = new List<MixDragBox>();
    /// <summary>
    /// Boxes currently parented to a grid; AddOnFightGridBox and RemoveOnFightGridBox keep it free
    /// of duplicates.
    /// </summary>
    [HideInInspector]   public List<MixDragBox> CurrentInfoBoxList = new List<MixDragBox>();
    public int myIndex;
    public MixDragBox CurrentDragBox;
    public Camera UICamera;
    public TempDragBox DragBox;
    public RectTransform Grid;
    public MixDragBox BoxObj;
    public Transform SetOffBoxHead;

    public Color FadeOutColor;
	public Transform TempCardObject;
	public Transform[] Grids;

    public bool isMixMode;
    public bool isTouching;
    public Transform ArrowImage;

    public RectTransform TopBox;
    public RectTransform GridsHead;
    public RectTransform[] GridChilds;
    /// <summary>
    /// Collapsed and expanded anchored Y and height for TopBox; the GridsHead, grid child and
    /// scroll bar values below come in the same collapsed/expanded pairs.
    /// </summary>
    float DisableAnchorY = 196f;
    float DisableSizeDeltaY = 394f;
    float EnableAnchorY = 262f;
    float EnableSizeDeltaY = 1264f;

    float topBoxDefaultX = 1140f;
    float gridHeadDefaultX = 1082f;
    float gridChildsDefaultX = 164f;

    float GridHeadDisableAnchorY = -233f;
    float GridHeadDisableSizeDeltaY = 320f;
    float GridHeadEnableAnchorY = -662f;
    float GridHeadEnableSizeDeltaY = 1182f;

    float gridChildsDisableY = 306f;
    float gridChildsEnableY = 1170f;

    bool TopBoxEnable = false;

	public RectTransform bigGridRectTransform;
	public Image GridTargetImage;

    float ScorllBarEnableSizeDeltaY = 1220f;
    float ScorllBarDisableSizeDeltaY = 300f;

    float ScorllBarEnableY = -650f;
    float ScorllBarDisableY = -222f;

    public RectTransform ScrollBarRectTransform;
    public Scrollbar gridScroll;
    public Graphic HandleImage;
    /// <summary>
    /// Vertical gap between stacked boxes when collapsed (35) and when expanded (194).
    /// </summary>
    float SpacingY = 35;
    float SpacingYMixPanelEanble = 194f;

    private void Awake()
    {
        Instance = this;
        // Looks the camera up by the GameObject name "UICamera", so a scene object with that name
        // must exist when this runs.
        UICamera = GameObject.Find("UICamera").GetComponent<Camera>();
        isTouching = false;
        isMixMode = false;
        // Starts collapsed with scrolling off; CheckAndSetBigGridY turns scrolling back on only
        // while expanded.
        GridTargetImage.raycastTarget = false;
        gridScroll.enabled = false;
        DragBox.DoDisable();
    }

    private void Start()
    {
        CheckAndSetBigGridY();
    }

    public void CheckAndSetBigGridY()
    {
        //몬스터 종류 숫자
        int[] raceCounts = new int[6];
        for (int i = 0; i < MixManager.Instance.CurrentSpawnedMonster.Count; i++)
        {
            // raceCounts has six slots, so every race index must be 0–5.
            raceCounts[MixManager.Instance.CurrentSpawnedMonster[i].GetMyRaceIndex()]++;
        }

        //0 레드 1 옐 2 그 3 준 4 퍼 5 블
        //가장 많은 숫자
        int maxRaceCount = 0;
        int scrollThreshold = 6;
        for (int i = 0; i < raceCounts.Length; i++)
        {
            if (raceCounts[i] > maxRaceCount)
            {
                maxRaceCount = raceCounts[i];
            }
        }

        //6마리 초과 스크롤
        bool scrollEnable = maxRaceCount > scrollThreshold;

        // Scrolling needs both an expanded panel and more than six monsters in one race; while
        // collapsed, scrolling is forced off even when the grid is tall.
        if (TopBoxEnable)
        {
            gridScroll.enabled = scrollEnable;
            GridTargetImage.raycastTarget = scrollEnable;
            HandleImage.enabled = scrollEnable;
        }
        else
        {
            GridTargetImage.raycastTarget = false;
            gridScroll.enabled = false;
            HandleImage.enabled = false;
        }
        // Content height is 100 + 190 per box of the largest race when scrolling, e.g. 8 boxes
        // give 1620, and 0 otherwise (six or fewer).
        bigGridRectTransform.sizeDelta = new Vector2(bigGridRectTransform.sizeDelta.x,
            scrollEnable ? 100 + 190 * maxRaceCount : 0);
    }

    public void DoTopBoxEnable()
    {
        // Opening before the tutorial is done advances it to STEP_2; closing in that state
        // completes it.
        if (!TutorialManager.Instance.CompleteTutorial)
        {
            TutorialManager.Instance.DoTutorial((int)TutorialSteps.STEP_2);
        }
        // Set first, because CheckAndSetBigGridY and SetGridsChildPosition both read it.
        TopBoxEnable = true;
        CheckAndSetBigGridY();
        TopBox.DOKill();
        GridsHead.DOKill();
        // Duration comes from UIManager's PanelEnableDurationTime; SetGridsChildPosition reads the
        // same value, so the boxes and the frame move together.
        float t = UIManager.Instance.PanelEnableDurationTime;

        Vector2 topDeltaV2 = new Vector2(topBoxDefaultX, EnableSizeDeltaY);
        Vector2 gridHeadV2 = new Vector2(gridHeadDefaultX, GridHeadEnableSizeDeltaY);

        Vector2 scollSizex = new Vector2(ScrollBarRectTransform.sizeDelta.x, ScorllBarEnableSizeDeltaY);

        DoAnchorAndSize(TopBox, EnableAnchorY, topDeltaV2, t);
        DoAnchorAndSize(GridsHead, GridHeadEnableAnchorY, gridHeadV2, t);
        DoAnchorAndSize(ScrollBarRectTransform, ScorllBarEnableY, scollSizex, t);
        SetGridChildsSizeDelta(true, t);

        SetGridsChildPosition(true);
    }
    public void DoTopBoxDisable()
    {
        if (!TutorialManager.Instance.CompleteTutorial)
        {
            TutorialManager.Instance.OnCompleteTutorial();
        }
        TopBoxEnable = false;
        CheckAndSetBigGridY();
        TopBox.DOKill();
        float t = UIManager.Instance.PanelDisableDurationTime;

        Vector2 topDeltaV2 = new Vector2(topBoxDefaultX, DisableSizeDeltaY);
        Vector2 gridHeadV2 = new Vector2(gridHeadDefaultX, GridHeadDisableSizeDeltaY);
        Vector2 scollSizex = new Vector2(ScrollBarRectTransform.sizeDelta.x, ScorllBarDisableSizeDeltaY);
        DoAnchorAndSize(TopBox, DisableAnchorY, topDeltaV2, t);
        DoAnchorAndSize(GridsHead, GridHeadDisableAnchorY, gridHeadV2, t);
        DoAnchorAndSize(ScrollBarRectTransform, ScorllBarDisableY, scollSizex, t);

        SetGridChildsSizeDelta(false, t);

        SetGridsChildPosition(false);
    }

    /// <summary>
    /// Only acts while the panel is open: it closes the panel and turns the arrow back to 0°.
    /// </summary>
    public void OnChangeToggle()
    {
        //켤때만 적용
        if (!isMixMode)
        {
            return;
        }
        isMixMode = false;
        DoTopBoxDisable();

        float time = 1f;
        ArrowImage.DOKill();
        ArrowImage.DORotateQuaternion(isMixMode ? Quaternion.Euler(0, 0, -180) : Quaternion.Euler(0, 0, 0), time).SetEase(Ease.OutBounce);
    }

    void DoAnchorAndSize(RectTransform tp, float AnchorY, Vector2 size, float t)
    {
        // Position and size tweens run in parallel with the same time and ease.
        tp.DOAnchorPosY(AnchorY, t).SetEase(Ease.OutSine);
        tp.DOSizeDelta(size, t).SetEase(Ease.OutSine);
    }

    public void SetDeactiveAllGrids()
    {
        // Releases every visible box, selected or not, and drops the current drag target.
        for (int i = 0; i < CurrentInfoBoxList.Count; i++)
        {
            CurrentInfoBoxList[i].OnRealeaseSelect();
        }
        CurrentDragBox = null;
    }

    public void SetDragPanel()
    {
        // Each call flips between open and closed; the arrow rotates to -180° when open and back
        // to 0° when closed.
        isMixMode = !isMixMode;
        if (isMixMode)
        {
            UIManager.Instance.DoPanelUp();
            DoTopBoxEnable();
        }
        else
        {
            UIManager.Instance.DoPanelDown();
            DoTopBoxDisable();
        }

        float time = 1f;
        ArrowImage.DOKill();
        ArrowImage.DORotateQuaternion(isMixMode ? Quaternion.Euler(0, 0, -180) : Quaternion.Euler(0, 0, 0), time).SetEase(Ease.OutBounce);
    }

    public void SpawnGridBoxes()
    {
        // Every visible box is first moved back to SetOffBoxHead, so each grid refills from local
        // index 0 below.
        OffAllGridBoxes();

        int targetObjectCount = MixManager.Instance.CurrentSpawnedMonster.Count;
        int currentObjectCount = PoolingBoxList.Count;
        int k = 0;

        // Sorting MixManager's list in place fixes the order boxes are placed in, so within a grid
        // higher star levels get lower local indexes.
        MixManager.Instance.CurrentSpawnedMonster.Sort(SortByStars);

        // E.g. with 3 pooled boxes and 5 monsters, the 3 are reused for monsters 0–2 and 2 new
        // boxes are made for 3–4; k tracks the next monster across both loops.
        if (currentObjectCount < targetObjectCount)
        {
            //부족한 오브젝트를 재활용
            int reusedCount = 0;
            for (int i = 0; i < currentObjectCount; i++)
            {
                SetOnGridBoxParent(PoolingBoxList[i],
                    MixManager.Instance.CurrentSpawnedMonster[k]);
                k++;
                reusedCount++;
            }
            //부족한 사칙 생성
            for (int i = reusedCount; i < targetObjectCount; i++)
            {
                InstantiateGridBox(
                    MixManager.Instance.CurrentSpawnedMonster[k]);
                k++;
            }
        }
        else if (currentObjectCount > targetObjectCount)
        {
            //초과되는 오브젝트 비활성화
            for (int i = PoolingBoxList.Count - 1; i >= targetObjectCount; i--)
            {
                // When the pool is larger than needed, boxes past the monster count go back under
                // SetOffBoxHead and the rest are refilled from the start.
                SetOffGridBoxParent(PoolingBoxList[i]);
            }
            for (int i = 0; i < targetObjectCount; i++)
            {
                SetOnGridBoxParent(PoolingBoxList[i],
                    MixManager.Instance.CurrentSpawnedMonster[k]);
                k++;
            }
        }
        else
        {
            for (int i = 0; i < currentObjectCount; i++)
            {
                SetOnGridBoxParent(PoolingBoxList[i],
                    MixManager.Instance.CurrentSpawnedMonster[k]);
                k++;
            }
        }
        // Grid height depends on the new monster counts.
        Instance.CheckAndSetBigGridY();
    }

    public void InstantiateGridBox(Monster mob)
    {
        // New boxes are appended to the pool so later calls can reuse them.
        GameObject go = Instantiate(BoxObj.gameObject, Vector2.zero, Quaternion.identity);
        MixDragBox box = go.GetComponent<MixDragBox>();
        PoolingBoxList.Add(box);
        SetOnGridBoxParent(box, mob);
    }

    public void RealeaseAllGrids()
    {
        // Unlike SetDeactiveAllGrids, this only touches selected boxes and leaves CurrentDragBox
        // as it is.
        for (int i = 0; i < CurrentInfoBoxList.Count; i++)
        {
            if (CurrentInfoBoxList[i].isSelected)
            {
                CurrentInfoBoxList[i].OnRealeaseSelect();
            }
        }
    }
    public void OffAllGridBoxes()
    {
        // Goes backwards because SetOffGridBoxParent removes the box from CurrentInfoBoxList; a
        // forward loop would skip entries.
        for (int i = CurrentInfoBoxList.Count - 1; i >= 0; i--)
        {
            SetOffGridBoxParent(CurrentInfoBoxList[i]);
        }
    }

    public void SetOnGridBoxParent(MixDragBox box, Monster mob)
    {
        // Grids is indexed by the race value, so it needs an entry for every race.
        Transform target = returnCorrectGridByType((int)mob.myRace);
        // Children already in the grid give this box's slot; the first box gets 0, and Init
        // receives true for it.
        int localIndex = target.childCount;
        box.isWorking = true;
        box.myTransform.SetParent(target);
        box.myTransform.localScale = Vector3.one;
        // The name uses the visible count before this box is added, e.g. "BOX___4" for the fifth.
        box.name = "BOX___" + CurrentInfoBoxList.Count.ToString();
        box.Init(mob, localIndex.Equals(0), localIndex);

        // Slot 3 in an expanded panel sits at y = 3 × -194 = -582; collapsed it is 3 × -35 = -105.
        // MyTargetVector stores the same value.
        Vector3 tabv3 = new Vector3(0, localIndex * (TopBoxEnable ? -SpacingYMixPanelEanble : -SpacingY), 0);
        box.myRect.anchoredPosition3D = tabv3;
        box.MyTargetVector = tabv3;
        // Each new box becomes the first sibling, so the box at slot 0 ends up last in the
        // hierarchy and is drawn over the ones below it.
        box.myTransform.SetAsFirstSibling();

        AddOnFightGridBox(box);
    }

    void SetGridsChildPosition(bool tru)
    {
        float t = tru ? UIManager.Instance.PanelEnableDurationTime : UIManager.Instance.PanelDisableDurationTime;
        for (int i = 0; i < CurrentInfoBoxList.Count; i++)
        {
            // Recomputes each box's Y from its slot, using the spacing for the current
            // TopBoxEnable state.
            float targetyPos = CurrentInfoBoxList[i].myLocalIndex * (TopBoxEnable ? -SpacingYMixPanelEanble : -SpacingY);
            CurrentInfoBoxList[i].myRect.DOKill();
            CurrentInfoBoxList[i].MyTargetVector = new Vector3(CurrentInfoBoxList[i].MyTargetVector.x, targetyPos, 0);
            // Expanding moves all boxes at once; collapsing delays each by 0.03 s per slot, so
            // slot 4 starts 0.12 s later.
            CurrentInfoBoxList[i].myRect.DOAnchorPosY(targetyPos, t).SetDelay(tru ? 0 : 0.03f * CurrentInfoBoxList[i].myLocalIndex).SetEase(tru ? Ease.InSine : Ease.OutSine);
            // When expanded, every box gets false; when collapsed, all but slot 0 get true.
            CurrentInfoBoxList[i].SetMyGradationImage(tru ? false : !CurrentInfoBoxList[i].myLocalIndex.Equals(0));
        }
    }

    Transform returnCorrectGridByType(int index)
    {
        return Grids[index];
    }

    public void SetOffGridBoxParent(MixDragBox box)
    {
        // The box stays in PoolingBoxList for reuse; only its parent, flag and collider change.
        box.isWorking = false;
        box.myTransform.SetParent(SetOffBoxHead);
        RemoveOnFightGridBox(box);
    }

    public void AddOnFightGridBox(MixDragBox obj)
    {
        // The collider is turned on and the selection cleared whenever a box is shown; the
        // Contains check keeps a box from being listed twice.
        obj.myCollider.enabled = true;
        obj.OnRealeaseSelect();
        if (!CurrentInfoBoxList.Contains(obj))
        {
            CurrentInfoBoxList.Add(obj);
        }
    }

    public void RemoveOnFightGridBox(MixDragBox obj)
    {
        // The collider is turned off so hidden boxes cannot be hit.
        obj.myCollider.enabled = false;
        obj.OnRealeaseSelect();
        if (CurrentInfoBoxList.Contains(obj))
        {
            CurrentInfoBoxList.Remove(obj);
        }
    }

    /// <summary>
    /// Comparison for List.Sort: higher star level first, then lower RaceIndex, then higher type
    /// index; equal on all three gives 0.
    /// </summary>
    int SortByStars(Monster a, Monster b)
    {
        if (a.myStarLevel > b.myStarLevel)
        {
            return -1;
        }
        if (a.myStarLevel < b.myStarLevel)
        {
            return 1;
        }

        if (a.RaceIndex < b.RaceIndex)
        {
            return -1;
        }
        if (a.RaceIndex > b.RaceIndex)
        {
            return 1;
        }
        if (a.GetMyTypeIndex() > b.GetMyTypeIndex())
        {
            return -1;
        }
        if (a.GetMyTypeIndex() < b.GetMyTypeIndex())
        {
            return 1;
        }
        return 0;
    }

    public void FindAndSpark(int index)
    {
        // Sparks only the first visible box of that type in list order.
        for (int i = 0; i < CurrentInfoBoxList.Count; i++)
        {
            if (CurrentInfoBoxList[i].myTypeIndex.Equals(index))
            {
                CurrentInfoBoxList[i].DoSparkImage();
                break;
            }
        }
    }

    public void SetCanCombine(int starLevel, int raceIndex)
    {
        for (int i = 0; i < CurrentInfoBoxList.Count; i++)
        {
            // Marks boxes whose star level and race both match, e.g. (2, 3) flags every 2-star box
            // of race 3 and clears the rest.
            CurrentInfoBoxList[i].CanCombine =
                 CurrentInfoBoxList[i].StarLevel.Equals(starLevel) &&
                CurrentInfoBoxList[i].RaceIndex.Equals(raceIndex);
        }
    }
    public void RealeaseCanCombine()
    {
        for (int i = 0; i < CurrentInfoBoxList.Count; i++)
        {
            CurrentInfoBoxList[i].CanCombine = false;
        }
    }

    public void SetGridChildsSizeDelta(bool tru, float t)
    {
        // Loops over Grids but indexes GridChilds, so GridChilds must be at least as long as
        // Grids.
        for (int i = 0; i < Grids.Length; i++)
        {
            Vector2 gridchildV2 = new Vector2(gridChildsDefaultX, tru ? gridChildsEnableY : gridChildsDisableY);
            GridChilds[i].DOSizeDelta(gridchildV2, t).SetEase(Ease.OutSine);
        }
    }
}
