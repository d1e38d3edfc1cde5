/*
 * Exposes a despawn time and a particle system as Inspector fields.
 */
using DG.Tweening;
using UnityEngine;

public class RewardParticles : MonoBehaviour {

    public float DespawnTime;
    public ParticleSystem myParticle;

    public void DoReward(float percentage)
    {
    }
 }
