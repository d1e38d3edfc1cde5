/*
 * Registers OnClickButton as the click listener of ShortCutButton in Start; the handler's body
 * contains no statements.
 */
using UnityEngine;
using UnityEngine.UI;

public class MixColumnChild : MonoBehaviour
{
    public Image ShortCutImage;
    public Button ShortCutButton;
    public int myShortCutIndex;

    private void Start()
    {
        ShortCutButton.onClick.AddListener(() => { OnClickButton(); });
    }

    private void OnClickButton()
    {
    }
}
