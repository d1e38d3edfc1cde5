/*
 * Each time the object is enabled, it doubles its scale and tweens back to its base size over two
 * seconds with an InBack ease. Meanwhile it cycles ThunderObjects so that exactly one is active,
 * switching every 0.04 seconds until the object is disabled.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ThunderAnimation : MonoBehaviour
{
    private Transform myTransform;
    private Vector2 myDefaultSize;
    public Transform[] ThunderObjects;
    public SpriteRenderer[] ThunderObjectsRender;
    private int index;

    private void Awake()
    {
        myTransform = transform;
        // Captured once in Awake, so every enable starts from the same base size.
        myDefaultSize = myTransform.localScale;
    }

    private void OnEnable()
    {
        StartCoroutine("DoAnimation");
    }

    private void OnDisable()
    {
        // Stopped by the same string name used in OnEnable.
        StopCoroutine("DoAnimation");
    }

    private IEnumerator DoAnimation()
    {
        WaitForSeconds t = new WaitForSeconds(0.04F);
        //size
        myTransform.localScale = myDefaultSize * 2;
        myTransform.DOScale(myDefaultSize, 2).SetEase(Ease.InBack);
        index = 0;
        while (true)
        {
            for (int q = 0; q < ThunderObjects.Length; q++)
            {
                ThunderObjects[q].gameObject.SetActive(q.Equals(index));
            }
            index++;
            if (index > ThunderObjects.Length - 1)
            {
                index = 0;
            }
            yield return t;
        }
    }
}
