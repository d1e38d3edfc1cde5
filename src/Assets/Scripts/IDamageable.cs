/*
 * Contract for taking a hit: the attacker, the damage amount and an integer type code.
 */
using UnityEngine;

public interface IDamageable
{
    void TakeDamage(LivingEntity HittedMob, float Damage, int type);
}
