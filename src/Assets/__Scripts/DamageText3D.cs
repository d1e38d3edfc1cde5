/*
 * Pooled floating damage label. OnSpawned registers it with DamageTextManager and takes the
 * position and damage that manager stored just before spawning. It shows "-damage", or "MISS" when
 * isNoLimitText is set, then drifts up one unit and shrinks over a second before despawning
 * itself.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class DamageText3D : MonoBehaviour
{
    private TextMeshPro myText;
    private Transform myTransform;

    private Color DefaultColor;
    
    private float fadeTime = 1f;

    public bool isNoLimitText;

    private void Awake()
    {
        myTransform = transform;
        if (myText == null)
        {
            myText = myTransform.Find("Body").GetComponent<TextMeshPro>();
        }
        DefaultColor = myText.color;
    }

    public void OnSpawned()
    {
        DamageTextManager.Instance.AddOnList(this);
        myTransform.localScale = Vector3.one * 1.5f;
        // Only x and y come from the stored position; z is pinned to 1.
        myTransform.position = new Vector3(DamageTextManager.Instance.tempPos.x, DamageTextManager.Instance.tempPos.y,1f);
        SpawnMobDamageText(DamageTextManager.Instance.Damage,isNoLimitText);
    }
    
    public void OnDespawned()
    {
        DamageTextManager.Instance.RemoveOnList(this);
    }
    
    //마지막에 데미지텍스트 뒈지는 곳임
    public void SpawnMobDamageText(float damage,bool isNoLimit)
    {
        // Kills tweens left over from an earlier use of this pooled instance, so an old OnComplete
        // cannot despawn it mid-animation.
        myTransform.DOKill();
        myText.color = DefaultColor;
        myText.text = isNoLimit ? "MISS" : string.Format("-{0}", damage);
        myTransform.DOMoveY(myTransform.position.y + 1f, fadeTime);
        // Despawning from the scale tween's completion ends the label's life after fadeTime
        // seconds.
        myTransform.DOScale(Vector3.one * 0.75f, fadeTime).SetEase(Ease.InBack).OnComplete(()=> { GameManager.SetDespawn(myTransform); });
    }

}
