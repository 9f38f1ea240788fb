/*
 * Serializable list of main quest statuses, each pairing a quest kind with its current target
 * index.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class MainQuestData
{
    public List<SMainQuestStatus> listMainQuestStatus;
   
}


[Serializable]
public struct SMainQuestStatus
{    
    public EMainQuest eMainQuest;
    int currentTargetIndex;

    public int CurrentTargetIndex { get => currentTargetIndex; set => currentTargetIndex = value; }
}
