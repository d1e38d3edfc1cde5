/*
 * Static-singleton bridge that opens the character information panel for the mob MixManager
 * returns for an index, and closes it again.
 */
using UnityEngine;

public class CharacterSelectionManager : MonoBehaviour
{
    public static CharacterSelectionManager Instance;
    public CharacterInformationPanel chrInfoPanel;

    private void Awake()
    {
        Instance = this;
    }

    public void SetOnCharacterInformationPanel(int index)
    {
        chrInfoPanel.DoActive(MixManager.Instance.ReturnCorrectMob(index));
    }

    public void SetOffCharacterInformationPanel()
    {
        chrInfoPanel.DoDeactive();
    }
}
