/*
 * Shared gameplay tuning: camera and spawn positions, boss multipliers and coin counts,
 * passive-skill values, costs, reward timings, and stage-based stats for normal mobs. Every member
 * shown is const or static, so none needs an instance. The static vectors and race-bonus arrays
 * are still writable fields.
 */
using UnityEngine;

public class Enums:MonoBehaviour {
    public const int DefaultSupplyCount = 12;

    public static Vector2 CenterPosition = new Vector2(6.25f,-24f);
    public static Vector3 CamDefaultPos = new Vector3(6.275f, 0f, -10f);
    public static Vector3 CamFightStartPos = new Vector3(3.1f, 0f, -10f);


    public const float MiddleBoss_Pow = 1.5f;
    public const float Boss_Pow = 1.5f;
    public const float BigBoss_Pow = 10f;

    public const int Boss_RewardGold = 12;

    public const int Boss_DefaultCoinCount = 4;
    public const int Boss_MiddleBossCoinCount = 8;
    public const int Boss_BossCoinCount = 11;
    public const int Boss_BigBossCoinCount = 15;

    public const int Skill_PotionUseCount = 1;

    public const float MonsterRandomMoveXOffset = 1f;
    public const float MonsterRandomMoveYOffset = 0.5f;
    public const int LAYER_DROPBOX = 11;
    public const int LAYER_UI = 5;

    public const string FlyingMobTpName = "FlyingMobDefault";
    public const string MyLocalHeadName = "LocalHead";

    public const string Animation_Attack = "attack";
    public const string Animation_Dead = "dead";
    public const string Animation_Idle = "idle";
    public const string Animation_Skill = "skill";

    /// <summary>
    /// Below stage 14 HP grows linearly. For example, stage 13 gives 10 + 130 = 140. From stage 14
    /// it is scaled by 1 + stage × GetPow. Stage 14 gives 150 × 1.42 = 213, and stage 20 gives 210
    /// × 1.6 = 336.
    /// </summary>
    public static float returnNormalMobHp(int currentStage)
    {
        int hp = 0;

        if (currentStage < 14)
        {
            hp = 10 + 10 * currentStage;
        }
        else
        {
            // RoundToInt makes the result a whole number, even though the method returns float.
            hp = Mathf.RoundToInt((10 + 10 * currentStage) * (1f + currentStage * GetPow(currentStage)));
        }

        return hp;
    }

    /// <summary>
    /// Uses the same two branches as the HP formula with base 2 + 2 × stage. For example, stage 20
    /// gives 42 × 1.6 = 67.2, which rounds to 67. Stage 60 gives 122 × 3.4 = 414.8, which rounds to
    /// 415.
    /// </summary>
    public static float returnNormalMobDamage(int currentStage)
    {
        int dmg = 0;

        if (currentStage < 14)
        {
            dmg = 2 + 2 * currentStage;
        }
        else
        {
            dmg = Mathf.RoundToInt((2 + 2 * currentStage) * (1f + currentStage * GetPow(currentStage)));
        }

        return dmg;
    }

    //static func.
    private static float GetPow(int currentStage)
    {
        float temp = 0f;
        int temp2 = currentStage;
        // The loop runs stage / 50 times, so the step cost grows with the stage number.
        while (temp2 > 50)
        {
            temp2 -= 50;
            temp += .01f;
        }
        return .03f + temp;
    }

    //헤드의 기본 y값
    public const float FlyingMob_DefaultY = 2.2f;

    //보스 첫시작.
    public const int DefaultFirstBossReward = 10;

    public const float DeafultAnimationSpeed = 1f;

    public const int Rebirth_MinStage = 10;
    public const int Rebirth_PotionCount = 5;
    public const int Default_StartGold = 10000;
    public const int Default_StartDia = 50;
    public const int Default_Potion = 3;

    public const int TimeShop_Level_1_Cost = 10;
    public const int TimeShop_Level_2_Cost = 20;
    public const int TimeShop_Level_3_Cost = 30;
    public const int TimeShop_RangeMax = 30;

    public const int DefaultGachaCost = 1000;
    /// <summary>
    /// One hour in seconds.
    /// </summary>
    public const float Gacha_SuffleTime = 60 * 60;

    public const int DefaultInstanceDiaCost = 5;

