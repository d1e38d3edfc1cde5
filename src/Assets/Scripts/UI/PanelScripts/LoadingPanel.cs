/*
 * Singleton overlay that dims the screen and blocks key input. SetEnable activates the child named
 * LoadingPanel and fades it from alpha 0 to 0.8 over one second. SetDisable fades it out over 0.3
 * s, then deactivates it and lets keys through again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanel : MonoBehaviour
{
    public static LoadingPanel Instance;
    private Image myImage;
    private Transform myTransform;

    private void Awake()
    {
        Instance = this;
        myTransform = transform.Find("LoadingPanel");
        myImage = myTransform.GetComponent<Image>();
    }

    public void SetEnable()
    {
        myTransform.gameObject.SetActive(true);
        myImage.DOKill();
        myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, 0);
        // SetUpdate(true) runs the fade on unscaled time, so it still plays when Time.timeScale is
        // 0.
        myImage.DOFade(0.8F, 1F).SetUpdate(true);
        UIManager.Instance.AntiKeyDown = true;
    }

    public void SetDisable()
    {
        myImage.DOKill();
        myImage.DOFade(0F, 0.3F).SetUpdate(true).OnComplete(() =>
        {
            myTransform.gameObject.SetActive(false);
            UIManager.Instance.AntiKeyDown = false;
        });
    }
}
