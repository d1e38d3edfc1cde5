/*
 * A click on this object's Button calls JoinCharacterTap, which reads the Monster component from
 * MixManager's E_ClassMobs entry at myIndex.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level_1_SetInfo : MonoBehaviour
{
    private Button myButton;
    public int myIndex;

    private void Awake()
    {
        myButton = GetComponent<Button>();
        myButton.onClick.AddListener(() => { JoinCharacterTap(); });
    }

    public void JoinCharacterTap()
    {
        Monster tempMob = MixManager.Instance.E_ClassMobs[myIndex].GetComponent<Monster>();
    }
}
