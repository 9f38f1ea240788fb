/*
 * Serializable spin wheel state holding the refreshes left and the chosen rewards. The fields have
 * no initializers, so InitData must run on fresh data to create the list and set the refreshes to
 * MAX_SPIN_REFRESH.
 */
using System;
using System.Collections.Generic;
using GameEvents;
using UnityEngine;

[Serializable]
public class SpinData
{
    #region Member Field 

    int availableRefresh;
    List<SpinWheel.Model.SelectedSpinReward> selectedSpinRewards;

    #endregion

    #region Member Properties

    public int AvailableRefresh { get => availableRefresh;}

    public void InitData()
    {
        this.selectedSpinRewards = new List<SpinWheel.Model.SelectedSpinReward> {};
        this.availableRefresh = GameConfig.MAX_SPIN_REFRESH;
    }
    public List<SpinWheel.Model.SelectedSpinReward> SelectedSpinRewards { get => selectedSpinRewards; set 
        {
            // Copies the given rewards into a new list, so later changes to the caller's list
            // don't reach the stored one.
            selectedSpinRewards = new List<SpinWheel.Model.SelectedSpinReward>();
            foreach(SpinWheel.Model.SelectedSpinReward reward in value)
            {
                selectedSpinRewards.Add(reward);
            }
            
        } 
    }
    #endregion

    #region Main Methods
    public void ModifyAvailableRefresh(int value)
    {
        // Clamped to 0..MAX_SPIN_REFRESH: 4 + 3 gives 5, and 1 - 2 gives 0.
        availableRefresh = Mathf.Clamp(availableRefresh + value, 0, GameConfig.MAX_SPIN_REFRESH);
    }
    #endregion

}
