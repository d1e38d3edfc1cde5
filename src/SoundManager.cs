/*
 * Plays sound effects through one AudioSource and background music through another, saving each
 * source's mute state in ObscuredPrefs. Awake must run before any other call: it sets Instacne and
 * restores both mute flags, which default to false when no key is saved. Every event method goes
 * through PlaySFX with a fixed volume, and some pick a random clip from an array. OnRebirthFin
 * delays its clip by 0.4 seconds with a coroutine.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using UnityEngine;
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake overwrites it.
    /// </summary>
    public static SoundManager Instacne;
    [HideInInspector]
    public bool BGMmuted;
    [HideInInspector]
    public bool SFXmuted;
    public AudioSource BGMSource;
    public AudioSource SFXSource;
    public AudioClip GachaClip;
    public AudioClip MixClip;
    public AudioClip NextStageClip;
    public AudioClip[] SpawnClips;
    public AudioClip[] MeleeHitClips;
    public AudioClip[] MissileHitClips;
    public AudioClip ArrowArriveClip;
    public AudioClip ButtonClip;
    public AudioClip DownToggleClip;
    public AudioClip ClearBossClip;
    public AudioClip[] GetCoinClip;
    public AudioClip NormalStageClearClip;
    public AudioClip OnDeniedClip;
    public AudioClip CardArrivedClip;
    public AudioClip OnLosedGameClip;
    public AudioClip CardPickClip;
    public AudioClip CharacterPopupClip;
    public AudioClip OnRebirthStartClip;
    public AudioClip OnRebirthFinClip;
    public AudioClip OnGetDiamondClip;
    public AudioClip OnUpgradeSuccessClip;
    public AudioClip OnRewardCompleteClip;
    public AudioClip OnTotemShakeClip;
    [Header("User Skill")]
    public AudioClip UserSkill_TextMoveClip;
    public AudioClip UserSkill_WadDropClip;
    public AudioClip UserSkill_WadUpClip;
    [Header("Skills")]
    public AudioClip[] SkillClips;
    void Awake()
    {
        Instacne = this;
        // Keeps the object, with its sources and clips, alive across scene loads.
        DontDestroyOnLoad(gameObject);
        SFXmuted = ObscuredPrefs.HasKey("SFXmuted") ? ObscuredPrefs.GetBool("SFXmuted") : false;
        BGMmuted = ObscuredPrefs.HasKey("BGMmuted") ? ObscuredPrefs.GetBool("BGMmuted") : false;
        BGMSource.mute = BGMmuted;
        SFXSource.mute = SFXmuted;
    }

    /// <summary>
    /// Toggles rather than sets: each call flips the music mute, applies it to BGMSource and saves
    /// it so Awake restores it on the next launch.
    /// </summary>
    public void SetBGMMute()
    {
        BGMmuted = !BGMmuted;
        BGMSource.mute = BGMmuted;
        ObscuredPrefs.SetBool("BGMmuted", BGMmuted);
    }

    /// <summary>
    /// Same toggle for sound effects only; the music source is left alone.
    /// </summary>
    public void SetMute()
    {
        SFXmuted = !SFXmuted;
        SFXSource.mute = SFXmuted;
        ObscuredPrefs.SetBool("SFXmuted", SFXmuted);
    }

    public void OnClearNormalStage()
    {
        PlaySFX(NormalStageClearClip, 1f);
    }

    public void OnGetCoin()
    {
        // Random.Range with int bounds excludes the upper bound, so any index from 0 to Length-1
        // can come up; an empty array throws.
        PlaySFX(GetCoinClip[Random.Range(0, GetCoinClip.Length)],1f);
    }

    public void OnNextStage()
    {
        PlaySFX(NextStageClip, 1f);
    }

    public void OnMobSpawned()
    {
        PlaySFX(SpawnClips[Random.Range(0, SpawnClips.Length)], 0.8f);
    }

    public void OnDenied()
    {
        PlaySFX(OnDeniedClip, 1f);
    }

    public void OnMeleeHit()
    {
        // Hit sounds play at 0.45, quieter than most events, which use 1.
        PlaySFX(MeleeHitClips[Random.Range(0, MeleeHitClips.Length)],0.45f);
    }

    public void OnShootMissile()
    {
        PlaySFX(MissileHitClips[Random.Range(0, MissileHitClips.Length)],0.45f);
    }

    public void OnArrowArrived()
    {
        PlaySFX(ArrowArriveClip,1);
    }

    public void UI_Button()
    {
        PlaySFX(ButtonClip,1);
    }

    public void UI_DownToggle()
    {
        PlaySFX(DownToggleClip, 1);
    }

    public void ClearBoss()
    {
        PlaySFX(ClearBossClip, 1);
    }

    public void OnCharacterPopup()
    {
        PlaySFX(CharacterPopupClip, 1);
    }

    public void OnPickCard()
    {
        PlaySFX(CardPickClip, 1);
    }

    public void OnCardArrived()
    {
        PlaySFX(CardArrivedClip, 1);
    }

    public void OnRebirthStart()
    {
        PlaySFX(OnRebirthStartClip, 1);
    }

    public void OnRebirthFin()
    {
        StartCoroutine(DelayPlay(OnRebirthFinClip, 1,0.4f));
    }

    public void OnLosedGame()
    {
        PlaySFX(OnLosedGameClip, 1);
    }

    /// <summary>
    /// index must lie within SkillClips, or the lookup throws.
    /// </summary>
    public void DoSkillSound(int index)
    {
        PlaySFX(SkillClips[index], 1);
    }

    public void OnRewardSuccess()
    {
        PlaySFX(OnRewardCompleteClip, 1);
    }

    public void OnGetDiamonds()
    {
        PlaySFX(OnGetDiamondClip, 1);
    }

    public void OnUpgradeSuccess()
    {
        PlaySFX(OnUpgradeSuccessClip, 1);
    }

    public void OnTotemShake()
    {
        PlaySFX(OnTotemShakeClip, 1);
    }

    public void UserSkill_TextMove()
    {
        PlaySFX(UserSkill_TextMoveClip, 1);
    }

    public void UserSkill_WadDrop()
    {
        PlaySFX(UserSkill_WadDropClip, 1);
    }

    public void UserSkill_WadUp()
    {
        PlaySFX(UserSkill_WadUpClip, 1);
    }

    void PlaySFX(AudioClip clip,float volume)
    {
        // PlayOneShot layers clips on the one source, so rapid events do not cut each other off,
        // and muting SFXSource silences all of them.
        SFXSource.PlayOneShot(clip, volume);
    }

    /// <summary>
    /// Waits in realtime seconds, so the delay still passes when Time.timeScale is zero or changed.
    /// </summary>
    IEnumerator DelayPlay(AudioClip clip,float volume,float delayTime)
    {
        yield return new WaitForSecondsRealtime(delayTime);
        PlaySFX(clip, volume);
    }
}
