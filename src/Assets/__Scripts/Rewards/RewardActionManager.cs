/*
 * Runs a roaming reward monster and the falling reward-item effects. Update counts to a random
 * delay of 180 to 300 seconds, then SetMobObject(true) picks a random reward and tweens the
 * monster across the UI over 12 seconds while it bobs. Hiding the monster re-rolls the delay.
 * Awake gathers reward items from the children of three head transforms into arrays. The list
 * holds them in gold, dia, potion order, and the coroutines index it by the integer value of
 * RewardType. Ads go through an ADManager found by name on first use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RewardActionManager : MonoBehaviour
{
    public static RewardActionManager Instance;
    public RectTransform MobObject;

    //Vector2
    private Vector2 MobStart = new Vector2(-700f, -100f);
    private Vector2 MobEnd = new Vector2(700f, -150f);

    private float RandomMaxTime;
    private float currentMaxTime;
    [HideInInspector]
    public RewardType currentRewardType;
    [HideInInspector]
    public CalledPosition currentRewardPosition;
    [HideInInspector]
    public int RewardCount;

    [HideInInspector]
    public bool MobObjisShowing;

    //프리팹으로 사용할 RewardProps

    public Transform RewardGoldHead;
    public Transform RewardDiaHead;
    public Transform RewardPotionHead;

    //실제로 쓰일 골드의 갯수.
    private RewardDropItems[] RewardGolds;
    private RewardDropItems[] RewardDias;
    private RewardDropItems[] RewardPotions;

    private ADManager AdManager;

    private List<RewardDropItems[]> rewardItemsList = new List<RewardDropItems[]>();

    private string ADManagerName = "ADManager";

    private void Awake()
    {
        Instance = this;
        SetRandom();
        // Runs before the item arrays are built, which works because the false branch only resets
        // the timer.
        SetMobObject(false);
        RewardGolds = new RewardDropItems[RewardGoldHead.childCount];
        for (int i = 0; i < RewardGolds.Length; i++)
        {
            RewardGolds[i] = RewardGoldHead.GetChild(i).GetComponent<RewardDropItems>();
        }
        RewardDias = new RewardDropItems[RewardDiaHead.childCount];
        for (int i = 0; i < RewardDias.Length; i++)
        {
            RewardDias[i] = RewardDiaHead.GetChild(i).GetComponent<RewardDropItems>();
        }
        RewardPotions = new RewardDropItems[RewardPotionHead.childCount];
        for (int i = 0; i < RewardPotions.Length; i++)
        {
            RewardPotions[i] = RewardPotionHead.GetChild(i).GetComponent<RewardDropItems>();
        }

        rewardItemsList.Add(RewardGolds);
        rewardItemsList.Add(RewardDias);
        rewardItemsList.Add(RewardPotions);

        SetOffAllRewardItems();
    }

    private void Update()
    {
        // The timer is frozen while the monster is on screen.
        if (MobObjisShowing)
            return;

        if (currentMaxTime < RandomMaxTime)//3분
        {
            currentMaxTime += (Time.deltaTime * 1f);
        }
        else
        {
            // SetMobObject(true) sets MobObjisShowing, so the early return above stops this from
            // firing again on the next frame.
            SetMobObject(true);
        }
    }

    public void ShowMonsterVideo()
    {
        if (AdManager == null)
        {
            // The lookup happens only once; the result is cached in AdManager for later calls.
            AdManager = GameObject.Find(ADManagerName).GetComponent<ADManager>();
        }
        AdManager.ShowRewardADS();
    }

    public void ShowInappShopVideo()
    {
        if (AdManager == null)
        {
            AdManager = GameObject.Find(ADManagerName).GetComponent<ADManager>();
        }
        AdManager.ShowRewardADSInInappShop();
    }

    //이벤트버튼으로 구현할 메소드.초기화 + 설정
    public void DoShowRewardMob()
    {
        SetMobObject(true);
    }

    public void SetMobObject(bool tru)
    {
        MobObject.gameObject.SetActive(tru);
        // Kills the crossing tween and the self-repeating bob chain, both of which target
        // MobObject.
        MobObject.DOKill();
        MobObjisShowing = tru;
        if (tru)
        {
            // A new reward type and amount are rolled on every appearance.
            GetSetRandomReward();
            MobObject.anchoredPosition = MobStart;
            // The monster moves from x = -700 to 700 at constant speed, then hides itself, which
            // re-rolls the next delay.
            MobObject.DOAnchorPosX(MobEnd.x, 12f).SetEase(Ease.Linear).OnComplete(() => { SetMobObject(false); });
            MobObjDOMoveY();
        }
        else
        {
            SetRandom();
        }
    }

    //UI- 몬스터의 상하요동.
    private void MobObjDOMoveY()
    {
        // Bobs down to y = -200, then up to -100, one second each. Each OnComplete restarts the
        // cycle until DOKill stops it.
        MobObject.DOAnchorPosY(MobEnd.y - 50, 1f).SetEase(Ease.InSine).OnComplete(() => { MobObject.DOAnchorPosY(MobEnd.y + 50f, 1f).SetEase(Ease.InSine).OnComplete(() => { MobObjDOMoveY(); }); });
    }

    private void GetSetRandomReward()
    {
        // The integer Random.Range excludes its max, so this yields 0, 1 or 2. The amounts are
        // 5000–7499, 200–299 and 2–3.
        int random = Random.Range(0, 3);
        switch (random)
        {
            case 0:
                RewardCount = Random.Range(5000, 7500);
                break;
            case 1:
                RewardCount = Random.Range(200, 300);
                break;
            case 2:
                RewardCount = Random.Range(2, 4);
                break;
        }
        // The roll is cast straight to RewardType, so RewardType's first three values must line up
        // with the cases above.
        currentRewardType = (RewardType)random;
    }

    //에디터에서 강제 보상.
    public IEnumerator SetRewarditems()
    {
        int value = (int)currentRewardType;
        SetOffAllRewardItems();
        // One WaitForSeconds is reused to release items 25 ms apart.
        WaitForSeconds wait = new WaitForSeconds(0.025f);

        for (int i = 0; i < rewardItemsList[value].Length; i++)
        {
            RewardDropItems DropItem = rewardItemsList[value][i];
            DropItem.gameObject.SetActive(true);
            // Items start at x from -500 to 500 and y from 350 to 450.
            DropItem.myRect.anchoredPosition = new Vector2(Random.Range(-500f, 500f), 350f + Random.Range(0f, 100f));
            DropItem.myRig.AddTorque(Random.Range(10f, 20f));
            // The impulse is zero or downward, up to 15 units.
            DropItem.myRig.AddForce(new Vector2(0f, Random.Range(0f, -15f)), ForceMode2D.Impulse);
            yield return wait;
        }
    }

    //AD성공시 쓸거.
    public void DoRewardDia()
    {
        StartCoroutine(RewardCoroutine(RewardType.DIA));
    }

    //AD성공시 쓸거.
    public void DoRewardPotions()
    {
        StartCoroutine(RewardCoroutine(RewardType.POTION));
    }

    private IEnumerator RewardCoroutine(RewardType type)
    {
        int value = (int)type;
        // Hides every group first, so only the chosen type's items fall.
        SetOffAllRewardItems();
        WaitForSeconds wait = new WaitForSeconds(0.025f);

        for (int i = 0; i < rewardItemsList[value].Length; i++)
        {
            RewardDropItems DropItem = rewardItemsList[value][i];
            DropItem.gameObject.SetActive(true);
            DropItem.myRect.anchoredPosition = new Vector2(Random.Range(-500f, 500f), 350f + Random.Range(0f, 100f));
            DropItem.myRig.AddTorque(Random.Range(10f, 20f));
            DropItem.myRig.AddForce(new Vector2(0f, Random.Range(0f, -15f)),ForceMode2D.Impulse);
            yield return wait;
        }
    }

    private void SetOffAllRewardItems()
    {
        for (int i = 0; i < RewardGolds.Length; i++)
        {
            RewardGolds[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < RewardDias.Length; i++)
        {
            RewardDias[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < RewardPotions.Length; i++)
        {
            RewardPotions[i].gameObject.SetActive(false);
        }
    }

    private void SetRandom()
    {
        // The float Random.Range can give any delay from 180 to 300 seconds; the counter restarts
        // at zero.
        RandomMaxTime = Random.Range(180f, 300f);
        currentMaxTime = 0f;
    }

}
