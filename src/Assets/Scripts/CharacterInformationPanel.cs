/*
 * Shows the details of one monster in a popup panel and lets the player sell a monster of that
 * type. DoActive opens the panel and calls Init, which fills the name and stats, the three skill
 * slots, the race colours, the stars and the sell tab. Init stores the monster in the static
 * CurrentConnectedMob. SellCharacter later reads that field to find which spawned monster to
 * remove. DoDeactive hides every character model before closing the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterInformationPanel : MonoBehaviour {

    public UIPanels myPanel;
    public SellTap sellTap;

    public Image CharacterBackGround;
    public Image CharacterRaceBG;
    public Color[] CBColors;
	public Color[] RaceBGColors;

	[Space(10)]
    public Sprite[] RaceBGSprites;

    public Sprite[] Skill_Active_Sprites;
    public Sprite[] Skill_Passive_Sprites;
    public Sprite[] Skill_SubPassive_Sprites;
    public Sprite DisableSprite;

    [Header("Actives Info")]
	public string[] Skill_Active_Info;
	public string[] Skill_Active_SkillDamage;
	public string[] Skill_Active_SkillCoolTime;

    [TextArea] public string[] Skill_Passive_Info;

    [Header("Sub Passive Info")]
    public string[] Skill_SubPassive_Info;

    /// <summary>
    /// Static, so it is shared by every instance of the panel. It holds the monster last passed to
    /// Init, and SellCharacter matches spawned monsters against its type index.
    /// </summary>
    public static Monster CurrentConnectedMob;

    public StarBox myStarBox;
    public Text NameText;
    public Text AtkText;
    public Text HPText;
	public Text SpdText;

    [Header("Skill_Active")]
    public Text Skill_1_InfoText;
	public Text Skill_1_SkillDamageText;
	public Text Skill_1_CoolText;
	public Image[] Skill_1_IconImages;

    [Header("Skill_Passive")]
    public Text Skill_2_InfoText;
    [Header("Skill_SubPassive")]
    public Text Skill_3_InfoText;

    [Space(20)]
    public Image Skill_1_Image;
    public Image Skill_2_Image;
    public Image Skill_3_Image;

    public Transform[] ChracterList;

    // Action//////////////////////////////////////////////////////////////////

    void Start () {
        // The panel starts hidden. It is shown only through DoActive, which also fills it through
        // Init.
        myPanel.DoDeactive();
	}
    public void DoActive(Monster mob)
    {
        myPanel.DoActive(true,false);
        Init(mob);
    }
    public void DoDeactive()
    {
        SetAllCharacterOff();
        myPanel.DoDeactive();
    }

    // Init - Init - Init - Init - Init - Init - Init - Init - Init - Init /////
    public void Init(Monster mob)
    {
        CurrentConnectedMob = mob;
        
        NameText.text = mob.myName;
        AtkText.text = string.Format("{0}", mob.startDamage);
        HPText.text = string.Format("{0}", mob.startHealth);
        // Attack speed is scaled by the shared display multiplier and then given a percent sign.
        SpdText.text = string.Format("{0}%", (mob.AttackSpeed * Enums.DisplayPercentageMultiplePow).ToString());
        
        // A skill slot counts as filled when its enum is not NONE. An empty slot shows the disable
        // sprite and hides its texts.
        bool HasAc = !mob.mySkillType.Equals(MobSkillType.NONE);
        bool HasPa = !mob.myPassiveType.Equals(PassiveType.NONE);
        bool HasSubPa = !mob.mySubPassiveType.Equals(SubPassiveType.NONE);
        
        // The enum's numeric value minus one indexes the skill arrays, so a skill type with value
        // 3 reads element 2. Empty slots pass 0, which is never used to read an array.
        SetSkill1(HasAc, HasAc ? (int)mob.mySkillType - 1 : 0);
        SetSkill2(HasPa, HasPa ? (int)mob.myPassiveType - 1 : 0);
        SetSkill3(HasSubPa, HasSubPa ? (int)mob.mySubPassiveType - 1 : 0);

        // The race index picks the same entry from CBColors, RaceBGSprites and RaceBGColors, so
        // all three must have an entry at that index.
        int raceNum = mob.GetMyRaceIndex();
        SetCharacterOn(mob.GetMyTypeIndex());
        CharacterBackGround.color = CBColors[raceNum];
        CharacterRaceBG.sprite = RaceBGSprites[raceNum];
        CharacterRaceBG.color = RaceBGColors[raceNum];
        // The image is resized to the new sprite's pixel size, because race sprites can differ in
        // size.
        CharacterRaceBG.SetNativeSize();

        myStarBox.SetStars(mob.myStarLevel);

        // The sell tab gets the result of CheckSellTap and the monster's resale price.
        sellTap.SetSelltap(CheckSellTap(mob.GetMyTypeIndex()),mob.ResellCost);
        SoundManager.Instacne.OnCharacterPopup();
    }
    
    private void SetCharacterOn(int index)
    {
        // Only the entry whose position equals the type index is shown. An index outside the list
        // hides them all.
        for( int i = 0; i < ChracterList.Length; i++)
            ChracterList[i].gameObject.SetActive(i.Equals(index));
    }
    private void SetAllCharacterOff()
    {
        for (int i = 0; i < ChracterList.Length; i++)
            ChracterList[i].gameObject.SetActive(false);
    }
    
	/// <summary>
	/// When tru is false the slot shows DisableSprite and hides its texts and icons, and index is
	/// not read.
	/// </summary>
	private void SetSkill1(bool tru, int index)
    {
        Skill_1_InfoText.enabled = tru;
		Skill_1_SkillDamageText.enabled = tru;
		Skill_1_CoolText.enabled = tru;

		Skill_1_Image.sprite = tru ? Skill_Active_Sprites[index] : DisableSprite;
        Skill_1_Image.SetNativeSize();
        
        for(int i = 0; i < Skill_1_IconImages.Length; i++)
            Skill_1_IconImages[i].enabled = tru;

		// The texts are written only for a filled slot. Hidden texts keep their old strings.
		if (tru)
		{
			Skill_1_InfoText.text = Skill_Active_Info[index];
			Skill_1_SkillDamageText.text = Skill_Active_SkillDamage[index];
			Skill_1_CoolText.text = Skill_Active_SkillCoolTime[index];
		}
	}
    private void SetSkill2(bool tru, int index)
    {
        Skill_2_InfoText.enabled = tru;
        Skill_2_Image.sprite = tru ? Skill_Passive_Sprites[index] : DisableSprite;
        Skill_2_Image.SetNativeSize();

        if (tru)
            Skill_2_InfoText.text = Skill_Passive_Info[index];
    }
    private void SetSkill3(bool tru, int index)
    {
        Skill_3_InfoText.enabled = tru;
        Skill_3_Image.sprite = tru ? Skill_SubPassive_Sprites[index] : DisableSprite;
        Skill_3_Image.SetNativeSize();

        if (tru)
            Skill_3_InfoText.text = Skill_SubPassive_Info[index];
    }

    // Sell -  Sell - Sell - Sell - Sell - Sell - Sell - Sell - Sell - Sell ////
    public void SellCharacter()
    {
        // if tutorial is incomplete, cannot sell
        if (!TutorialManager.Instance.CompleteTutorial) return;

        // cannot sell if having one character
        if (MixManager.Instance.CurrentSpawnedMonster.Count.Equals(1)) return;


        // The list is scanned from the end, and the method returns after the first match. Only one
        // monster of the shown type is sold for each call.
        for (int i = MixManager.Instance.CurrentSpawnedMonster.Count-1; i >= 0 ; i--)
        {
            if (MixManager.Instance.CurrentSpawnedMonster[i].GetMyTypeIndex().Equals(CurrentConnectedMob.GetMyTypeIndex()))
            {
				Transform targetTransform = MixManager.Instance.CurrentSpawnedMonster[i].myTransform;

				ParticleManager.Instance.SpawnSmokeParticle(targetTransform.position);

				// The coin credit uses the spawned monster's own ResellCost. The panel closes
				// before the grid, HP gauge, race counts and supply text are refreshed.
				DataManager.SetCoin(true, MixManager.Instance.CurrentSpawnedMonster[i].ResellCost);
                GameManager.SetDespawn(targetTransform);
                DoDeactive();

                MixDragHandler.Instance.SpawnGridBoxes();
                FightManager.Instance.CheckAndSetPlayerHPGage();
                MixManager.Instance.GetSetMonsterRaceCounts();
                DictionaryManager.Instance.SetSupplyText();
                return;
            }
        }
    }
    /// <summary>
    /// Selling is offered only while more than one monster is spawned and MobCounts has at least
    /// one monster of this type index.
    /// </summary>
    private bool CheckSellTap(int index)
    {
        if (MixManager.Instance.CurrentSpawnedMonster.Count.Equals(1)) return false;

        if (MixManager.Instance.MobCounts[index] > 0) return true;

        return false;
    }
}
