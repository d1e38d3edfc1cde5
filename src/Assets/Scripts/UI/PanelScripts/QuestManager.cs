/*
 * Builds the quest list at Awake. It places one QuestColumn per QuestInformation entry, each 175
 * units below the last, sizes the scroll grid, and provides the fade flash that columns play when
 * they pay out.
 */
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
            // Each row sits Distance + Spacing lower than the one before, e.g. the third row is at
            // y = -350.
            Vector3 position = new Vector3(5.0f, -sum, 0);
            GameObject obj = Instantiate(ColumnObject.gameObject, Vector3.zero, Quaternion.identity);
            QuestColumn column = obj.GetComponent<QuestColumn>();
            column.myRect.SetParent(ColumnParent);
            column.transform.localScale = Vector3.one;

            column.ParentTap = this;
            column.myRect.anchoredPosition3D = position;

            QuestInformation info = QuestInfos[i];
            column.Init(i, info.QuestName, info.RewardTime, info.isOpen, info.RewardDia, info.RewardGold, info.OpenCost);
            Columns.Add(column);

            sum += Distance + Spacing;
        }

        // The grid height counts only the rows after the fourth, e.g. six quests give 175 × 2 =
        // 350.
        Grid.sizeDelta = new Vector2(Grid.sizeDelta.x, (Distance + Spacing) * (Columns.Count - 4));

    }

    public void OnSetActive()
    {
        // Scrolls the list back to the top.
        Grid.anchoredPosition = Vector2.zero;
    }

    public void DOSpark(Image img)
    {
        img.enabled = true;
        // Stops any flash still running, so a new reward restarts the fade from full white.
        img.DOKill();
        img.color = Color.white;

        img.DOFade(0.0f, 1.0f).SetEase(Ease.OutSine).OnComplete(delegate
        {
            img.enabled = false;
        });
    }
}
