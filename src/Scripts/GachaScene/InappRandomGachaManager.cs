/*
 * Rolls and shows a random monster from one of six races, then fills in its stars and name.
 * SetEnable hides every object, rolls a slot in the race's index table, shows the object at that
 * slot, spawns the mob through MixManager and reads its Monster component. The roll helpers pass
 * the chosen slot to SetEnable through the shared tempMobIndex field.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class InappRandomGachaManager : MonoBehaviour
{

    private int[] RED_INDEX = { 18, 24, 30, 36, 42, 48 };
    private int[] YELLOW_INDEX = { 19, 25, 31, 37, 43, 49 };
    private int[] GREEN_INDEX = { 20, 26, 32, 38, 44, 50 };
    private int[] BROWN_INDEX = { 21, 27, 33, 39, 45, 51 };
    private int[] PURPLE_INDEX = { 22, 28, 34, 40, 46, 52 };
    private int[] BLUE_INDEX = { 23, 29, 35, 41, 47, 53 };

    private StarBox myStarBox;

    public Text myNameText;


    public Transform[] Race_1_Objs;
    public Transform[] Race_2_Objs;
    public Transform[] Race_3_Objs;
    public Transform[] Race_4_Objs;
    public Transform[] Race_5_Objs;
    public Transform[] Race_6_Objs;




    List<Transform[]> RaceList = new List<Transform[]>();
    List<int[]> indexList = new List<int[]>();
    int tempMobIndex;

    private void Awake()
    {
        // Race arrays and index tables are added in matching order, so one race index picks both;
        // they must be filled before SetOffAll walks them.
        RaceList.Add(Race_1_Objs);
        RaceList.Add(Race_2_Objs);
        RaceList.Add(Race_3_Objs);
        RaceList.Add(Race_4_Objs);
        RaceList.Add(Race_5_Objs);
        RaceList.Add(Race_6_Objs);

        indexList.Add(RED_INDEX);
        indexList.Add(YELLOW_INDEX);
        indexList.Add(GREEN_INDEX);
        indexList.Add(BROWN_INDEX);
        indexList.Add(PURPLE_INDEX);
        indexList.Add(BLUE_INDEX);



        SetOffAll();

        myStarBox = GetComponent<StarBox>();

    }


    public void SetEnable(int index)
    {
        SetOffAll();

        // This call also sets tempMobIndex, which the next line reads. Example: race 2, roll 50
        // and coin 0 give slot 2, mob 32 and Race_3_Objs[2].
        int mobIndex = ReturnMobIndex(index);

        RaceList[index][tempMobIndex].gameObject.SetActive(true);

        int mobsArrayIndex = mobIndex - Enums.MinusLevel1MobsIndex;

        MixManager.Instance.SpawnByIndex(mobIndex);

        // The Monster is looked up at the mob's offset into Mobs, not at the raw mob index.
        Monster myMonster = MixManager.Instance.Mobs[mobsArrayIndex].GetComponent<Monster>();

        myStarBox.SetStars(myMonster.myStarLevel);
        myNameText.text = myMonster.myName;
    }


    public void SetDisable()
    {
        SetOffAll();
        gameObject.SetActive(false);
    }


    void SetOffAll()
    {
        for (int i = 0; i < RaceList.Count; i++)
        {
            for (int j = 0; j < RaceList[i].Length; j++)
            {
                RaceList[i][j].gameObject.SetActive(false);
            }
        }
    }


    private int ReturnMobIndex(int raceIndex)
    {

        // The roll runs from 0 to 99, so slots 0-1 come up 40% of the time, slots 2-3 35% and
        // slots 4-5 25%.
        int percent = Random.Range(0, 100);
        int mobIndex = 0;

        if (percent < 40)
        {
            mobIndex = indexList[raceIndex][return3StarIndex()];
        }
        else if (percent >= 40 && percent < 75)
        {
            mobIndex = indexList[raceIndex][return4StarIndex()];
        }

        else
        {

            mobIndex = indexList[raceIndex][return5StarIndex()];
        }

        return mobIndex;
    }



    int return3StarIndex()
    {
        // Random.Range(0, 2) gives 0 or 1, a coin flip between this tier's two slots.
        int playIndex = Random.Range(0, 2).Equals(0) ? 0 : 1;
        tempMobIndex = playIndex;
        return playIndex;
    }


    int return4StarIndex()
    {
        int playIndex = Random.Range(0, 2).Equals(0) ? 2 : 3;
        tempMobIndex = playIndex;
        return playIndex;
    }

    int return5StarIndex()
    {
        int playIndex = Random.Range(0, 2).Equals(0) ? 4 : 5;
        tempMobIndex = playIndex;
        return playIndex;
    }
}
