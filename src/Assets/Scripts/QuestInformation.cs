/*
 * Serializable quest data: name, opening cost, gold and diamond rewards, reward time and open
 * state.
 */
using System;

[System.Serializable]
public class QuestInformation
{
	public string QuestName;
	public int OpenCost = 0;
	public int RewardGold = 0;
	public int RewardDia = 0;
	public float RewardTime = 0;
	public bool isOpen = false;
}
