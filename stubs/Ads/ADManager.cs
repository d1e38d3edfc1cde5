// Stand-in for the ad service (ADManager): shows no ad; each rewarded video reports itself
// finished at once and hands its reward to the game's own code.
using UnityEngine;

public class ADManager : MonoBehaviour
{
    const int ShopVideoPotions = 2;

    /// <summary>
    /// 보상 몬스터 광고
    /// </summary>
    public void ShowRewardADS()
    {
        Debug.Log("ADManager: rewarded video finished (reward monster)");
        RewardActionManager reward = RewardActionManager.Instance;
        switch (reward.currentRewardType)
        {
            case RewardType.GOLD:
                DataManager.SetCoin(true, reward.RewardCount);
                break;
            case RewardType.DIA:
                DataManager.SetDia(true, reward.RewardCount);
                break;
            case RewardType.POTION:
                DataManager.SetPotion(true, reward.RewardCount);
                break;
        }
        SoundManager.Instacne.OnRewardSuccess();
        reward.SetMobObject(false);
        reward.StartCoroutine(reward.SetRewarditems());
    }

    /// <summary>
    /// 상점 광고 : 포션 보상 후 3분 타이머
    /// </summary>
    public void ShowRewardADSInInappShop()
    {
        Debug.Log("ADManager: rewarded video finished (shop)");
        DataManager.SetPotion(true, ShopVideoPotions);
        SoundManager.Instacne.OnRewardSuccess();
        RewardActionManager.Instance.DoRewardPotions();
        InappManager.Instance.DoCountTimer();
    }
}
