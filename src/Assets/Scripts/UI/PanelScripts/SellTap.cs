/*
 * Switches the sell button between usable and disabled looks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SellTap : MonoBehaviour
{
    public Text CostText;
    public Text InfoText;
    public Image CoinImage;
    public Image ButtonImage;
    public Button SellButton;
    public Color DisableColor;

    public void SetSelltap(bool tru, int cost)
    {
        SellButton.enabled = tru;
        // When disabled, the button turns gray, and the coin, label and cost use DisableColor; the
        // cost text updates in both cases.
        ButtonImage.color = tru ? Color.white : Color.gray;
        CoinImage.color = tru ? Color.white : DisableColor;
        InfoText.color = tru ? Color.white : DisableColor;
        CostText.color = tru ? Color.white : DisableColor;
        CostText.text = String.Format("{0}", cost);
    }
}
