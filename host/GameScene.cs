// The Game scene, made in code: every object, component, prefab and reference that Unity kept in the
// scene file and its prefabs. Art and sounds are blank; the monsters', enemies' and quests' numbers and the
// info texts come from GameData.json. Engine.LoadScene awakens the objects after Build, in creation order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Everything Build makes is linked by direct field assignment or reflection before any component
/// awakens. Objects are created in the order they must awaken, so moving a Make call also moves its
/// Awake and Start.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Build copies this value into the shop once, so it has to be assigned before Build runs;
    /// changing it later has no effect on the scene.
    /// </summary>
    public static string ReceiptUrl;

    // ---- GameData.json
    class Mob { public string Name; public MonsterRace Race; public int Star, Resell; public AttackType Attack; public MoveType Move; public MobSkillType Skill; public PassiveType Passive; public SubPassiveType SubPassive; public float Hp, Damage, AttackSpeed, SkillTime, SkillCool; }
    class Enemy { public string Name; public BossType BossType; public AttackType Attack; public BossSkillType Skill; public float AttackSpeed, SkillTime, SkillCool; }
    /// <summary>
    /// System.Text.Json matches these field names to the JSON keys case-sensitively, so a renamed
    /// field silently stays null. The order of Monsters matters: entry i becomes MobType i, and
    /// Build slices the array by index.
    /// </summary>
    class Data { public Mob[] Monsters; public Enemy[] NormalMobs, BossMobs; public QuestInformation[] Quests; public string[] Skill_Active_Info, Skill_Active_SkillDamage, Skill_Active_SkillCoolTime, Skill_Passive_Info, Skill_SubPassive_Info, RandomTexts; }

    /// <summary>
    /// Build runs in one pass: it reads the data, then creates the cameras and managers, then the
    /// prefabs, effects and every UI section. Each manager is filled by Fill only after its
    /// explicit references are set, because Fill leaves fields that already hold a value alone.
    /// </summary>
    public static void Build()
    {
        // IncludeFields is needed because the data classes use public fields, which the serializer
        // skips by default. JsonStringEnumConverter lets the enums appear as names. A missing file
        // throws, and the path is resolved against the program's directory, not the working
        // directory.
        Data d = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameData.json")),
            new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } });

        // ---- Cameras, then the managers other Awakes read
        Camera main = Make<Camera>("Main Camera", null);
        // Unity's Camera.main looks the camera up by this tag.
        main.tag = "MainCamera";
        main.transform.position = Enums.CamDefaultPos;
        Camera uiCamera = Make<Camera>("UICamera", null); // sees the canvas: world units are screen pixels
        // An orthographic size is half the view height, so 960 shows y 0 to 1920 when centred at y
        // 960.
        uiCamera.orthographicSize = 960;
        uiCamera.transform.position = new Vector3(540, 960, -10);
        Make<DataManager>("DataManager", null);
        Make<TutorialManager>("TutorialManager", null);
        // Start in this order too: the totems' and upgrades' race bonuses are set before MixManager loads the saved monsters
        TotemManager totems = Make<TotemManager>("TotemManager", null);
        UpgradeManager upgrades = Make<UpgradeManager>("UpgradeManager", null);
        // With a null parent, Fill puts the new children under the SoundManager itself; SkillClips
        // gets 16 clips, and any other array gets 6.
        Fill(Make<SoundManager>("SoundManager", null), null, "SkillClips 16");
        // Because Canvas has a RectTransform, Obj gives every descendant one too, which later
        // GetComponent<RectTransform>() calls rely on.
        Transform canvas = Obj("Canvas", null).AddComponent<RectTransform>();
        // PanelsOff starts inactive, so anything parented under it is hidden along with it.
        Transform hud = Obj("HUD", canvas).transform, on = Obj("PanelsOn", canvas).transform, off = Obj("PanelsOff", canvas, false).transform;
        UIPanels Panel(string name) { UIPanels p = Make<UIPanels>(name, on); (p.OnParent, p.OffParent) = (on, off); return p; } // a panel off is hidden
        UIPanels mixPanel = Panel("MixPanel"), rebirthPanel = Panel("RebirthPanel"), shopPanel = Panel("ShopPanel"), settingPanel = Panel("SettingsPanel");

        // This is the indexed Select overload, so MobPrefab receives each monster's position in
        // the JSON as its second argument.
        Transform[] mobs = d.Monsters.Select(MobPrefab).ToArray();
        MixManager mix = Make<MixManager>("MixManager", null);
        // The slices need at least 60 monsters. E is 0-5 (6 monsters), D is 6-17 and C is 18-29
        // (12 each), B is 30-41 and A is 42-53, and S is 54-59. Mobs starts at index 6, so it
        // leaves out the E class; with exactly 60 monsters it holds 54.
        mix.E_ClassMobs = mobs[0..6]; mix.D_ClassMobs = mobs[6..18]; mix.C_ClassMobs = mobs[18..30];
        mix.B_ClassMobs = mobs[30..42]; mix.A_ClassMobs = mobs[42..54]; mix.S_ClassMobs = mobs[54..60]; mix.Mobs = mobs[6..];
        // This is white with zero alpha.
        mix.WhiteClearColor = new Color(1, 1, 1, 0);
        mix.TESTDROPDOWN = Make<Dropdown>("TestDropdown", hud);
        // Range(30, 30) yields 30 through 59, so the dropdown lists the B, A and S monsters from
        // the slices above.
        mix.TESTDROPDOWN.AddOptions(Enumerable.Range(30, 30).Select(i => d.Monsters[i].Name).ToList());
        mix.TESTDROPDOWN.onValueChanged.AddListener(_ => mix.TESTVALUECHANGE());
        Btn("TestPurchase", hud, mix.TESTPURCHASE);
        // Each portrait has the same index as its monster; a 3-star monster named X gets the
        // sprite "X ***".
        Sprite[] portraits = d.Monsters.Select(m => Sprite.CreateBlank(m.Name + " " + new string('*', m.Star))).ToArray(); // named blank art
        mix.MobSprites = portraits;
        // The fields set above are kept, and Fill creates the rest under the HUD.
        Fill(mix, hud);

        FightManager fight = Make<FightManager>("FightManager", null);
        fight.playerHeadObj = Make<PlayerHead>("PlayerHead", null);
        // Both heads share the height 3.16 and differ only in x.
        fight.playerHeadObj.transform.position = new Vector3(Enums.Character_HalfX, 3.16f, 0);
        fight.BossHeadObj = Make<EnemyHead>("EnemyHead", null);
        fight.BossHeadObj.transform.position = new Vector3(Enums.Enemy_HalfX, 3.16f, 0);
        fight.PoolingManager = Obj("PoolingManager", null).transform;
        // There is one enemy prefab per JSON entry, in file order.
        fight.NormalMobs = d.NormalMobs.Select(EnemyPrefab).ToArray();
        fight.BossMobs = d.BossMobs.Select(EnemyPrefab).ToArray();
        Fill(fight, hud);

        // ---- Effects: particles, damage texts, missiles, skills
        ParticleManager particles = Make<ParticleManager>("ParticleManager", null);
        // These are the lengths of ParticleManager's Transform[] fields, keyed by field name. Any
        // array field not listed here gets 1 prefab.
        var counts = new Dictionary<string, int> { ["MeleeHitParticles"] = 27, ["SkillArrivedParticles"] = 9, ["ChargeParticles"] = 8, ["HitParticles"] = 5, ["TotemSkills"] = 2 };
        foreach (FieldInfo f in typeof(ParticleManager).GetFields())
        {
            // A single Transform field gets a prefab named after the field. An array field named
            // HitParticles gets HitParticles0 to HitParticles4.
            if (f.FieldType == typeof(Transform)) f.SetValue(particles, ParticlePrefab(f.Name));
            if (f.FieldType == typeof(Transform[])) f.SetValue(particles, Many(counts.GetValueOrDefault(f.Name, 1), k => ParticlePrefab(f.Name + k)));
        }
        DamageTextManager texts = Make<DamageTextManager>("DamageTextManager", null);
        foreach (FieldInfo f in typeof(DamageTextManager).GetFields().Where(f => f.FieldType == typeof(Transform)))
            f.SetValue(texts, TextPrefab(f.Name, f.Name.EndsWith("NoLimit")));
        MissileManager missiles = Make<MissileManager>("MissileManager", null);
        foreach (FieldInfo f in typeof(MissileManager).GetFields())
        {
            if (f.FieldType == typeof(MissileObject)) f.SetValue(missiles, MissilePrefab(f.Name));
            // Every MissileObject[] field gets two prefabs, named after the field plus 0 and 1.
            if (f.FieldType == typeof(MissileObject[])) f.SetValue(missiles, Many(2, k => MissilePrefab(f.Name + k)));
        }
        SkillManager skills = Make<SkillManager>("SkillManager", null);
        // The order of this list becomes the order of SkillObjects, and each type gets its own
        // prefab from SkillPrefab.
        skills.SkillObjects = new[] { typeof(Skill_R_6), typeof(Skill_G_6), typeof(Skill_B_6), typeof(Skill_Y_7), typeof(Skill_G_7), typeof(Skill_R_8),
            typeof(Skill_P_8), typeof(Skill_B_8), typeof(Skill_R_9), typeof(Skill_Y_9), typeof(Skill_G_9), typeof(Skill_BROWN_9), typeof(Skill_P_9),
            typeof(Skill_B_9), typeof(Skill_R_10), typeof(Skill_Y_10), typeof(Skill_G_10), typeof(Skill_BROWN_10), typeof(Skill_P_10), typeof(Skill_B_10) }.Select(SkillPrefab).ToArray();
        skills.bossSkillObjects = new[] { SkillPrefab(typeof(Boss_Skill_Atkall)), SkillPrefab(typeof(Boss_Skill_AttackOne)) };
        Transform userSkills = Obj("UserSkills", hud).transform;
        // There are four user skill slots. Each slot's index becomes its UserSkillType and is also
        // the argument of its button's TotemSkills call. Fill runs last, so myType and ButtonReal
        // are not replaced.
        skills.SkillChecker = Many(4, i =>
        {
            CheckSkillsDelay c = Make<Image>("UserSkill" + i, userSkills).gameObject.AddComponent<CheckSkillsDelay>();
            c.myType = (UserSkillType)i;
            c.ButtonReal = c.gameObject.AddComponent<Button>();
            // The lambda captures i, a parameter of this delegate call, so each button keeps its
            // own index.
            c.ButtonReal.onClick.AddListener(() => skills.TotemSkills(i));
            Fill(c, c.transform);
            return c;
        });
        Fill(skills, hud);

        // ---- HUD managers and the field's totems
        RewardActionManager rewards = Make<RewardActionManager>("RewardActionManager", canvas);
        rewards.MobObject = Btn("RewardMob", canvas, rewards.ShowMonsterVideo).GetComponent<RectTransform>();
        foreach (string kind in new[] { "Gold", "Dia", "Potion" })
        {
            Transform head = Obj("Reward" + kind + "Head", canvas).transform;
            // The field is looked up by the object's name, such as RewardGoldHead, so the object
            // name and the field name have to stay identical.
            typeof(RewardActionManager).GetField(head.name).SetValue(rewards, head);
            // Each kind gets ten drop items, each an Image with a Rigidbody2D and a
            // RewardDropItems on the same object.
            for (int k = 0; k < 10; k++) Make<Image>(kind, head).gameObject.AddComponent<Rigidbody2D>().gameObject.AddComponent<RewardDropItems>();
        }
        CoinAnimationManager coins = Make<CoinAnimationManager>("CoinAnimationManager", canvas);
        foreach (string kind in new[] { "Coin", "Dia" })
        {
            Transform head = Obj(kind + "Head", canvas).transform;
            // The same name-to-field rule applies here, through CoinHead and DiaHead, and each
            // head holds 20 images.
            typeof(CoinAnimationManager).GetField(head.name).SetValue(coins, head);
            for (int k = 0; k < 20; k++) Make<Image>(kind, head);
        }
        // GetComponent<RectTransform>() finds a component only because the HUD sits under the
        // canvas.
        coins.GoldEndPos = Obj("GoldIcon", hud).GetComponent<RectTransform>(); coins.DiaEndPos = Obj("DiaIcon", hud).GetComponent<RectTransform>();

        // The gold slots are 0 for summon and 1 to 6 for the race upgrades. The diamond slots are
        // 0 supply, 1 gold and 2 dia totem, 3 to 8 race damage, 9 to 14 race hp, 15 and 16 the
        // packages, and 17 to 22 the gacha races, which fills all 23.
        ButtonEnable[] gold = new ButtonEnable[7], dia = new ButtonEnable[23];
        Transform totemBox = Obj("TotemBox", canvas).transform;
        totems.goldTotem = Make<GoldTotem>("GoldTotem", totemBox);
        totems.diaTotem = Make<DiaTotem>("DiaTotem", totemBox);
        Fill(totems.goldTotem, totems.goldTotem.transform, "RewardTexts 3, RewardTextsCoinImages 3");
        Fill(totems.diaTotem, totems.diaTotem.transform, "RewardTexts 3, RewardTextsCoinImages 3");
        // Column places a totem column in the rebirth panel and adds its three texts. It then
        // finds "Cost Text" by name, wraps the new button together with that text, and stores the
        // pair in dia[index].
        TotemColumn Column(string name, myTotemColumnType type, string button, UnityAction onClick, int index)
        {
            TotemColumn c = Make<TotemColumn>(name, rebirthPanel.transform);
            c.myType = type;
            foreach (string t in new[] { "Level Text", "Ability Text", "Cost Text" }) Make<Text>(t, c.transform);
            dia[index] = Enable(Btn(button, c.transform, onClick), c.transform.Find("Cost Text").GetComponent<Text>());
            c.ButtonImage = dia[index].btn.image;
            return c;
        }
        totems.SUPPLY_Column = Column("SupplyColumn", myTotemColumnType.SUPPLY, "SupplyTotem", totems.OnPurchaseSupplyArtifact, 0);
        totems.GOLD_Column = Column("GoldColumn", myTotemColumnType.GOLD, "GoldTotemButton", totems.OnPurchaseGoldArtifact, 1);
        totems.DIA_Column = Column("DiaColumn", myTotemColumnType.DIA, "DiaTotemButton", totems.OnPurchaseDiaArtifact, 2);
        // The type casts give 3, 5, 7, 9, 11, 13 for race damage and 4, 6, ..., 14 for race hp.
        // The dia slots are 3 + i and 9 + i.
        totems.RACE_DAMAGE_Column = Many(6, i => Column("RaceDamageColumn" + i, (myTotemColumnType)(3 + 2 * i), "RaceDamageTotem" + i, () => totems.OnPurchaseRaceDamage(i), 3 + i));
        totems.RACE_HP_Column = Many(6, i => Column("RaceHpColumn" + i, (myTotemColumnType)(4 + 2 * i), "RaceHpTotem" + i, () => totems.OnPurchaseRaceHp(i), 9 + i));
        Fill(totems, totemBox);

        UpgradeColumn[] upgradeColumns = Many(6, i =>
        {
            UpgradeColumn c = Make<UpgradeColumn>("RaceUpgradeColumn" + i, mixPanel.transform);
            c.myType = (UpgradeColumnType)i;
            // Fill runs before Enable because Enable reads c.CostText.
            Fill(c, c.transform);
            // Race i goes into gold[i + 1], since gold[0] is reserved for the summon button.
            gold[i + 1] = Enable(Btn("RaceUpgrade" + i, c.transform, () => upgrades.OnPurchaseRaceUpgrades(i)), c.CostText);
            return c;
        });
        (upgrades.RedColumn, upgrades.YellowColumn, upgrades.GreenColumn, upgrades.BrownColumn, upgrades.PurpleColumn, upgrades.BlueColumn) =
            (upgradeColumns[0], upgradeColumns[1], upgradeColumns[2], upgradeColumns[3], upgradeColumns[4], upgradeColumns[5]);

        // ---- Shop (tab 2), gacha, packages, store items
        InappManager shop = Make<InappManager>("InappManager", null);
        shop.myPanel = shopPanel;
        shop.RandomTexts = d.RandomTexts;
        Transform shopBox = shopPanel.transform;
        // The gacha object starts inactive and carries both a StarBox and the gacha manager; both
        // are filled under it.
        InappRandomGachaManager gacha = Make<StarBox>("RandomGacha", canvas, false).gameObject.AddComponent<InappRandomGachaManager>();
        Fill(gacha.GetComponent<StarBox>(), gacha.transform);
        Fill(gacha, gacha.transform);
        Btn("GachaClose", gacha.transform, gacha.SetDisable);
        shop.RandomGachaManager = gacha;
        // Copying i into r gives each closure its own value. A for loop shares a single i, so
        // every button would otherwise see 6.
        for (int i = 0; i < 6; i++) { int r = i; dia[17 + r] = Enable(Btn("GachaRace" + r, shopBox, () => shop.PurchaseRandomGacha(r)), InappManager.GachaCost.ToString()); }
        // The Package2 and Package3 buttons call PurchasePackage with 1 and 2, and their cost text
        // is empty.
        dia[15] = Enable(shop.Pack_2_Button = Btn("Package2", shopBox, () => shop.PurchasePackage(1)), "");
        dia[16] = Enable(shop.Pack_3_Button = Btn("Package3", shopBox, () => shop.PurchasePackage(2)), "");
        shop.NoAdsDoubleCoinButton = Btn("NoAdsDoubleCoin", shopBox, () => shop.PurchaseInapplItems(0));
        // BuyDia1 to BuyDia5 map to items 1 to 5; item 0 is the no-ads button above.
        for (int i = 1; i <= 5; i++) { int k = i; Btn("BuyDia" + k, shopBox, () => shop.PurchaseInapplItems(k)); }
        shop.RestoreButton = Btn("RestorePurchase", shopBox, shop.RestorePurchase).GetComponent<RectTransform>();
        shop.ADSButton = Btn("ShopVideo", shopBox, rewards.ShowInappShopVideo);
        Btn("ShopClose", shopBox, shop.SetDisable);
        Fill(shop, shopBox);
        // Both URLs take whatever ReceiptUrl holds at this moment.
        shop.receiptUrl = shop.receiptDevUrl = ReceiptUrl;

        // ---- Quests (always counting, so not inside a tab panel)
        QuestManager quests = Make<QuestManager>("QuestManager", canvas);
        quests.QuestInfos = d.Quests;
        // The quest column is built as a prefab rather than as a scene child; QuestManager only
        // receives the column component.
        GameObject questPrefab = GameObject.CreatePrefab("QuestColumn", typeof(RectTransform));
        QuestColumn column = questPrefab.AddComponent<QuestColumn>();
        column.myRect = questPrefab.GetComponent<RectTransform>();
        column.ButtonReal = Btn("QuestButton", questPrefab.transform, new UnityAction(column.StartGetReward));
        column.ButtonImage = column.ButtonReal.image;
        Fill(column, questPrefab.transform);
        quests.ColumnObject = column;
        Fill(quests, quests.transform);

        // ---- Rebirth (tab 1) and its confirm popup
        RebirthManager rebirth = Make<RebirthManager>("RebirthManager", null);
        rebirth.SurePanel = Obj("SurePanel", canvas).transform;
        rebirth.SurePanelBox = Obj("SurePanelBox", rebirth.SurePanel).GetComponent<RectTransform>();
        Btn("RebirthConfirm", rebirth.SurePanelBox, rebirth.DoRebirth);
        Btn("RebirthCancel", rebirth.SurePanelBox, rebirth.DoDiableSurePanel);
        // Both buttons set the special flag first and then open the confirm popup, so the popup
        // opens with the flag already set.
        rebirth.RebirthButtons = new[]
        {
            Btn("RebirthButton", rebirthPanel.transform, () => { rebirth.SetSpecialRebirth(false); rebirth.DoEnableSurePanel(); }),
            Btn("SpecialRebirthButton", rebirthPanel.transform, () => { rebirth.SetSpecialRebirth(true); rebirth.DoEnableSurePanel(); }),
        };
        rebirth.ButtonGraphics = rebirth.RebirthButtons.Select(b => (Graphic)b.image).ToArray();
        rebirth.BestStageText = Make<Text>("BestStageText", rebirthPanel.transform);
        // RebirthReward0 and RebirthReward1 sit inside the matching rebirth buttons, by the same
        // index.
        rebirth.MainPanelCostTexts = Many(2, i => Make<Text>("RebirthReward" + i, rebirth.RebirthButtons[i].transform));
        Fill(rebirth, rebirth.SurePanelBox);

        // ---- Settings (tab 3)
        SettingManager settings = Make<SettingManager>("SettingManager", null);
        Transform settingBox = settingPanel.transform;
        Btn("SFXButton", settingBox, settings.SetSFXMute);
        Btn("BGMButton", settingBox, settings.SetBGMMute);
        Btn("FacebookButton", settingBox, settings.JoinFB);
        Btn("YoutubeButton", settingBox, settings.JoinYoutube);
        Btn("MoreGamesButton", settingBox, settings.JoinMoreGames);
        Btn("RateUsButton", settingBox, settings.JoinRateUs);
        settings.SFXImages = new[] { Sprite.CreateBlank("SFX muted"), Sprite.CreateBlank("SFX on") }; // [muted, on], as SettingManager reads them
        settings.BGMImages = new[] { Sprite.CreateBlank("BGM muted"), Sprite.CreateBlank("BGM on") };
        Fill(settings, settingBox);

        // ---- Popups: new character, dictionary, character info, loading
        GetNewCharacterPanel newChr = Make<Image>("NewCharacterPanel", canvas).gameObject.AddComponent<GetNewCharacterPanel>();
        newChr.buttons = new[] { Btn("NewCharacterOK", newChr.transform, newChr.SetDisable) };
        newChr.CharacterHead = Obj("CharacterHead", newChr.transform).transform;
        // There are 60 inactive children named after monsters 0 to 59, one per monster in JSON
        // order.
        newChr.GetNewChrList = Many(60, i => Obj(d.Monsters[i].Name, newChr.CharacterHead, false).transform);
        Fill(newChr, newChr.transform, "WhiteAnimations 2");
        mix.NewCharacterPanel = newChr;

        DictionaryManager dictionary = Make<DictionaryManager>("DictionaryManager", canvas);
        Button dictionaryButton = Btn("DictionaryButton", hud, dictionary.SetEnable);
        dictionary.NewIcon = Make<Image>("NewIcon", dictionaryButton.transform, false);
        dictionary.DictionaryPanel = Obj("DictionaryPanel", dictionary.transform).transform;
        dictionary.CloseButton = Btn("DictionaryClose", dictionary.DictionaryPanel, dictionary.SetDisable);
        Button[] tabs = Many(6, i => Btn("DictionaryTab" + i, dictionary.DictionaryPanel, () => dictionary.OnToggleChange(i)));
        dictionary.Toggles = tabs.Select(b => b.GetComponent<RectTransform>()).ToArray();
        dictionary.ToggleImages = tabs.Select(b => b.image).ToArray();
        dictionary.iconsImages = tabs.Select(b => Make<Image>("Icon", b.transform)).ToArray();
        dictionary.icons = dictionary.iconsImages.Select(i => i.rectTransform).ToArray();
        dictionary.LastestNewImages = tabs.Select(b => Make<Image>("New", b.transform)).ToArray();
        // With a null action, Btn adds no click listener to these boxes.
        dictionary.BoxScripts = Many(10, i => Btn("DictionaryBox" + i, dictionary.DictionaryPanel, null).gameObject.AddComponent<DictionaryBox>());
        dictionary.IconBoxes = dictionary.BoxScripts.Select(b => b.GetComponent<RectTransform>()).ToArray();
        dictionary.MobIcons = dictionary.BoxScripts.Select(b => Make<Image>("MobIcon", b.transform)).ToArray();
        dictionary.RaceNewImages = dictionary.BoxScripts.Select(b => Make<Image>("New", b.transform)).ToArray();
        // Race r takes every sixth portrait: Race(2) is portraits 2, 8, 14, ..., 56. This requires
        // the monster list to cycle through the six races in this order.
        Sprite[] Race(int r) => Many(10, k => portraits[r + 6 * k]);
        (dictionary.Mobs_RED, dictionary.Mobs_YELLOW, dictionary.Mobs_GREEN, dictionary.Mobs_BROWN, dictionary.Mobs_PURPLE, dictionary.Mobs_BLUE) =
            (Race(0), Race(1), Race(2), Race(3), Race(4), Race(5));
        Fill(dictionary, dictionary.DictionaryPanel);

        CharacterInformationPanel info = Make<CharacterInformationPanel>("CharacterInformation", canvas);
        // Using Panel places the info panel under PanelsOn and records its on and off parents like
        // the tab panels.
        info.myPanel = Panel("InfoPanel");
        Transform infoBox = info.myPanel.transform;
        info.sellTap = Make<SellTap>("SellTap", infoBox);
        info.sellTap.SellButton = Btn("SellButton", info.sellTap.transform, info.SellCharacter);
        Fill(info.sellTap, info.sellTap.transform);
        // InfoText exists at this point only because Fill on the line above created it.
        info.sellTap.InfoText.text = "SELL";
        Btn("InfoClose", infoBox, info.DoDeactive);
        (info.Skill_Active_Info, info.Skill_Active_SkillDamage, info.Skill_Active_SkillCoolTime, info.Skill_Passive_Info, info.Skill_SubPassive_Info) =
            (d.Skill_Active_Info, d.Skill_Active_SkillDamage, d.Skill_Active_SkillCoolTime, d.Skill_Passive_Info, d.Skill_SubPassive_Info);
        info.ChracterList = Many(60, i => Obj(d.Monsters[i].Name, infoBox, false).transform);
        // The two skill-sprite arrays get 28 and 14 blank sprites, the icon images get 2, and any
        // other array gets 6.
        Fill(info, infoBox, "Skill_Active_Sprites 28, Skill_Passive_Sprites 14, Skill_1_IconImages 2");
        Make<CharacterSelectionManager>("CharacterSelectionManager", null).chrInfoPanel = info;
        Make<LoadingPanel>("LoadingPanelHead", canvas);
        // The loading image is found by name under the canvas and starts inactive.
        Make<Image>("LoadingPanel", canvas.Find("LoadingPanelHead"), false);

        // ---- Mix panel (tab 0): summon, upgrades, the grid of monster boxes and the drag
        gold[0] = Enable(Btn("SummonButton", mixPanel.transform, () => UIManager.Instance.PurchaseGoldGacha()), Enums.DefaultGachaCost.ToString());
        MixDragHandler handler = Make<MixDragHandler>("MixDragHandler", canvas);
        Btn("MixButton", mixPanel.transform, handler.SetDragPanel);
        handler.UICamera = uiCamera;
        handler.TopBox = Obj("TopBox", mixPanel.transform).GetComponent<RectTransform>();
        handler.GridsHead = Obj("GridsHead", handler.TopBox).GetComponent<RectTransform>();
        handler.GridChilds = Many(6, i => Obj("GridChild" + i, handler.GridsHead).GetComponent<RectTransform>());
        handler.Grids = Many(6, i => Obj("Grid" + i, handler.GridChilds[i]).transform);
        // The six grid children sit 180 units apart, at x 0, 180, ..., 900 inside a head placed at
        // (90, 1500).
        handler.GridsHead.anchoredPosition = new Vector2(90, 1500);
        for (int i = 0; i < 6; i++) handler.GridChilds[i].anchoredPosition = new Vector2(180 * i, 0);
        handler.SetOffBoxHead = Obj("SetOffBoxHead", canvas, false).transform;
        // BoxObj is a prefab; the grid's scene boxes are not created here.
        handler.BoxObj = BoxPrefab();
        handler.DragBox = Make<TempDragBox>("TempDragBox", canvas);
        handler.DragBox.myTransform = handler.DragBox.transform;
        Fill(handler.DragBox, handler.DragBox.transform);
        handler.gridScroll = Make<Scrollbar>("GridScroll", handler.TopBox);
        handler.ScrollBarRectTransform = handler.gridScroll.GetComponent<RectTransform>();
        Fill(handler, handler.TopBox);

        // ---- Tabs
        Toggles toggles = Make<Toggles>("Tabs", canvas);
        mix.ToggleScrpit = toggles;
        toggles.TogglePanels = new[] { mixPanel, rebirthPanel, shopPanel, settingPanel };
        toggles.toggles = Many(4, i =>
        {
            Toggle t = Make<Image>("Tab" + i, toggles.transform).gameObject.AddComponent<Toggle>();
            t.targetGraphic = t.GetComponent<Image>();
            // Tab 0 starts on, and no listener has been added yet when it is set.
            t.isOn = i == 0;
            t.onValueChanged.AddListener(isOn => // as in a ToggleGroup: one stays on, the others go off
            {
                // A tab that turns off while no tab is on is switched back on, so at least one tab
                // always stays on.
                if (!isOn && !toggles.toggles.Any(o => o.isOn)) t.isOn = true;
                if (!isOn) return;
                // Turning the other tabs off calls their listeners with false. They do not switch
                // back because this tab is on, and OnToggleChange runs once, for this tab.
                foreach (Toggle o in toggles.toggles) if (o != t) o.isOn = false;
                toggles.OnToggleChange(i);
            });
            return t;
        });
        toggles.icons = toggles.toggles.Select(t => (Graphic)Make<Image>("TabIcon", t.transform)).ToArray();
        Fill(toggles, toggles.transform, "toggleImages 2");

        // ---- UIManager: HUD texts, gold and diamond buttons, user skill show, notice, quit panel
        UIManager ui = Make<UIManager>("UIManager", canvas);
        // UIManager receives the arrays themselves, with every slot already filled above.
        ui.GoldButtons = gold;
        ui.DiaButtons = dia;
        foreach (string t in new[] { "CoinText", "DiaText", "PotionText", "SupplyText", "BossStageText" })
            typeof(UIManager).GetField(t).SetValue(ui, Make<Text>(t, hud));
        ui.IngameStageText = Make<Text>("StageText", hud);
        ui.BossStageText.text = "BOSS";
        ui.mainCamera = main.transform;
        ui.NoticeBox = Obj("NoticeBox", canvas).AddComponent<NoticeBox>();
        Fill(ui.NoticeBox, ui.NoticeBox.transform);
        ui.QuitPanel = Obj("QuitPanel", canvas, false).GetComponent<RectTransform>();
        Btn("QuitButton", ui.QuitPanel, ui.DoQuit);
        Btn("QuitCancel", ui.QuitPanel, () => ui.SetQuitPanel(false));
        ui.UserSkillBoxHead = Obj("UserSkillBoxHead", canvas).transform;
        // userSkillsBox gets 4 elements, and any other empty array gets 6.
        Fill(ui, ui.UserSkillBoxHead, "userSkillsBox 4");
    }

    // ---- Prefabs

    static Transform MobPrefab(Mob m, int i)
    {
        // The prefab takes the monster's name, and its JSON position becomes its MobType.
        Monster mob = GameObject.CreatePrefab(m.Name).AddComponent<Monster>();
        (mob.myType, mob.myRace, mob.myStarLevel, mob.myName, mob.ResellCost) = ((MobType)i, m.Race, m.Star, m.Name, m.Resell);
        (mob.myAttackType, mob.myMoveType, mob.mySkillType, mob.myPassiveType, mob.mySubPassiveType) = (m.Attack, m.Move, m.Skill, m.Passive, m.SubPassive);
        (mob.startHealth, mob.startDamage, mob.AttackSpeed, mob.SkillContinuesTime, mob.SkillCoolTimeMax) =
            (m.Hp, m.Damage, m.AttackSpeed, m.SkillTime, m.SkillCool);
        // A flying monster's body hangs under an extra FlyingMobDefault child; any other monster's
        // body sits directly under the monster.
        Fighter(mob, m.Move == MoveType.FLYING ? Obj("FlyingMobDefault", mob.transform).transform : mob.transform);
        return mob.transform;
    }

    static Transform EnemyPrefab(Enemy e)
    {
        // Every enemy gets MonsterRace.BOSS, whether it comes from NormalMobs or BossMobs.
        Boss boss = GameObject.CreatePrefab(e.Name).AddComponent<Boss>();
        (boss.myRace, boss.myBossType, boss.mySkillType, boss.myAttackType) = (MonsterRace.BOSS, e.BossType, e.Skill, e.Attack);
        (boss.AttackSpeed, boss.SkillContinuesTime, boss.SkillCoolTimeMax) = (e.AttackSpeed, e.SkillTime, e.SkillCool);
        Fighter(boss, boss.transform);
        boss.myThunderDot = Make<ThunderAnimation>("ThunderDot", boss.transform, false);
        // The thunder effect starts inactive with two sprite children, and the renderer array
        // follows their order.
        boss.myThunderDot.ThunderObjects = Many(2, k => Make<SpriteRenderer>("Thunder" + k, boss.myThunderDot.transform).transform);
        boss.myThunderDot.ThunderObjectsRender = boss.myThunderDot.ThunderObjects.Select(t => t.GetComponent<SpriteRenderer>()).ToArray();
        return boss.transform;
    }

    // What monsters and enemies share: animated head with body pieces, stun mark, shoot and hit points.
    static void Fighter(LivingEntity e, Transform headParent)
    {
        Transform head = Obj("LocalHead", headParent).transform;
        head.gameObject.AddComponent<Animator>();
        e.myPieces = new[] { "Body", "Shadow" }.Select(n => Make<SpriteRenderer>(n, head).gameObject.AddComponent<BodyPieces>()).ToArray();
        // Each piece's renderer is on its own object, and only the piece named "Shadow" is marked
        // as a shadow.
        foreach (BodyPieces p in e.myPieces) (p.myRender, p.isShadow) = (p.GetComponent<SpriteRenderer>(), p.name == "Shadow");
        e.SturnObject = Obj("Sturn_Object", e.transform).transform;
        e.ShootPos = Obj("ShootPos", e.transform).transform;
        // The shoot point is offset 0.5 sideways and 0.8 up; the hit point is at the same height,
        // centred.
        e.ShootPos.localPosition = new Vector3(0.5f, 0.8f, 0);
        e.HitStandard = Obj("HitStandard", e.transform).transform;
        e.HitStandard.localPosition = new Vector3(0, 0.8f, 0);
        e.DamageTextY = 1.5f;
    }

    static Transform ParticlePrefab(string name)
    {
        GameObject go = GameObject.CreatePrefab(name);
        // Every particle prefab gets the same DespawnTime of 1 and a single ParticleSystem child
        // named "Body".
        go.AddComponent<ParticleAutoDespawn>().DespawnTime = 1f;
        Make<ParticleSystem>("Body", go.transform);
        return go.transform;
    }

    static Transform TextPrefab(string name, bool noLimit)
    {
        GameObject go = GameObject.CreatePrefab(name);
        go.AddComponent<DamageText3D>().isNoLimitText = noLimit;
        Make<TextMeshPro>("Body", go.transform);
        return go.transform;
    }

    static MissileObject MissilePrefab(string name)
    {
        MissileObject m = GameObject.CreatePrefab(name).AddComponent<MissileObject>();
        (m.myTransform, m.isBossMissile) = (m.transform, name.StartsWith("Boss"));
        Make<SpriteRenderer>("Body", m.transform);
        return m;
    }

    // A skill object: a "Body" sprite, and sprites for the arrows, spears, meteors or thunders it animates.
    static Transform SkillPrefab(Type type)
    {
        GameObject go = GameObject.CreatePrefab(type.Name);
        Component skill = go.AddComponent(type);
        Transform body = Make<SpriteRenderer>("Body", go.transform).transform;
        // DeclaredOnly limits the loop to the skill's own public fields, not those it inherits.
        foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            if (f.Name == "Body") f.SetValue(skill, body);
            if (f.FieldType == typeof(Transform[]))
                f.SetValue(skill, Many(type == typeof(Skill_P_8) ? 3 : 4, k => Make<SpriteRenderer>(f.Name + k, go.transform).transform));
            if (f.FieldType == typeof(SpriteRenderer[]))
                f.SetValue(skill, ((Transform[])type.GetField("Arrows").GetValue(skill)).Select(t => t.GetComponent<SpriteRenderer>()).ToArray());
        }
        return go.transform;
    }

    // A box of the mix grid: its button opens the character info, its collider (layer DragBox) takes drops.
    static MixDragBox BoxPrefab()
    {
        GameObject go = GameObject.CreatePrefab("MixDragBox", typeof(RectTransform), typeof(Image));
        go.layer = Enums.LAYER_DROPBOX;
        // The rect and the collider are both 150 by 150, so the area that takes drops matches the
        // visible box.
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 150);
        MixDragBox box = go.AddComponent<MixDragBox>();
        (box.myTransform, box.myRect, box.myButton) = (go.transform, go.GetComponent<RectTransform>(), go.AddComponent<Button>());
        box.myCollider = go.AddComponent<BoxCollider2D>();
        box.myCollider.size = new Vector2(150, 150);
        box.myDragImage = Obj("DragImage", go.transform).transform;
        box.CharacterIconImage = Make<Image>("CharacterIconImage", box.myDragImage);
        Fill(box, go.transform, "fadeImages 2");
        return box;
    }

    // ---- Helpers

    // A new object under parent (a RectTransform under a RectTransform), active or not.
    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        // The RectTransform is added before parenting, so the object is laid out as UI under a UI
        // parent.
        if (parent is RectTransform) go.AddComponent<RectTransform>();
        // SetParent with false keeps the local position, rotation and scale rather than the world
        // ones.
        if (parent != null) go.transform.SetParent(parent, false);
        if (!active) go.SetActive(false);
        return go;
    }

    static T Make<T>(string name, Transform parent, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();

    /// <summary>
    /// make receives the indices 0 to n - 1, in order.
    /// </summary>
    static T[] Many<T>(int n, Func<int, T> make) => Enumerable.Range(0, n).Select(make).ToArray();

    static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        Button b = Make<Image>(name, parent).gameObject.AddComponent<Button>();
        b.targetGraphic = b.GetComponent<Image>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>
    /// The icon is a new child Image of the button.
    /// </summary>
    static ButtonEnable Enable(Button b, Text cost) => new ButtonEnable { btn = b, CostText = cost, ButtonImage = b.image, IconImage = Make<Image>("Icon", b.transform) };

    static ButtonEnable Enable(Button b, string cost)
    {
        // The string overload makes its own CostText child, holding the given text, before
        // wrapping the button.
        Text t = Make<Text>("CostText", b.transform);
        t.text = cost;
        return Enable(b, t);
    }

    // Fills every serialized field of o still empty: engine components and GameObjects get a new child under
    // parent (or o's own object) named after the field, StarBoxes too (filled in turn), sprites and clips a blank
    // one, Colors white, [Serializable] game classes an instance filled the same way; arrays get `lengths`
    // ("Field n, ...") elements, 6 when not named.
    static void Fill(object o, Transform parent, string lengths = "")
    {
        // With a null parent, o has to be a Component, because its own transform becomes the
        // parent.
        parent ??= ((Component)o).transform;
        // "RewardTexts 3, RewardTextsCoinImages 3" becomes a map from each of those two names to
        // 3. An empty string gives an empty map.
        Dictionary<string, int> n = lengths.Split(',', StringSplitOptions.RemoveEmptyEntries)
            .Select(s => s.Trim().Split(' ')).ToDictionary(p => p[0], p => int.Parse(p[1]));
        foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Fields marked HideInInspector and readonly fields are left alone.
            if (f.IsDefined(typeof(HideInInspector)) || f.IsInitOnly) continue;
            Type t = f.FieldType, e = t.IsArray ? t.GetElementType() : t;
            // && binds tighter than ||, so the assembly check applies only to components. StarBox
            // and GameObject count as engine types on their own.
            bool engine = typeof(Component).IsAssignableFrom(e) && e.Assembly == typeof(Component).Assembly || e == typeof(StarBox) || e == typeof(GameObject);
            bool game = e.IsClass && e.IsSerializable && e.Assembly == typeof(Monster).Assembly && !typeof(UnityEngine.Object).IsAssignableFrom(e);
            // Fields of any other type, such as numbers, strings or single Colors, are skipped.
            if (!engine && !game && e != typeof(Sprite) && e != typeof(AudioClip) && !(t.IsArray && e == typeof(Color))) continue;
            object now = f.GetValue(o);
            // A field counts as set when it is an array with elements, a Unity object whose bool
            // conversion is true, or any other non-null value.
            if (t.IsArray ? now is Array { Length: > 0 } : now is UnityEngine.Object u ? u : now != null) continue;
            if (!t.IsArray) { f.SetValue(o, New(e, f.Name, parent)); continue; }
            // Array elements are named after the field plus their index, such as fadeImages0 and
            // fadeImages1.
            Array a = Array.CreateInstance(e, n.GetValueOrDefault(f.Name, 6));
            for (int i = 0; i < a.Length; i++) a.SetValue(New(e, f.Name + i, parent), i);
            f.SetValue(o, a);
        }
    }

    static object New(Type e, string name, Transform parent)
    {
        if (e == typeof(Color)) return Color.white;
        // Colors, sprites and clips are plain values with no scene object behind them.
        if (e == typeof(Sprite)) return new Sprite();
        if (e == typeof(AudioClip)) return new AudioClip();
        GameObject go = Obj(name, parent);
        if (e == typeof(GameObject)) return go;
        // A game class gets a new object named after the field, and its own fields are filled
        // beneath that object.
        if (!typeof(Component).IsAssignableFrom(e)) { object made = Activator.CreateInstance(e); Fill(made, go.transform); return made; }
        // Transform is already on the new object, and a Graphic field gets an Image.
        Component c = e == typeof(Transform) ? go.transform : go.AddComponent(e == typeof(Graphic) ? typeof(Image) : e);
        // A StarBox is filled in turn, so its references exist as well.
        if (c is StarBox) Fill(c, go.transform);
        return c;
    }
}
