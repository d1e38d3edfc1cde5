/*
 * Runs an arrow-rain skill: a pooled object slides from the caster toward a random boss, then
 * arrows fall around the boss head, while damage to all bosses comes on a separate timer.
 * DelayShoot starts DelayDespawn before its own first wait, so the two coroutines run side by
 * side. DelayDespawn damages every boss after 1.5 s and despawns 3.5 s later. DelayShoot waits 1
 * s, stops if the caster died or the fight ended, then launches the arrows after a 0.15 s move.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Skill_Y_7 : MonoBehaviour {
    [HideInInspector]
    public Transform myTransform;
    public Transform[] Arrows;
    public SpriteRenderer[]  ArrowRenders;

    float AnimationTime = 3.5f;

    void Awake() {
        myTransform = transform;
        SetOffArrows();
    }

    public void OnSpawned() {
        SkillManager.Instance.AddOnList(myTransform);
    }

    public void OnDespawned() {
        StopAllCoroutines();
        SkillManager.Instance.RemoveOnList(myTransform);
    }


    void SetOffArrows() {
        for (int i = 0; i < Arrows.Length; i++) {
            Arrows[i].gameObject.SetActive(false);
        }
    }

    public void DoAnimation(LivingEntity standardMob) {
        StartCoroutine("DelayShoot", standardMob);
    }

    IEnumerator DelayShoot(LivingEntity standardMob) {
        ParticleManager.Instance.SpawnChargeParticle_Yellow_7(standardMob.HitStandard.position);
        SetOffArrows();
        StartCoroutine("DelayDespawn",standardMob);

        
        myTransform.position = standardMob.ShootPos.position;
        standardMob.targetMob = FightManager.Instance.GetRandomBoss();

        // The end point keeps the object's current height and lies half a unit right of the boss,
        // so the move is horizontal.
        Vector3 endPos = new Vector3(standardMob.targetMob.myTransform.position.x + 0.5f  , myTransform.position.y);
        GameManager.SetRot(myTransform, endPos);

        yield return new WaitForSeconds(1f);

        if (!standardMob.isAlive || !FightManager.Instance.StartFight) {
            GameManager.SetDespawn(myTransform);
            yield break;
        }

        Vector2 StandardPos = FightManager.Instance.BossHeadObj.myTransform.position;

        myTransform.DOMove(endPos, 0.15f).OnComplete(() => {
            
            for (int i = 0; i < Arrows.Length; i++) {
                int k = i;

                // Each arrow lands within 1.5 units of the head's height and up to 2 units to
                // either side, starting 9 to 12 units above its landing point. For a head at (9,
                // 5), one arrow might start at (10.2, 15.4) and fall to y 4.6.
                float yPos = StandardPos.y + Random.Range(-1.5f, 1.5f);
                Arrows[k].position = new Vector2(StandardPos.x + Random.Range(-2f, 2f), yPos + Random.Range(9f, 12f));
                // A 180 degree turn about z points the arrow's up axis down, the way it falls.
                Arrows[k].rotation = Quaternion.Euler(0, 0, 180);
                // Delays grow by 0.05 s per index, so the arrows land one after another; each is
                // shown only when its own tween starts.
                Arrows[k].DOMoveY(yPos, 0.8f).SetEase(Ease.InBack).SetDelay(k * 0.05f).OnStart(() => {
                    Arrows[k].gameObject.SetActive(true);
                    SoundManager.Instacne.DoSkillSound(8);
                    
                }).OnComplete(() => {
                    Arrows[k].gameObject.SetActive(false);

                    ParticleManager.Instance.SpawnSkillP_8_Poof(Arrows[k].position);
                    SoundManager.Instacne.DoSkillSound(9); 

                });
            }
        });
    }

    IEnumerator DelayDespawn(LivingEntity standardMob) {
        yield return new WaitForSeconds(1.5f);

        float Damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 1.2f);

        DoAttackAll(standardMob,Damage);
        yield return new WaitForSeconds(AnimationTime);
        GameManager.SetDespawn(myTransform);
    }

    void DoAttackAll(LivingEntity standardMob,float damage) {
        if (!FightManager.Instance.StartFight) {
            return;
        }

        for (int i = FightManager.Instance.bossMobList.Count - 1; i >= 0; i--) {
            FightManager.Instance.bossMobList[i].TakeDamage(standardMob, damage , (int)DamageType.skill);
        }
    }

    /// <summary>
    /// Points the transform's up axis from its x,y position, with z taken as 0, toward targetPos.
    /// </summary>
    public void SetRot(Transform standardPos, Vector3 targetPos) {
        standardPos.up = targetPos - new Vector3(standardPos.position.x, standardPos.position.y, 0);
    }

}
