/*
 * Serializable group of the UI rect and images for one user skill.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class UserSkills
{
    public RectTransform myRect;
    public RectTransform TotemImage;
    public Image TopImage;
    public Image BottomImage;
}
