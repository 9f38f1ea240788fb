/*
 * Holds the choices for the next game (hero id, pet id, mode and game counter) plus fixed video
 * gold and stamina rewards that can only be set in the inspector. ClearData returns the choices to
 * their defaults.
 */
using UnityEngine;

public class GameplayConstructor : ScriptableObject
{
    [SerializeField]
    int heroID;
    [SerializeField]
    int petID;
    [SerializeField]
    int gameCounter;
    [SerializeField]
    GameMode gameMode;

    [SerializeField]
    int videoGoldReward = 500;

    [SerializeField]
    int videoStaminaReward = 3;

    public int HeroID
    {
        get
        {
            return heroID;
        }

        set
        {
            heroID = value;
        }
    }

    public int PetID
    {
        get
        {
            return petID;
        }

        set
        {
            petID = value;
        }
    }

    public int GameCounter
    {
        get
        {
            return gameCounter;
        }

        set
        {
            gameCounter = value;
        }
    }

    public GameMode GameMode
    {
        get
        {
            return gameMode;
        }

        set
        {
            gameMode = value;
        }
    }

    public int VideoGoldReward
    {
        get
        {
            return videoGoldReward;
        }
    }


    public int VideoStaminaReward
    {
        get
        {
            return videoStaminaReward;
        }
    }

    public void ClearData()
    {
        heroID = 0;
        // petID resets to -1 rather than 0, unlike heroID, and gameCounter restarts at 1.
        petID = -1;
        gameMode = GameMode.NORMAL;
        gameCounter = 1;
    }
}
