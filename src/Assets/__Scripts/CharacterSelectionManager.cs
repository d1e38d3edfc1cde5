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
        Monster targ = MixManager.Instance.ReturnCorrectMob(index);
        chrInfoPanel.DoActive(targ);
    }

    public void SetOffCharacterInformationPanel()
    {
        chrInfoPanel.DoDeactive();
    }
}
