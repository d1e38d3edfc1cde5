/*
 * Flip-book animation: while the object is enabled, a coroutine shows exactly one of Shileds every
 * 0.1 seconds, cycling in array order and wrapping to the first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NoLimitAnimation : MonoBehaviour
{
    public Transform[] Shileds;
    private int index;

    private void OnEnable()
    {
        // Started by name, so the matching StopCoroutine string ends it on disable; each enable
        // restarts it from index 0.
        StartCoroutine("DoAnimation");
    }

    private void OnDisable()
    {
        StopCoroutine("DoAnimation");
    }

    private IEnumerator DoAnimation()
    {
        WaitForSeconds t = new WaitForSeconds(0.1F);
        index = 0;
        while (true)
        {
            for (int q = 0; q < Shileds.Length; q++)
            {
                Shileds[q].gameObject.SetActive(q.Equals(index));
            }
            index++;
            if (index > Shileds.Length - 1)
            {
                index = 0;
            }
            yield return t;
        }
    }
}
