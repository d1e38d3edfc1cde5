/*
 * Button that, when clicked, asks CharacterSelectionManager to open the information panel for this
 * box's myIndex.
 */
using UnityEngine;
using UnityEngine.UI;

public class DictionaryBox : MonoBehaviour {
    public int myIndex;
    private Button myButton;

    private void Awake()
    {
        myButton = GetComponent<Button>();
        myButton.onClick.AddListener(() => { SetOnChrPanel(); });
    }

    public void SetOnChrPanel()
    {
        CharacterSelectionManager.Instance.SetOnCharacterInformationPanel(myIndex);
    }
}
