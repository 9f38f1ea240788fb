/*
 * Asset holding the daily login rewards as a list, and it can be created from the editor's Create
 * menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class DailyLoginReward : ScriptableObject
{
    public List<SDailyLoginRewardUnit> listReward;
}
