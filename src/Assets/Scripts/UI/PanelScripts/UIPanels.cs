/*
 * Shows and hides a panel by moving it between OnParent and OffParent. CurrentEnable tracks which
 * of the two parents holds it. Showing can also reset its rect and set its draw order.
 */
using UnityEngine;
using DG.Tweening;

public class UIPanels : MonoBehaviour {

    private RectTransform myRect;
    public Transform OnParent;
    public Transform OffParent;
    public bool CurrentEnable;

    private Transform myTransform;
    private Vector2 ScalingSize = Vector2.zero;
    void Awake()
    {
        myTransform = transform;
    }

    public void DoActive(bool doScaling, bool doFirstSibling)
    {
        CurrentEnable = true;
        // DoScaling needs the RectTransform, so it is fetched here on first use.
        if (myRect == null)
        {
            myRect = GetComponent<RectTransform>();
        }

        myTransform.SetParent(OnParent);

        if (doScaling)
        {
            DoScaling();
        }

        if (doFirstSibling)
        {
            // The first sibling draws beneath the other children; the last sibling draws on top.
            myTransform.SetAsFirstSibling();
        }
        else
        {
            myTransform.SetAsLastSibling();
        }
    }

    public void DoDeactive()
    {
        CurrentEnable = false;
        if (myTransform == null)
        {
            myTransform = transform;
        }
        myTransform.SetParent(OffParent);
    }

    void DoScaling()
    {
        // Zeroes both the offset and the size delta, so the rect matches its anchors exactly.
        myRect.anchoredPosition = ScalingSize;
        myRect.sizeDelta = ScalingSize;
    }
}
