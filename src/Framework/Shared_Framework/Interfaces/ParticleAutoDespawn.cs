/*
 * Despawns a pooled effect after DespawnTime seconds and keeps ParticleManager's list in step:
 * OnSpawned registers the transform and starts the timer, and OnDespawned unregisters it. With
 * IgnoreTimescale set, the timer counts real seconds and Update advances the child "Body" particle
 * system by unscaled time, so the effect keeps playing while the game is paused.
 */
using System.Collections;
using UnityEngine;

public class ParticleAutoDespawn : MonoBehaviour
{
    public float DespawnTime;
    public bool IgnoreTimescale;
    private Transform myTransform;

    private ParticleSystem particleSys;

    private void Awake()
    {
        myTransform = transform;

        if (IgnoreTimescale)
        {
            // The Body particle system is looked up only when IgnoreTimescale is set, and Update
            // uses it only in that case.
            particleSys = myTransform.Find("Body").GetComponent<ParticleSystem>();
        }
    }

    private void OnSpawned()
    {
        if (IgnoreTimescale)
        {
            StartCoroutine(AutoDespawnIgnorTimeScale());
        }
        else
        {
            StartCoroutine(AutoDespawn());
        }
        ParticleManager.Instance.AddOnList(myTransform);
    }

    private void OnDespawned()
    {
        ParticleManager.Instance.RemoveOnList(myTransform);
    }

    private void Update()
    {
        if (!IgnoreTimescale)
            return;

        // Simulate with restart set to false adds the elapsed real time to the system rather than
        // starting it over.
        particleSys.Simulate(Time.unscaledDeltaTime, true, false);
    }

    private IEnumerator AutoDespawnIgnorTimeScale()
    {
        yield return new WaitForSecondsRealtime(DespawnTime);
        GameManager.SetDespawn(myTransform);
    }

    private IEnumerator AutoDespawn()
    {
        yield return new WaitForSeconds(DespawnTime);
        GameManager.SetDespawn(myTransform);
    }
}
