/*
 * Floating copy of a card that follows the pointer during a drag. DoEnable shows it with a sprite
 * and a star count, DoMove places it, and DoDisable hides it. DoEnable must run before DoMove,
 * because it fetches the camera that DoMove uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempDragBox : MonoBehaviour
{
    private RectTransform myRect;
    public Image myCharacterImage;
    public StarBox myStarBox;
    public Transform myTransform;
    private Camera myCam;

    private void Awake()
    {
        myRect = GetComponent<RectTransform>();
        myTransform = transform;
    }

    public void DoEnable(int mobIndex, int StarLevel)
    {
        if (myCam == null)
        {
            myCam = MixDragHandler.Instance.UICamera;
        }

        gameObject.SetActive(true);
        myCharacterImage.sprite = MixManager.Instance.MobSprites[mobIndex];
        myStarBox.SetStars(StarLevel);
    }

    public void DoDisable()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Converts the screen point to viewport 0–1 coordinates and scales them by the canvas size;
    /// for example, (0.5, 0.25) on a 1080×1920 canvas gives (540, 480).
    /// </summary>
    public void DoMove(Vector2 inputPos)
    {
        var viewportPos = myCam.ScreenToViewportPoint(inputPos);
        myRect.anchoredPosition = new Vector2(viewportPos.x * GameManager.CanvasWidth, viewportPos.y * GameManager.CanvasHeight);
    }
}
