using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class QuestManager : MonoBehaviour
{

    public static QuestManager Instance;
    public QuestInformation[] QuestInfos;
    public QuestColumn ColumnObject;
    private List<QuestColumn> Columns = new List<QuestColumn>();

    public Transform ColumnParent;
    public RectTransform Grid;
    private float Spacing = 15.0f;
    private float Distance = 160.0f;

    void Awake()
    {
        Instance = this;
        float sum = 0.0f;

        for (int i = 0; i < QuestInfos.Length; i++)
        {
            Vector3 re = new Vector3(5.0f, -sum, 0);
            GameObject obj = (GameObject)Instantiate(ColumnObject.gameObject, Vector3.zero, Quaternion.identity);
            QuestColumn pr = obj.GetComponent<QuestColumn>();
            pr.myRect.SetParent(ColumnParent);
            pr.transform.localScale = Vector3.one;

            pr.ParentTap = this;
            pr.myRect.anchoredPosition3D = re;

            QuestInformation t = QuestInfos[i];
            pr.Init(i, t.QuestName, t.RewardTime, t.isOpen, t.RewardDia, t.RewardGold, t.OpenCost);
            Columns.Add(pr);

            sum += Distance + Spacing;
        }

        float total = Distance + Spacing;
        Grid.sizeDelta = new Vector2(Grid.sizeDelta.x, total * (Columns.Count - 4));

    }

    public void OnSetActive()
    {
        Grid.anchoredPosition = Vector2.zero;
    }

    public void DOSpark(Image img)
    {
        img.enabled = true;
        img.DOKill();
        img.color = Color.white;

        img.DOFade(0.0f, 1.0f).SetEase(Ease.OutSine).OnComplete(delegate
        {
            img.enabled = false;
        });
    }
}
