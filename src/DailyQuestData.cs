/*
 * Serializable record of the active daily quest, holding its ID and progress (both set to 0 by the
 * constructor) and a public list of daily quest units that starts unset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class DailyQuestData
{
    private int currentDailyQuestID;
    private int currentProgress;

    public List<DailyQuestUnit> listDailyQuest;


    public DailyQuestData() {

        this.currentDailyQuestID = 0;
        this.currentProgress = 0;
    }




    public int CurrentDailyQuestID { get => currentDailyQuestID; set => currentDailyQuestID = value; }
    public int CurrentProgress { get => currentProgress; set => currentProgress = value; }
}
