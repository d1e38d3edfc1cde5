/*
 * Applies BarSize to the scrollbar every LateUpdate and on each value change, overriding any size
 * set earlier in the frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollBarSize : MonoBehaviour {

    private Scrollbar myBar;
    public float BarSize;

    void Awake()
    {
        myBar = GetComponent<Scrollbar>();
    }

    void LateUpdate()
    {
        myBar.size = BarSize;
    }

    public void OnValueChange()
    {
        myBar.size = BarSize;
    }
}
