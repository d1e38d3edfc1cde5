/*
 * Makes a drop item visible each time it is enabled, keeps it for five seconds, fades it out, and
 * then deactivates it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RewardDropItems : MonoBehaviour
{
    public Rigidbody2D myRig;
    public RectTransform myRect;
    private Image myRender;

    void Awake()
    {
        myRig = GetComponent<Rigidbody2D>();
        myRect = GetComponent<RectTransform>();
        myRender = GetComponent<Image>();
    }
    void OnEnable()
    {
        DoAnimation();
    }

    void DoAnimation()
    {
        myRender.DOKill();
        // A zero duration sets alpha to 1 at once, so a reused item starts opaque.
        myRender.DOFade(1.0f, 0.0f);
        myRender.DOFade(0.0f, 0.15f).SetDelay(5.0f).OnComplete(delegate
         {
             gameObject.SetActive(false);
         });
    }
}
