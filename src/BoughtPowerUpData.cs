/*
 * Keeps the player's bought power-up counts and the subset chosen to carry, saving through
 * GameInit's data manager after each change. Counts live in a dictionary keyed by power-up, and
 * every lookup first inserts a zero entry for an unseen key, so reads never throw but do grow the
 * map. A power-up can join the carry list only while its count is positive. Count changes also
 * dispatch a PowerUpChangedEvent so listeners can refresh.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BoughtPowerUpData
{    
    [System.Runtime.Serialization.OptionalField]
    [SerializeField]
    Dictionary<EPowerUp, int> powerUpData = new Dictionary<EPowerUp, int>();

    [System.Runtime.Serialization.OptionalField]
    [SerializeField]
    List<EPowerUp> carryPowerUps = new List<EPowerUp>();

    public List<EPowerUp> listBoughtPowerUp;

    public BoughtPowerUpData()
    {
        powerUpData = new Dictionary<EPowerUp, int>();
        carryPowerUps = new List<EPowerUp>();
    }



    #region Main Methods
    public List<EPowerUp> CarryPowerUps { get { return carryPowerUps;  } }

    public int GetPowerUpItemValue(EPowerUp powerUp)
    {
        if (!powerUpData.ContainsKey(powerUp))
        {
            powerUpData.Add(powerUp, 0);
        }

        return powerUpData[powerUp];
    }

    public void ModifyPowerUpItem(EPowerUp powerUp, int value)
    {
        if (!powerUpData.ContainsKey(powerUp))
        {
            powerUpData.Add(powerUp, 0);
        }

        powerUpData[powerUp] += value;

        // Counts never go negative: a stored 2 modified by -5 gives -3, which is reset to 0.
        if (powerUpData[powerUp] <= 0)
        {
            powerUpData[powerUp] = 0;
        }

        GameInit.Instance.GameDataManager.SaveBoughtPowerUpData();

        Common.Utilities.Singleton<GameEvent.EventDispatcher>.Instance.Dispatch(new PowerUpChangedEvent(powerUp, true, false));
    }

    public bool IsPowerUpAvailable(EPowerUp powerUp, int needCount =1)
    {
        if (!powerUpData.ContainsKey(powerUp))
        {
            powerUpData.Add(powerUp, 0);
        }

        return powerUpData[powerUp] >= needCount;
    }


    public bool IsCarryPowerUp(EPowerUp powerUp)
    {
        if (carryPowerUps.Contains(powerUp))
        {
            return true;
        }

        return false;
    }

    public void AddCarryPowerUp(EPowerUp powerUp)
    {
        // Only power-ups with at least one owned unit can be carried; this lookup also creates a
        // zero entry if the key is missing.
        if (this.GetPowerUpItemValue(powerUp) <= 0)
            return;
        
        // BinaryFormatter runs neither the constructor nor field initializers when deserializing,
        // so an optional field absent from older saved data arrives null here.
        if (carryPowerUps == null)
        {
            carryPowerUps = new List<EPowerUp>();
        }

        // The Contains check keeps the carry list free of duplicates.
        if (!carryPowerUps.Contains(powerUp))
        {
            carryPowerUps.Add(powerUp);
        }

        GameInit.Instance.GameDataManager.SaveBoughtPowerUpData();

    }

    public void RemoveCarryPowerUp(EPowerUp powerUp)
    {
        if (carryPowerUps.Contains(powerUp))
        {
            carryPowerUps.Remove(powerUp);
        }
        GameInit.Instance.GameDataManager.SaveBoughtPowerUpData();
    }

    public void ClearCarryPowerUp()
    {
        carryPowerUps.Clear();
        GameInit.Instance.GameDataManager.SaveBoughtPowerUpData();
    }

    #endregion
}
