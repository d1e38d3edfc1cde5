/*
 * Bundles a button with its cost text and two graphics so they can be set together in the
 * Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ButtonEnable
{
    public Button btn;
    public Text CostText;
    public Graphic IconImage;
    public Graphic ButtonImage;
}
