/*
 * Serialized starting values for one hero, edited as an asset: health, score and gold bonuses,
 * unlock price, name, and whether the hero is free. Only the free flag, the unlock price and the
 * name have setters.
 */
using UnityEngine;

public class CharacterInitialization : ScriptableObject
{
    [SerializeField]
    string heroName = "Zed";
    [SerializeField]
    bool isFreeCharacter;

    [SerializeField] int health;
    [SerializeField] float scoreBonus;
    [SerializeField] float goldBonus;
    [SerializeField] float unlockPrice;

    public int Health
    {
        get
        {
            return health;
        }
        
    }

    public float ScoreBonus
    {
        get
        {
            return scoreBonus;
        }
        
    }

    public float GoldBonus
    {
        get
        {
            return goldBonus;
        }
        
    }

    /// <summary>
    /// Setting IsFreeCharacter or UnlockPrice changes this asset instance, so every object holding
    /// a reference to it sees the new value.
    /// </summary>
    public bool IsFreeCharacter
    {
        get
        {
            return isFreeCharacter;
        }

        set
        {
            isFreeCharacter = value;
        }
    }

    public float UnlockPrice
    {
        get
        {
            return unlockPrice;
        }

        set
        {
            unlockPrice = value;
        }
    }

    public string HeroName
    {
        get
        {
            return heroName;
        }

        set
        {
            heroName = value;
        }
    }

}
