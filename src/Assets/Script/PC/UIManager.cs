/*
 * Drives the in-game HUD: currency and stage labels, purchase-button states, the bottom panel
 * slide, the Escape quit panel and the animated user-skill banner. Other scripts reach it through
 * the static Instance set in Awake and call the OnGet/Denied/Check methods after changing values
 * in DataManager. Those methods read DataManager fresh each time rather than keeping their own
 * copy. DOTween carries every animation, and each animated target is DOKill'ed before a new tween
 * starts so overlapping calls restart cleanly instead of stacking. Skill effects are applied to
 * MixManager's spawned monsters or FightManager's boss mobs at set points in the banner timeline.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; the last UIManager to wake becomes the one every caller reaches.
    /// </summary>
    public static UIManager Instance;

    public ButtonEnable[] GoldButtons;
    public ButtonEnable[] DiaButtons;

    public Text CoinText;
    public Text DiaText;
    public Text PotionText;
    public Text IngameStageText;
    public Text SupplyText;
    public Text BossStageText;

    [Header("IN__GAME___TOGGLES")]

    public NoticeBox NoticeBox;
    public Image DownBoxImage;
    /// <summary>
    /// Sizes captured in Awake before any tween runs; each pulse snaps back to these first, so an
    /// interrupted pulse cannot leave a label permanently enlarged.
    /// </summary>
    int DefaultCoinFontSize;
    int DefaultDiaFontSize;
    int DefaultPotionFontSize;
    int DefaultSupplyFontSize;
    [Header("DoSize Up")]
    public RectTransform DownBoxRect;
    public RectTransform TotemBoxImage;
    public Transform mainCamera;
    float MainCamDisableY;
    public float PanelEnableDurationTime = 0.38f;
    public float PanelDisableDurationTime = 0.25f;
    /// <summary>
    /// The Disable/Enable pairs are the two ends of the panel slide: the down box height goes 1324
    /// to 1821 and the totem box Y goes 297 to 770 when the panel rises.
    /// </summary>
    float DownBoxDisableDeltaY = 1324;
    float TotemBoxDisablePosY = 297;
    float MainCamEanbleY = -4f;
    float DownBoxEnableDeltaY = 1821;
    float TotemBoxEnablePosY = 770;
    public bool PanelIsUp;
    public Color DiaEnableColor;
    public Color DiaDisableColor;
    public Color GoldEnableColor;
    public Color GoldDisableColor;
    public Color TextDisableColor;

    [Header("When Do User Skills")]
    public Transform UserSkillBoxHead;
    public Image BackGroundImage;
    public UserSkills[] userSkillsBox;
    /// <summary>
    /// Banner timing: the top and bottom images slide in from -900/900 over 0.6 s, and the totem
    /// falls from Y 700 to 100 and later lifts to 1000.
    /// </summary>
    float AnimationTime = 0.6f;
    float RightMax = 900f;
    float LeftMax = -900f;
    float TotemStart = 700f;
    float TotemEnd = 100f;
    float TotemUpEnd = 1000f;

    public bool quitPanelIsOn;
    public bool AntiKeyDown;
    public RectTransform QuitPanel;
    /// <summary>
    /// Time scale saved when the quit panel opens, so closing the panel restores whatever speed was
    /// running.
    /// </summary>
    float tempTime;


    /// <summary>
    /// Runs before any Start, so the font defaults and Instance exist before Init or other scripts
    /// touch the labels.
    /// </summary>
    void Awake()
    {
        Instance = this;
        DefaultCoinFontSize = CoinText.fontSize;
        DefaultDiaFontSize = DiaText.fontSize;
        DefaultPotionFontSize = PotionText.fontSize;
        DefaultSupplyFontSize = SupplyText.fontSize;
        BossStageText.gameObject.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    void Init()
    {
        // Index 0 refreshes the text without the colour flash.
        OnGetCoin(0, 0);
        OnGetDia(0, 0);
        OnGetPotion(0, 0);
        SetStageText();
        CheckAllGoldPurchaseButtons();
        CheckAllDiamondPurchaseButtons();
        SetUserSkillBox(false);
    }

    public void DoQuit()
    {
        Application.Quit();
    }
    void Update()
    {
        // While AntiKeyDown is set, Escape does nothing, so another screen can hold the quit
        // toggle off.
        if (AntiKeyDown) return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SetQuitPanel(!quitPanelIsOn);
        }
    }
    /// <summary>
    /// Opening freezes the game with timeScale 0; HUD tweens marked SetUpdate(true) keep running
    /// during the pause, while the Denied pulses do not.
    /// </summary>
    public void SetQuitPanel(bool tru)
    {
        QuitPanel.gameObject.SetActive(tru);
        if (tru)
        {
            quitPanelIsOn = true;
            tempTime = Time.timeScale;
            Time.timeScale = 0;
        }
        else
        {
            quitPanelIsOn = false;
            Time.timeScale = tempTime;
        }
    }
    public void SetUserSkillBox(bool tru)
    {
        UserSkillBoxHead.gameObject.SetActive(tru);
    }
    public Vector2 SkillSpawnPos;
    /// <summary>
    /// The index both picks the skill box and, cast from UserSkillType, picks the effect. Timeline
    /// with AnimationTime 0.6: the banners meet at 0.6 s and leave by 1.2 s, the totem starts
    /// dropping at 0.66 s and lands near 1.26 s, and the effect fires on landing. The totem then
    /// rises for 0.4 s after a 0.05 s wait, and the box is hidden.
    /// </summary>
    public void DoUserSkill(int index)
    {
        SetUserSkillBox(true);
        // Killing old tweens and zeroing alpha at once lets a second skill restart the whole
        // sequence from a known state.
        BackGroundImage.DOKill();
        BackGroundImage.DOFade(0, 0);
        // Only the chosen box stays visible; any box left over from an earlier call is hidden.
        for (int i = 0; i < userSkillsBox.Length; i++)
        {
            userSkillsBox[i].myRect.gameObject.SetActive(false);
        }
        UserSkills skillBox = userSkillsBox[index];
        RectTransform TR = skillBox.TopImage.rectTransform;
        RectTransform BR = skillBox.BottomImage.rectTransform;
        RectTransform Totem = skillBox.TotemImage;
        TR.DOKill();
        BR.DOKill();
        Totem.DOKill();
        skillBox.myRect.gameObject.SetActive(true);
        // Top starts at the left edge and bottom at the right, so they cross paths as they go
        // through centre and out the far side.
        TR.anchoredPosition = new Vector2(LeftMax, TR.anchoredPosition.y);
        BR.anchoredPosition = new Vector2(RightMax, BR.anchoredPosition.y);
        Totem.anchoredPosition = new Vector2(Totem.anchoredPosition.x, TotemStart);
        BackGroundImage.DOFade(0.7f, AnimationTime).OnComplete(delegate
        {
            BackGroundImage.DOFade(0, AnimationTime);

        });

        // Heal is applied at once, at the start of the banner; its case at landing is empty, so it
        // is not applied twice.
        if (index.Equals((int)UserSkillType.HEAL))
        {
            ParticleManager.Instance.Particle_OnUsedTotem(SkillSpawnPos, 1);
            UserSkill_2_DoHealAll();
        }

        Totem.DOAnchorPosY(TotemEnd, AnimationTime).SetDelay(AnimationTime * 1.1f).SetEase(Ease.OutBounce).OnStart(delegate
        {
            SoundManager.Instacne.UserSkill_WadDrop();
        }).OnComplete(delegate
        {
            SoundManager.Instacne.UserSkill_WadUp();
            switch (index)
            {
                case (int)UserSkillType.ATKALL:
                    // The particles spawn at the boss head position, read when the totem lands.
                    Vector2 pos = FightManager.Instance.BossHeadObj.myTransform.position;
                    ParticleManager.Instance.Particle_OnUsedTotem(pos, 0);
                    ParticleManager.Instance.SpawnSkillP_8_Poof(pos);
                    UserSkill_1_DoAttackAll();
                    break;
                case (int)UserSkillType.HEAL:
                    break;
                case (int)UserSkillType.BUFF_ATK:
                    UserSkill_3_GetBuffAtk();
                    break;
                case (int)UserSkillType.BUFF_SPD:
                    UserSkill_4_GetBuffSpd();
                    break;
                default:
                    break;
            }
            Totem.DOAnchorPosY(TotemUpEnd, 0.4f).SetDelay(0.05f).SetEase(Ease.InBack).OnComplete(delegate
            {
                skillBox.myRect.gameObject.SetActive(false);
            });
        });
       
        SoundManager.Instacne.UserSkill_TextMove();
        TR.DOAnchorPosX(0, AnimationTime).SetEase(Ease.OutQuad).OnComplete(delegate
        {
            TR.DOAnchorPosX(RightMax, AnimationTime).SetEase(Ease.InQuad);
        });
        BR.DOAnchorPosX(0, AnimationTime).SetEase(Ease.OutQuad).OnComplete(delegate
        {
            BR.DOAnchorPosX(LeftMax, AnimationTime).SetEase(Ease.InQuad);
        });
    }
    /// <summary>
    /// Sums CurrentDamage over all spawned monsters and takes 80%: monsters dealing 10, 20 and 30
    /// give 60 × 0.8 = 48. An empty list gives 0.
    /// </summary>
    float UserSkill_1_SkillDamage()
    {
        float totalDamage = 0;
        for (int index = 0; index < MixManager.Instance.CurrentSpawnedMonster.Count; index++)
        {
            totalDamage += MixManager.Instance.CurrentSpawnedMonster[index].CurrentDamage;
        }
        return totalDamage * 0.8f;
    }
    /// <summary>
    /// Does nothing outside a fight. A random spawned monster is passed as the damage source.
    /// </summary>
    void UserSkill_1_DoAttackAll()
    {
        if (!FightManager.Instance.StartFight) return;
        LivingEntity randomMonster = FightManager.Instance.GetRandomMonster().GetComponent<LivingEntity>();
        // Walking from the last index down means that if an entry leaves the list during its own
        // TakeDamage, the indices still to visit do not shift. The damage is recomputed for each
        // boss mob.
        for (int i = FightManager.Instance.bossMobList.Count - 1; i >= 0; i--)
        {
            FightManager.Instance.bossMobList[i].TakeDamage(randomMonster, UserSkill_1_SkillDamage(), (int)DamageType.skill);
        }
    }
    /// <summary>
    /// Heals each monster by half its startHealth, rounded with Mathf.Round: 125 gives 62.5, which
    /// rounds to the even 62.
    /// </summary>
    void UserSkill_2_DoHealAll()
    {
        if (!FightManager.Instance.StartFight) return;
        for (int index = 0; index < MixManager.Instance.CurrentSpawnedMonster.Count; index++)
        {
            float hp = Mathf.Round(MixManager.Instance.CurrentSpawnedMonster[index].startHealth * 0.5f);
            MixManager.Instance.CurrentSpawnedMonster[index].GetHeal(hp);
        }
    }
    /// <summary>
    /// Fixed buff length handed to GetBuffAtk for each monster; the speed buff uses its own getter
    /// with the same value.
    /// </summary>
    float UserSkill_3_GetBuffTime()
    {
        return 100;
    }
    void UserSkill_3_GetBuffAtk()
    {
        if (!FightManager.Instance.StartFight) return;
        for (int index = 0; index < MixManager.Instance.CurrentSpawnedMonster.Count; index++)
        {
            MixManager.Instance.CurrentSpawnedMonster[index].GetBuffAtk(UserSkill_3_GetBuffTime());
        }
    }
    float UserSkill_4_GetBuffTime()
    {
        return 100;
    }
    void UserSkill_4_GetBuffSpd()
    {
        if (!FightManager.Instance.StartFight) return;
        for (int index = 0; index < MixManager.Instance.CurrentSpawnedMonster.Count; index++)
        {
            MixManager.Instance.CurrentSpawnedMonster[index].GetBuffSpd(UserSkill_4_GetBuffTime());
        }

    }
    public void SetStageText()
    {
        // Stage is stored zero-based and shown one-based: CurrentStage 0 shows "1".
        IngameStageText.text = string.Format("{0}", DataManager.CurrentStage + 1);
    }
    public void SetBossText(bool isBossStage)
    {
        BossStageText.gameObject.SetActive(isBossStage);
    }
    float aniDurationTime = 0.2f;

    /// <summary>
    /// Index 0 updates silently, 1 flashes yellow, and any other non-zero value flashes red. The
    /// text always shows the current DataManager.GOLD, and pow is not read.
    /// </summary>
    public void OnGetCoin(int index, int pow)
    {
        if (!index.Equals(0))
        {
            DoAnimationText(CoinText, index.Equals(1));
        }
        CoinText.text = string.Format("{0}", DataManager.GOLD);
    }
    public void OnGetDia(int index, int pow)
    {
        if (!index.Equals(0))
        {
            DoAnimationText(DiaText, index.Equals(1));
        }

        DiaText.text = string.Format("{0}", DataManager.Diamonds);
    }
    public void OnGetPotion(int index, int pow)
    {
        if (!index.Equals(0))
        {
            DoAnimationText(PotionText, index.Equals(1));
        }

        PotionText.text = string.Format("{0}", DataManager.Potion);
    }
    /// <summary>
    /// The flash runs from yellow or red back to white over 0.4 s, and SetUpdate(true) lets it play
    /// while timeScale is 0.
    /// </summary>
    void DoAnimationText(Text txt, bool isPlus)
    {
        txt.DOKill();
        txt.color = isPlus == true ? Color.yellow : Color.red;
        txt.DOColor(Color.white, aniDurationTime * 2).SetUpdate(true);

    }
    float duration = 0.2f;
    float halfDuration = 0.1f;
    /// <summary>
    /// Green pulse on the supply label: colour goes to green and back over two 0.4 s yoyo loops,
    /// while the font grows by FontOffset over 0.2 s and shrinks over 0.2 s. All of it ignores
    /// timeScale.
    /// </summary>
    public void OnInvideComplete()
    {
        SupplyText.DOKill();
        SupplyText.color = Color.white;
        SupplyText.fontSize = DefaultSupplyFontSize;
        int endFontSize = DefaultSupplyFontSize + FontOffset;
        SupplyText.DOColor(Color.green, InvideDuration).SetLoops(2, LoopType.Yoyo).SetUpdate(true);
        DOTween.To(
        () => SupplyText.fontSize,
        x => SupplyText.fontSize = x,
        endFontSize,
        InvideHalfDuration).SetUpdate(true).OnComplete(delegate
        {
            DOTween.To(
            () => SupplyText.fontSize,
            x => SupplyText.fontSize = x,
            DefaultSupplyFontSize,
            InvideHalfDuration).SetUpdate(true);
        });
    }
    float InvideDuration = 0.4f;
    float InvideHalfDuration = 0.2f;
    int FontOffset = 10;
    /// <summary>
    /// Same pulse as OnInvideComplete but in the given colour, with a denial sound and 0.2 s
    /// halves; size 40 goes to 50 and back to 40. These tweens follow timeScale.
    /// </summary>
    public void SupplyDenied(Color col)
    {
        SupplyText.DOKill();
        SupplyText.color = Color.white;
        SupplyText.fontSize = DefaultSupplyFontSize;
        SoundManager.Instacne.OnDenied();

        int endFontSize = DefaultSupplyFontSize + FontOffset;
        // Two yoyo loops mean to the colour and back, so the label ends white again.
        SupplyText.DOColor(col, duration).SetLoops(2, LoopType.Yoyo);
        DOTween.To(
        () => SupplyText.fontSize,
        x => SupplyText.fontSize = x,
        endFontSize,
        halfDuration).OnComplete(delegate
        {
            DOTween.To(
            () => SupplyText.fontSize,
            x => SupplyText.fontSize = x,
            DefaultSupplyFontSize,
            halfDuration);
        });
    }
    /// <summary>
    /// Identical pulse to SupplyDenied, fixed to red, on the coin label; the diamond and potion
    /// versions below differ only in which label and default size they use.
    /// </summary>
    public void CoinDenied()
    {
        CoinText.DOKill();
        CoinText.color = Color.white;
        CoinText.fontSize = DefaultCoinFontSize;
        SoundManager.Instacne.OnDenied();

        int endFontSize = DefaultCoinFontSize + FontOffset;
        CoinText.DOColor(Color.red, duration).SetLoops(2, LoopType.Yoyo);
        DOTween.To(
        () => CoinText.fontSize,
        x => CoinText.fontSize = x,
        endFontSize,
        halfDuration).OnComplete(delegate
        {
            DOTween.To(
            () => CoinText.fontSize,
            x => CoinText.fontSize = x,
            DefaultCoinFontSize,
            halfDuration);
        });
    }
    public void DiaDenied()
    {
        DiaText.DOKill();
        DiaText.color = Color.white;
        DiaText.fontSize = DefaultDiaFontSize;
        SoundManager.Instacne.OnDenied();

        int endFontSize = DefaultDiaFontSize + FontOffset;
        DiaText.DOColor(Color.red, duration).SetLoops(2, LoopType.Yoyo);
        DOTween.To(
        () => DiaText.fontSize,
        x => DiaText.fontSize = x,
        endFontSize,
        halfDuration).OnComplete(delegate
        {
            DOTween.To(
            () => DiaText.fontSize,
            x => DiaText.fontSize = x,
            DefaultDiaFontSize,
            halfDuration);
        });
    }
    public void PotionDenied()
    {
        PotionText.DOKill();
        PotionText.color = Color.white;
        PotionText.fontSize = DefaultPotionFontSize;
        SoundManager.Instacne.OnDenied();

        int endFontSize = DefaultPotionFontSize + FontOffset;
        PotionText.DOColor(Color.red, duration).SetLoops(2, LoopType.Yoyo);
        DOTween.To(
        () => PotionText.fontSize,
        x => PotionText.fontSize = x,
        endFontSize,
        halfDuration).OnComplete(delegate
        {
            DOTween.To(
            () => PotionText.fontSize,
            x => PotionText.fontSize = x,
            DefaultPotionFontSize,
            halfDuration);
        });
    }
    public void SetSupplyText()
    {
        // Shows current over max supply, for example "3 / 10".
        SupplyText.text = string.Format("{0} / {1}", DataManager.CurrentSupplyCount, DataManager.MaxSupplyCount);
    }
    /// <summary>
    /// The PanelIsUp guard ignores repeat calls. Old tweens are killed first so a half-finished
    /// slide down cannot fight the slide up. The box and totem then snap to their lowered values
    /// with zero-length tweens before rising over PanelEnableDurationTime.
    /// </summary>
    public void DoPanelUp()
    {
        if (PanelIsUp) { return; }
        CoinAnimationManager.Instance.SetInstanceGet();

        PanelIsUp = true;
        DoKillAll();
        DownBoxRect.DOSizeDelta(new Vector2(DownBoxRect.sizeDelta.x, DownBoxDisableDeltaY), 0);
        TotemBoxImage.DOAnchorPosY(TotemBoxDisablePosY, 0);
        mainCamera.DOMoveY(MainCamEanbleY, PanelEnableDurationTime);
        DownBoxRect.DOSizeDelta(new Vector2(DownBoxRect.sizeDelta.x, DownBoxEnableDeltaY), PanelEnableDurationTime);
        TotemBoxImage.DOAnchorPosY(TotemBoxEnablePosY, PanelEnableDurationTime);
    }
    /// <summary>
    /// Reverses DoPanelUp from wherever the animation currently is, over the shorter
    /// PanelDisableDurationTime, with no snap first.
    /// </summary>
    public void DoPanelDown()
    {
        if (!PanelIsUp) { return; }
        DoKillAll();
        PanelIsUp = false;
        mainCamera.DOMoveY(MainCamDisableY, PanelDisableDurationTime);
        DownBoxRect.DOSizeDelta(new Vector2(DownBoxRect.sizeDelta.x, DownBoxDisableDeltaY), PanelDisableDurationTime);
        TotemBoxImage.DOAnchorPosY(TotemBoxDisablePosY, PanelDisableDurationTime);
    }
    void DoKillAll()
    {
        DownBoxRect.DOKill();
        TotemBoxImage.DOKill();
        mainCamera.DOKill();
    }
    #region CheckPurchaseButton
    public void CheckAllGoldPurchaseButtons()
    {
        for (int i = 0; i < GoldButtons.Length; i++)
        {
            CheckGoldButton(i, GoldButtons[i]);
        }
    }
    /// <summary>
    /// A button is usable only when the gold covers its cost. Turning off the Button component
    /// stops clicks, and the colours show the locked state.
    /// </summary>
    public void CheckGoldButton(int index, ButtonEnable btnMenu)
    {
        bool locktru = DataManager.GOLD >= GetGoldCost(index);
        btnMenu.btn.enabled = locktru;
        btnMenu.ButtonImage.color = locktru ? GoldEnableColor : GoldDisableColor;
        btnMenu.CostText.color = locktru ? Color.white : TextDisableColor;
        btnMenu.IconImage.color = locktru ? Color.white : TextDisableColor;
    }
    /// <summary>
    /// 골드 버튼 0 : 골드로 1성 몬스터 소환
    /// </summary>
    public void PurchaseGoldGacha()
    {
        if (DataManager.CurrentSupplyCount >= DataManager.MaxSupplyCount)
        {
            SupplyDenied(Color.red);
            return;
        }
        if (DataManager.GOLD < GetGoldCost(0))
        {
            CoinDenied();
            return;
        }
        DataManager.SetCoin(false, GetGoldCost(0));
        MixManager.Instance.SpawnByRandomGacha(Random.Range(0, MixManager.Instance.E_ClassMobs.Length));
    }
    /// <summary>
    /// Button 0 costs the fixed gacha price, and button i reads CurrentRaceCosts[i - 1]; button 2
    /// reads entry 1.
    /// </summary>
    int GetGoldCost(int i)
    {
        int cost = 0;
        if (i.Equals(0)) cost = Enums.DefaultGachaCost;
        else cost = UpgradeManager.Instance.CurrentRaceCosts[i - 1];
        return cost;
    }
    public void CheckAllDiamondPurchaseButtons()
    {
        for (int i = 0; i < DiaButtons.Length; i++)
        {
            CheckDiaButton(i, DiaButtons[i]);
        }
    }
    /// <summary>
    /// Buttons 15 and 16 are one-time packages. Once their DataManager flag is set they stay locked
    /// whatever the diamonds, show a fixed label in place of the cost, hide the icon and move the
    /// cost text's X position.
    /// </summary>
    public void CheckDiaButton(int index, ButtonEnable btnMenu)
    {
        bool locktru = DataManager.Diamonds >= GetDiaCost(index);
        if (index.Equals(15))
        {
            if (DataManager.PACKAGE_2) { locktru = false; }
            btnMenu.CostText.text = DataManager.PACKAGE_2 ? "售罄" : GetDiaCost(index).ToString();
            btnMenu.IconImage.enabled = !DataManager.PACKAGE_2;
            btnMenu.IconImage.color = DataManager.PACKAGE_2 ? Color.white : locktru ? Color.white : TextDisableColor;
            btnMenu.CostText.rectTransform.DOAnchorPosX(DataManager.PACKAGE_2 ? 390 : 463, 0);
        }
        else if (index.Equals(16))
        {
            if (DataManager.PACKAGE_3) { locktru = false; }
            btnMenu.CostText.text = DataManager.PACKAGE_3 ? "售罄" : GetDiaCost(index).ToString();
            btnMenu.IconImage.enabled = !DataManager.PACKAGE_3;
            btnMenu.IconImage.color = DataManager.PACKAGE_3 ? Color.white : locktru ? Color.white : TextDisableColor;
            btnMenu.CostText.rectTransform.DOAnchorPosX(DataManager.PACKAGE_3 ? 390 : 463, 0);
        }
        else
        {
            btnMenu.IconImage.color = locktru ? Color.white : TextDisableColor;

        }
        btnMenu.btn.enabled = locktru;
        btnMenu.ButtonImage.color = locktru ? DiaEnableColor : DiaDisableColor;
        btnMenu.CostText.color = locktru ? Color.white : TextDisableColor;
    }
    /// <summary>
    /// Indices below 17 ask TotemManager for the current price, and any higher index costs a flat
    /// 300.
    /// </summary>
    int GetDiaCost(int i)
    {
        if (i < 17)
        {
            return TotemManager.Instance.GetCurrentDiaCost(i);
        }
        else
        {
            return 300;
        }
    }
    #endregion
}
