/*
 * Runs the rebirth flow: it shows the reward for the current stage, enables the two rebirth
 * buttons, opens a confirmation panel that pauses the game, then plays a flash animation and pays
 * out diamonds. SetSpecialRebirth must be called before DoEnableSurePanel, which caches RewardDia
 * and the previous Time.timeScale. DoRebirth then reads those cached values. Rebirth count and
 * best stage are kept in ObscuredPrefs, loaded in Awake and saved when the payout runs. Every
 * tween in DoRebirth uses unscaled time, because the panel has set Time.timeScale to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class RebirthManager : MonoBehaviour
{
    /// <summary>
    /// Singleton reference, assigned in Awake.
    /// </summary>
    public static RebirthManager Instance;

    public Text BestStageText;

    public Transform SurePanel;
    public Image SurePanelBG;
    public RectTransform SurePanelBox;
    /// <summary>
    /// RebirthInfoText shows one of these two messages, chosen in DoEnableSurePanel by
    /// isSpecialRebirth.
    /// </summary>
    string RebirthMessage = "你确定要\n<color=#8ED5FFFF>重生吗?</color>";
    string SpecialRebirthMessage = "你确定要\n<color=#8ED5FFFF>特殊重生吗?</color>";

    public Text RebirthInfoText;
    public Transform RewardOnRebirthBox;
    public Transform RewardOnSpecialRebirthBox;

    /// <summary>
    /// Set through SetSpecialRebirth before the panel opens. It picks the message, the visible
    /// reward box and, in DoRebirth, whether the payout is doubled and potions are spent.
    /// </summary>
    bool isSpecialRebirth;

    /// <summary>
    /// Cached reward. SetMainPanelCostText and DoEnableSurePanel recompute it, and DoRebirth pays
    /// out whatever value was cached last.
    /// </summary>
    public int RewardDia = 0;
       
    public Image FlashLight1;
    public Image FlashLight2;
    public Image SparkImage;

    /// <summary>
    /// True from the start of DoRebirth until the final fade-back finishes.
    /// </summary>
    public bool isRebirthing;


    public Text RebirthCostText;
    public Text SpecialRebirthCostText1;
    public Text SpecialRebirthCostText2;

    public Text[] MainPanelCostTexts;

    /// <summary>
    /// Index 0 is the normal rebirth button and index 1 is the special one. ButtonGraphics uses the
    /// same indices.
    /// </summary>
    public Button[] RebirthButtons;
    public Graphic[] ButtonGraphics;

    public Graphic[] RebirthColorOffGraphics;
    public Graphic[] RebirthEnableGraphics;

    public Color DisableColor;
    public Color ButtonDisableColor;
    public Color Button_RebirthColor;
    public Color Button_SpecialRebirthColor;

    public Text RedWarningText;

    /// <summary>
    /// Holds the time scale from before the panel paused the game, so it can be restored on cancel
    /// or after rebirth.
    /// </summary>
    float tempTime;
   

    string DB_RebirthCount = "RebirthCount";
    string DB_RebirthMaxStage = "RebirthMaxStage";
    int RebirthCount;
    int RebirthMaxStage;

    /// <summary>
    /// Length in seconds of the flash scale-up and the white-out. The full sequence is 1 s delay +
    /// 4 s white-out + 2 s fade-back, so 7 s.
    /// </summary>
    float DurationTime = 4;
    private void Awake()
    {
        Instance = this;
        SurePanel.gameObject.SetActive(false);
        SparkImage.enabled = false;
        FlashLight1.gameObject.SetActive(false); 
        // A missing key means zero, so a first run starts with no rebirths and a best stage of 0.
        RebirthCount = ObscuredPrefs.HasKey(DB_RebirthCount) ? ObscuredPrefs.GetInt(DB_RebirthCount) : 0;
        RebirthMaxStage = ObscuredPrefs.HasKey(DB_RebirthMaxStage) ? ObscuredPrefs.GetInt(DB_RebirthMaxStage) : 0;
    }
    void Start()
    {
        SetBestStageText();
    }

    public void SetBestStageText()
    {
        BestStageText.text = string.Format( "BEST STAGE : {0}", RebirthMaxStage);
    }

    public void SetSpecialRebirth(bool tru)
    {
        isSpecialRebirth = tru;
    }
    public void SetMainPanelCostText()
    {
        int currentStage = DataManager.CurrentStage;

        // Rebirth is offered only from stage 10 upward. Stage 10 shows "+ 100", and stages 9 and
        // below show dashes and disable both buttons.
        if (currentStage > 9)
        {
            RewardDia = GetRewardDia(currentStage);
         

            for (int i = 0; i < MainPanelCostTexts.Length; i ++)
            {
                MainPanelCostTexts[i].text = string.Format("+ {0}", RewardDia);
            }

            SetRebirthEnable(true);

        }
        else
        {
            for (int i = 0; i < MainPanelCostTexts.Length; i ++)
            {
                MainPanelCostTexts[i].text = "--------";
            }

            SetRebirthEnable(false);

        }
    }

    /// <summary>
    /// Adds one to the multiplier for each full 50 stages above 50. Stage 50 gives 50*10=500, stage
    /// 51 gives 51*11=561, and stage 120 goes 120→70→20 with mul 2, giving 120*12=1440. Both
    /// callers pass DataManager.CurrentStage, which is also the value multiplied.
    /// </summary>
    int GetRewardDia(int currentStage)
    {
        
        int remainingStage = currentStage;
        int mul = 0;
        while (remainingStage > 50)
        {
            remainingStage -= 50;
            mul++;
        }
        return DataManager.CurrentStage * (10 + mul);
    }
    

    /// <summary>
    /// Toggles the Button components themselves rather than their interactable flag. When enabling,
    /// the special button is still gated by the potion count through CheckGetPotion.
    /// </summary>
    void SetRebirthEnable( bool tru)
    {
        for (int i = 0; i < RebirthColorOffGraphics.Length; i++)
        {
            RebirthColorOffGraphics[i].color = tru ? Color.white : DisableColor;
        }

        ButtonGraphics[0].color = tru ? Button_RebirthColor : ButtonDisableColor;
        RebirthButtons[0].enabled = tru;

        if (tru)
        {
            CheckGetPotion();
        }
        else
        {
            ButtonGraphics[1].color = ButtonDisableColor;
            RebirthButtons[1].enabled = false;
        }

    }

    public void CheckGetPotion()
    {
        // The special button turns on only when the player holds at least
        // Enums.Rebirth_PotionCount potions.
        if(DataManager.Potion >= Enums.Rebirth_PotionCount)
        {
            ButtonGraphics[1].color = Button_SpecialRebirthColor;
            RebirthButtons[1].enabled = true;
        }
        else
        {
            ButtonGraphics[1].color = ButtonDisableColor;
            RebirthButtons[1].enabled = false;
        }
    }

    public void DoEnableSurePanel()
    {
        SparkImage.color = MixManager.Instance.WhiteClearColor;

        SurePanelBox.gameObject.SetActive(true);
        // The old scale has to be saved before it is set to 0. DoDiableSurePanel and the end of
        // DoRebirth restore this saved value.
        tempTime = Time.timeScale;
        Time.timeScale = 0;

        SurePanel.gameObject.SetActive(true);
        SurePanelBG.color = new Color(0,0,0,0.75f);

        int currentStage = DataManager.CurrentStage;

        // Stops any tween still running on the flash image before the panel is shown again.
        FlashLight1.DOKill();

        RewardDia = GetRewardDia( currentStage);
        RebirthInfoText.text = isSpecialRebirth ? SpecialRebirthMessage : RebirthMessage;

       
        RebirthCostText.text = string.Format("+ {0}", RewardDia);
        SpecialRebirthCostText1.text = string.Format("+ {0}", RewardDia);
        SpecialRebirthCostText2.text = string.Format("+ {0}", RewardDia);

        RewardOnSpecialRebirthBox.gameObject.SetActive(isSpecialRebirth);
        RewardOnRebirthBox.gameObject.SetActive(!isSpecialRebirth);

        UIManager.Instance.AntiKeyDown = true;
    }
    public void DoDiableSurePanel()
    {
        UIManager.Instance.AntiKeyDown = false;
        Time.timeScale = tempTime;
        SurePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Rewards come from the values DoEnableSurePanel cached, so that method must run first. Input
    /// is blocked and FightManager is told to wait for the whole animation.
    /// </summary>
    public void DoRebirth()
    {

        SparkImage.enabled = true;
        SparkImage.color = MixManager.Instance.WhiteClearColor;
        UIManager.Instance.AntiKeyDown = true;
        FlashLight1.gameObject.SetActive(true);
        FlashLight1.transform.localScale = Vector3.zero;
        FightManager.Instance.needWating = true;
        isRebirthing = true;
        // SetUpdate(true) makes these tweens run on unscaled time, so they still animate while
        // Time.timeScale is 0.
        FlashLight1.transform.DORotate(new Vector3(0,0,360),10f,RotateMode.FastBeyond360).SetLoops(-1,LoopType.Incremental).SetUpdate(true);
        FlashLight1.transform.DOScale(Vector3.one * 5,DurationTime).SetEase(Ease.InSine).SetUpdate(true);

        SoundManager.Instacne.OnRebirthStart();
        SoundManager.Instacne.OnRebirthFin();

        // After a 1 s delay the spark fades to white over DurationTime. The reward and the reset
        // happen only once the screen is fully white.
        SparkImage.DOColor(Color.white, DurationTime).SetDelay(1).SetEase(Ease.OutSine).SetUpdate(true).OnComplete(() =>
        {
            // Leaves both buttons disabled until SetMainPanelCostText runs again.
            SetRebirthEnable(false);
            MixManager.Instance.ToggleScrpit.OnToggleChange(0);
            SurePanelBox.gameObject.SetActive(false);
            FlashLight1.transform.DOKill();
            FlashLight1.gameObject.SetActive(false);
            SurePanelBG.color = Color.clear;
            if (isSpecialRebirth)
            {
                // A special rebirth pays double: at stage 120 that is 1440*2=2880 diamonds, and
                // Enums.Rebirth_PotionCount potions are spent.
                DataManager.SetDia(true,RewardDia * 2);
                DataManager.SetPotion(false,Enums.Rebirth_PotionCount); 
            }
            else
            {
                DataManager.SetDia(true, RewardDia);
            }
            RebirthCount++;
            // Keeps the highest MaxStage seen across all rebirths.
            if (RebirthMaxStage < DataManager.MaxStage)
            {
                RebirthMaxStage = DataManager.MaxStage;
            }
            ObscuredPrefs.SetInt(DB_RebirthMaxStage, RebirthMaxStage);
            ObscuredPrefs.SetInt(DB_RebirthCount, RebirthCount);
            GameManager.sendAnalyticsLog("환생", string.Format("환생 횟수 :: {0}", RebirthCount), string.Format("환생 웨이브 :: {0}", DataManager.MaxStage + 1));
            // Notifies subscribers such as SkillManager.OnRebirth. This runs after both counters
            // have been saved.
            GameManager.OnRebirth.Invoke(); 
            // The fade back from white takes half of DurationTime (2 s). Input, time scale and the
            // panel are restored only when it ends.
            SparkImage.DOColor(MixManager.Instance.WhiteClearColor, DurationTime/2).SetUpdate(true).OnComplete(() =>
            {
                SetBestStageText();
                UIManager.Instance.AntiKeyDown = false;
                isRebirthing = false;

                Time.timeScale = tempTime; ;
                SparkImage.enabled = false;
                SurePanel.gameObject.SetActive(false);
            });
          

        });

    }
}
