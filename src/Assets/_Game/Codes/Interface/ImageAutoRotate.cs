/*
 * Spins the object about the world z axis by Speed degrees per second of unscaled time, so it
 * keeps turning while the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageAutoRotate : MonoBehaviour
{
    private Transform myTransform;
    public float Speed;

    private void Awake()
    {
        myTransform = transform;
    }

    private void Update()
    {
        myTransform.Rotate(Vector3.forward * (Time.unscaledDeltaTime * Speed), Space.World);
    }
}
