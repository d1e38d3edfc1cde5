/*
 * Cycles the image through ColorBox every 0.06 seconds while the object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShuffleColor : MonoBehaviour
{
    private Image myImage;
    public Color[] ColorBox;
    private int index;

    void Awake()
    {
        myImage = GetComponent<Image>();
    }

    void OnEnable()
    {
        // Unity stops the coroutine when the object is deactivated, so each enable starts a new
        // loop from the first color.
        StartCoroutine(DoShuffleColor());
    }

    IEnumerator DoShuffleColor()
    {
        WaitForSeconds rate = new WaitForSeconds(0.06f);
        index = 0;
        while (true)
        {
            myImage.color = ColorBox[index];

            index++;
            // Wraps back to the start, e.g. with three colors index 3 becomes 0.
            if(index > ColorBox.Length - 1)
            {
                index = 0;
            }
            yield return rate;
        }
    }
}
