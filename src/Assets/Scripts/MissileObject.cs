/*
 * Moves a pooled missile in a straight line toward a target's hit point, captured in Init, and
 * damages that target on arrival. FixedUpdate steps the missile at Enums.MissileSpeed per second,
 * spinning the body when AutoRotation is set. Once the missile is within 0.75 units it calls
 * Arrived, which damages the target if it is alive and despawns the missile. Spawning and
 * despawning add and remove the missile from MissileManager's list, and despawning kills its
 * tweens.
 */
using UnityEngine;
using DG.Tweening;

public class MissileObject : MonoBehaviour {
	public Transform myTransform;

    Transform myBody;

    LivingEntity ShootedMob;
    LivingEntity target;
    Vector3 targetPosition;

    float Damage;

	public bool AutoRotation;
	public float RotSpeed;

    public bool isBossMissile;
 

    void Awake()    {
        myTransform = transform;
        myBody = myTransform.Find("Body");
    }

    void OnSpawned()    {
        MissileManager.Instance.AddMissileOnList(this);
        SoundManager.Instacne.OnShootMissile();
    }

    void OnDespawned()  {
        myTransform.DOKill();
        MissileManager.Instance.RemoveMissileOnList(this);
    }

    public void Init(Vector2 myPos,LivingEntity StandardMob,LivingEntity TargetMob, float dmg) {
        ShootedMob = StandardMob;
        myTransform.position = myPos;

        Damage = dmg;
        target = TargetMob;

        // Only the position at Init is stored, so the missile does not follow a target that moves
        // later.
        targetPosition = new Vector2(TargetMob.HitStandard.position.x, TargetMob.HitStandard.position.y);

        if (!AutoRotation) {
            GameManager.SetRot(myBody, TargetMob.myTransform.position);
        }
    }

    void FixedUpdate() {
        if (AutoRotation) {
            myBody.Rotate(Vector3.forward * (RotSpeed * Time.fixedDeltaTime),Space.Self);
        }

        if (Vector2.Distance(myTransform.position , targetPosition) < 0.75f) {
            Arrived();
        } else {
            myTransform.position = Vector3.MoveTowards(myTransform.position, targetPosition, Time.fixedDeltaTime * Enums.MissileSpeed);
        }
    }

    public void Arrived() {
        SoundManager.Instacne.OnArrowArrived();

		if (target.isAlive) {
			// isBossMissile chooses whether the hit is tagged as player or enemy damage.
			target.TakeDamage(ShootedMob , Damage,isBossMissile ? (int)DamageType.player : (int)DamageType.enemy);
		}

        GameManager.SetDespawn(myTransform);
    }
}
