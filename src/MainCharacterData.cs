/*
 * Character stats: health, gold and score bonus factors, a skill array with four slots by default,
 * and factors that lengthen skill durations and shorten cooldowns. Score bonuses are added per
 * named source and also raise the total score factor. SetFinalSkillIndex applies the skill factors
 * to the skills, and ResetData sets everything back to zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainCharacterData : ScriptableObject
{
    [System.Serializable]
    public struct SScoreSourceBonus
    {
        public string sourceName;
        public float bonusFactor;
    }

    [SerializeField] int health = 4;
    [SerializeField] float goldBonusFactor;
    [SerializeField] float scoreBonusFactor;
    [SerializeField] SkillData[] listSkill = new SkillData[4];

    [SerializeField] float reduceCoolDownFactor;
    [SerializeField] float increaseDurationFactor;

    public List<SScoreSourceBonus> listScoreSourceBonus = new List<SScoreSourceBonus>();

    public int Health
    {
        get
        {
            return health;
        }

        set
        {
            health = value;
        }
    }

    public float GoldBonusFactor
    {
        get
        {
            return goldBonusFactor;
        }

        set
        {
            goldBonusFactor = value;
        }
    }

    public float ScoreBonusFactor
    {
        get
        {
            return scoreBonusFactor;
        }

        set
        {
            scoreBonusFactor = value;
        }
    }

    public SkillData[] ListSkill
    {
        get
        {
            return listSkill;
        }

        set
        {
            listSkill = value;
        }
    }

    public float ReduceCoolDownFactor
    {
        get
        {
            return reduceCoolDownFactor;
        }

        set
        {
            reduceCoolDownFactor = value;
        }
    }

    public float IncreaseDurationFactor
    {
        get
        {
            return increaseDurationFactor;
        }

        set
        {
            increaseDurationFactor = value;
        }
    }

    public void AddScoreSourceBonus(string sourceName, float value)
    {
        // Each call appends a record even when the source name already exists, and adds the value
        // into scoreBonusFactor, so the factor is the sum of all additions since the last
        // ResetData.
        SScoreSourceBonus bonus;
        bonus.sourceName = sourceName;
        bonus.bonusFactor = value;

        listScoreSourceBonus.Add(bonus);
        scoreBonusFactor += value;
    }

    /// <summary>
    /// The skills are multiplied in place, so calling this twice applies the factors twice. For
    /// example, duration 10 with an increase factor of 0.2 becomes 12, and cooldown 20 with a
    /// reduce factor of 0.25 becomes 15.
    /// </summary>
    public void SetFinalSkillIndex()
    {
        for (int i = 0; i < listSkill.Length; i++)
        {
            listSkill[i].Duration = listSkill[i].Duration * (1 + IncreaseDurationFactor);
            listSkill[i].Cooldown = listSkill[i].Cooldown * (1 - ReduceCoolDownFactor);

            if (i == 0) //only the first skill has these limits
            {
                // A zero cooldown, including one produced by a reduce factor of 1, falls back to
                // 0.3.
                if (listSkill[i].Cooldown == 0)
                {
                    listSkill[i].Cooldown = 0.3f;
                }
            }
            else
            {
                // Because ResetData zeroes both values, every skill after the first ends up with
                // duration 12 and cooldown 50 when this runs on reset data.
                if (listSkill[i].Duration == 0)
                    listSkill[i].Duration = 12f;
                if (listSkill[i].Cooldown == 0)
                    listSkill[i].Cooldown = 50f;
            }

        }
    }

    public void ResetData()
    {
        health = 0;
        goldBonusFactor = 0;
        scoreBonusFactor = 0;

        reduceCoolDownFactor = 0;
        increaseDurationFactor = 0;

        for (int i = 0; i < ListSkill.Length; i++)
        {
            ListSkill[i].Cooldown = 0;
            ListSkill[i].Duration = 0;
        }

        listScoreSourceBonus.Clear();
    }
}
