/*
 * Drops a set of arrow sprites near a fixed point and damages every boss. DoAnimation resets the
 * arrows to hidden and transparent, moves the object and starts DelayDoAni. After 0.4 s that
 * coroutine starts the 1.5 s despawn timer, animates each arrow after its own random delay, and
 * applies damage straight away instead of waiting for the arrows to land. The loop indexes
 * ArrowRenders and the three-entry localPositions by the arrow index, so Arrows must not be longer
 * than either array.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Skill_P_8 : MonoBehaviour {

    Transform myTransform;
    public Transform[] Arrows;
    public SpriteRenderer[] ArrowRenders;
    /// <summary>
    /// Only each entry's y is read, as the height an arrow settles at.
    /// </summary>
    Vector3[] localPositions = new Vector3[] {
        new Vector3(-1.25f, 1f, 0),
        new Vector3(1f, 2f, 0),
        new Vector3(0.1f, 0f, 0f)
        };

    void Awake(){
        myTransform = transform;
        Init();
    }

    void Init() {
        for (int i = 0; i < ArrowRenders.Length; i++) {
            // A zero-length fade sets alpha to 0 at once, so each reuse starts invisible.
            ArrowRenders[i].DOFade(0,0);
        }

        for (int i = 0; i < Arrows.Length; i++) {
            Arrows[i].gameObject.SetActive(false);
        }

    }

    public void OnSpawned() {
        SkillManager.Instance.AddOnList(myTransform);
    }

    public void OnDespawned() { 
        StopAllCoroutines();
        SkillManager.Instance.RemoveOnList(myTransform);        
    }
    
    public void DoAnimation(LivingEntity standardMob) {
        Init();
        myTransform.position = new Vector2(9, 5.75f);
        StartCoroutine("DelayDoAni", standardMob);
    }

    IEnumerator DelayDoAni(LivingEntity standardMob) {
        yield return new WaitForSeconds(0.4f);

        StartCoroutine("DelayDespawn");

        for (int i = 0; i < Arrows.Length; i++) {
            // The copy k gives each callback its own index; callbacks that captured i would all
            // see the loop's final value.
            int k = i;
            
            float startDelayTime = Random.Range(0f,0.25f);

            Arrows[i].gameObject.SetActive(true);
            // A zero-length move with the same delay as the fade puts the arrow 2 units below its
            // rest height as it starts to appear; OnStart then bounces it back up over 0.5 s.
            Arrows[i].DOLocalMoveY(localPositions[k].y - 2f, 0).SetDelay(startDelayTime);
            
            ArrowRenders[i].DOFade(1, 0.25f).SetDelay(startDelayTime).OnStart(() => { 
                Arrows[k].DOLocalMoveY(localPositions[k].y , 0.5f).SetEase(Ease.OutBounce);
                ParticleManager.Instance.SpawnSkillP_8_Poof(Arrows[k].position);
                SoundManager.Instacne.DoSkillSound((int)SkillSound.ArrowHit);
            }).OnComplete(() => {
                ArrowRenders[k].DOFade(0, 0.2f).OnComplete(() => {
                    Arrows[k].gameObject.SetActive(false);
                });
            });
        }

        DoAttackAll(standardMob);
    }

    IEnumerator DelayDespawn() {
        yield return new WaitForSeconds(1.5f);
        GameManager.SetDespawn(myTransform);
    }

    void DoAttackAll(LivingEntity standardMob) {
        if (!FightManager.Instance.StartFight) {
            return;
        }

        if (!standardMob.isAlive) {
            GameManager.SetDespawn(myTransform);
            return;
        }

        float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 1.5f);

        for (int i = FightManager.Instance.bossMobList.Count - 1; i >= 0; i--) {
            FightManager.Instance.bossMobList[i].TakeDamage(standardMob, damage , (int)DamageType.skill);
        }
    }
}