    public const float MOB_SPAWN_X_MIN = -2f;
    public const float MOB_SPAWN_X_MAX = 0f;
    public const float MOB_IDLE_MAX_Y_DEFAULT = 5.5f;
    public const float MOB_IDLE_MIN_Y_DEFAULT = 3f;
    public const float MOB_Y_OFFSET = 2.25f;
    public const float MOB_ROTATION_MAX = 17.5f;
    public const float MOB_X_ONSPAWN = -3f;

    public const float ATTACK_MEELE_RANGE = 2f;
    public const float CamMoveSpeed = 2f;
    public const float MissileSpeed = 12f;
    public const float DamageTextXOffset = 0.4f;
    public const float BodyRealeaseSpeed = 11f;

    public const int Passive_C_MaxCount = 3;//중첩3.
    public const float Passive_D_MultiplyOffset = 1.1f;
    public const float Passive_D_Max = 1f;
    public const int Passive_E_MaxCount = 5;
    public const int Passive_F_MaxCount = 10;
    public const float Passive_F_MultiplyOffset = 1.1f;
    public const int Passive_G_Range = 1;
    public const int Passive_G_Damage = 100;
    public const float Passive_H_SkillGageMinusOffset = 1f;
    public const float Passive_I_SturnTime = 2f;
    public const int Passive_K_Count = 1;
    public const float Passive_K_RecoveryOffset = .5f;
    public const float Passive_M_ReturnDamageOffset = .2f;
    public const float Passive_N_healOffset = .2f;

    //Upgrade Race Enum
    public static float[] RACE_HPBONUS = new float[6];
    public static float[] RACE_DAMAGEBONUS = new float[6];
    public static float[] RACE_UPGRADE_HPBONUS = new float[6];
    public static float[] RACE_UPGRADE_DAMAGEBONUS = new float[6];

    /// <summary>
    /// Six consecutive indices, 54 through 59.
    /// </summary>
    public const int S_1_Index = 54;
    public const int S_2_Index = 55;
    public const int S_3_Index = 56;
    public const int S_4_Index = 57;
    public const int S_5_Index = 58;
    public const int S_6_Index = 59;

    //보너스 스탯

    public const float STAR_6_1_HPBONUS = .1f;
    public const float STAR_6_3_HPBONUS = .35f;
    public const float STAR_6_4_HPBONUS = .35f;
    public const float STAR_6_5_HPBONUS = .1f;

    public const float STAR_6_2_DAMAGEBONUS = .1f;
    public const float STAR_6_3_DAMAGEBONUS = .35f;
    public const float STAR_6_4_DAMAGEBONUS = .35f;
    public const float STAR_6_6_DAMAGEBONUS = .1f;

    public const int MinusLevel1MobsIndex = 6;

    public const float Arti_Race_HPPow = .2f;
    public const float Arti_Race_ATKPow = .2f;


    public const float Upgrade_Race_AtkPow = .1f;
    public const float Upgrade_Race_HpPow = .1f;

    //%
    public const int DisplayPercentageMultiplePow = 100;

    //Arti + DG/RB Reward Pow
    public const int Arti_SupplyPow = 1;
    /// <summary>
    /// Both artifact reward periods are one hour in seconds.
    /// </summary>
    public const float Arti_Gold_DefaultRewardTime = 60 * 60;
    public const int Arti_Gold_RewardPow = 10000;
    public const float Arti_Dia_DefaultRewardTime = 60 * 60;
    public const int Arti_Dia_RewardPow = 30;

    public const int Arti_GoldCost_Pow = 50;
    public const int Arti_DiaCost_Pow = 50;
    public const int Arti_SupplyCost_Pow = 50;
    public const int Arti_UnitsCost_Pow = 50;
    public const int Arti_SpellCost_Pow = 50;


    public const int Upgrade_Race_Pow = 1000;

    public const float MobsOffset_To_Head_X = 2f;
    public const float MobsOffset_To_Head_Y = 1.25f;

    public const float Character_HalfX = 3.5f;
    public const float Enemy_HalfX = 9f;
    public const float Right_OutPos = 17.625f;
    public const float Left_OutPos = -5.125f;
    public const float Heads_Offset_OnPush = 2.5f;
    public const float Heads_Offset_OnPull = 0.75f;
    public const float HeadsMovsSpeed = 1f;
}
