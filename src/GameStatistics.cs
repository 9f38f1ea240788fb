/*
 * Serializable record of lifetime and per-run play counters, login and spin reward timestamps, and
 * analytics checkpoint flags. Most properties only read or write a field and leave saving to
 * callers, but CharacterUnlocked and UpdatePassStage2 save at once through GameInit's data
 * manager. GetData feeds main quests by mapping each quest kind to its counter. UpdatePassStage2
 * fires each play-time milestone analytics event at most once.
 */
using Firebase.Analytics;
using System;
using System.Collections.Generic;
using UnityEngine;




[Serializable]
public class GameStatistics
{
    /// <summary>
    /// Static, so it is not part of the serialized data.
    /// </summary>
    public static int dayPerWeek = 7;

    DateTime lastLogin;//login reward data

    /// <summary>
    /// Fields marked OptionalField may be missing from older saved data; they then deserialize to
    /// defaults: DateTime.MinValue dates, zero counts and false flags.
    /// </summary>
    [System.Runtime.Serialization.OptionalField]
    DateTime lastTimeSpinReward;

    [System.Runtime.Serialization.OptionalField]
    [SerializeField]
    DateTime lastTimeEnterSpin;

    [SerializeField]
    [System.Runtime.Serialization.OptionalField]
    DateTime serverTimeStamp;//login reward data

    [SerializeField]
    [System.Runtime.Serialization.OptionalField]
    private int currentLoginReward; //Login reward data


    [SerializeField]
    [System.Runtime.Serialization.OptionalField]
    private int currentClaimedLoginReward; //Login reward data


    [SerializeField]
    [System.Runtime.Serialization.OptionalField]
    private int totalPassStage2;

    /// <summary>
    /// Once set, each flag stays true, so UpdatePassStage2 sends its checkpoint event only the
    /// first time the threshold is reached.
    /// </summary>
    [SerializeField]
    [System.Runtime.Serialization.OptionalField]
    private bool isCheckHalfHour;

    [SerializeField]
    [System.Runtime.Serialization.OptionalField]
    private bool isCheck3Hour;
    
    [SerializeField]
    [System.Runtime.Serialization.OptionalField]
    private bool isCheck6Hour;

    #region Data Field
    private int highScore = 0;
    private int theLastScore;
    private int highStage = 0;
    private int enemyKilledAGame = 0;
    private int totalEnemyKilled = 0;
    private int bossKilled = 0;
    private int distanceRunAGame = 0;
    private int totalDistanceRun = 0;
    private int saveMeUsed = 0;
    private int powerUpUsed = 0;
    private int petMaxUpgraded = 0;
    private int characterMaxUpgraded = 0;
    /// <summary>
    /// Starts at 1, unlike the other counters, which start at 0.
    /// </summary>
    private int characterUnlocked = 1;
    private int petUnlocked = 0;

    //Support data
    [System.Runtime.Serialization.OptionalField]
    private int mainMenuReturnCounter = 0;
    #endregion

    #region Main Methods
    public GameStatistics()
    {
        lastLogin = new DateTime();
        lastTimeSpinReward = new DateTime();
        serverTimeStamp = new DateTime();
        // Starts at -1 rather than 0; each new DateTime() leaves its date at DateTime.MinValue.
        currentClaimedLoginReward = -1;
        lastTimeEnterSpin = new DateTime();
    }

    public int EnemyKilledAGame { get => enemyKilledAGame; set => enemyKilledAGame = value; }
    public int TotalEnemyKilled { get => totalEnemyKilled; set => totalEnemyKilled = value; }
    public int BossKilled { get => bossKilled; set => bossKilled = value; }
    public int DistanceRunAGame { get => distanceRunAGame; set => distanceRunAGame = value; }
    public int TotalDistanceRun { get => totalDistanceRun; set => totalDistanceRun = value; }
    public int SaveMeUsed { get => saveMeUsed; set => saveMeUsed = value; }
    public int PowerUpUsed { get => powerUpUsed; set => powerUpUsed = value; }
    public int PetMaxUpgraded { get => petMaxUpgraded; set => petMaxUpgraded = value; }
    public int CharacterMaxUpgraded { get => characterMaxUpgraded; set => characterMaxUpgraded = value; }
    public int PetUnlocked { get => petUnlocked; set => petUnlocked = value; }
    public int HighScore { get => highScore; set => highScore = value; }
    /// <summary>
    /// The only setter that saves immediately; the others leave persistence to the caller.
    /// </summary>
    public int CharacterUnlocked { get => characterUnlocked; set { characterUnlocked = value; GameInit.Instance.GameDataManager.SaveGameStatisticsData(); } }
    public DateTime LastLogin { get => lastLogin; set => lastLogin = value; }
    public int TheLastScore { get => theLastScore; set => theLastScore = value; }
    public int HighStage { get => highStage; set => highStage = value; }
    public int MainMenuReturnCounter { get => mainMenuReturnCounter; set => mainMenuReturnCounter = value; }

    public DateTime ServerTimeStamp { get => serverTimeStamp; set => serverTimeStamp = value; }
    public int CurrentLoginReward { get => currentLoginReward; set => currentLoginReward = value; }

    public DateTime LastTimeSpinReward { get => lastTimeSpinReward; set => lastTimeSpinReward = value; }
    public int CurrentClaimedLoginReward { get => currentClaimedLoginReward; set => currentClaimedLoginReward = value; }
    public DateTime LastTimeEnterSpin { get => lastTimeEnterSpin; set => lastTimeEnterSpin = value; }

    #endregion

    #region Sub Methods
    //Main quest - if new data is added please add to this
    public int GetData(EMainQuest eMainQuest)
    {
        // Maps each main quest kind to the counter it measures; kinds without a case get 0, so a
        // quest kind needs a case here to show any progress.
        switch (eMainQuest)
        {
            case EMainQuest.DISTANCEAGAME:
                return this.DistanceRunAGame;

            case EMainQuest.TOTALDISTANCE:
                return this.TotalDistanceRun;

            case EMainQuest.KILLAGAME:
                return this.EnemyKilledAGame;

            case EMainQuest.TOTALKILL:
                return this.TotalEnemyKilled;

            case EMainQuest.UNLOCKCHARACTER:
                return this.CharacterUnlocked;

            case EMainQuest.UNLOCKPET:
                return this.petUnlocked;

            case EMainQuest.UPGRADEPETMAX:
                return this.petMaxUpgraded;

            case EMainQuest.KILLBOSS:
                return this.bossKilled;

            default:
                return 0;
        }
    }

    public void UpdatePassStage2(int count = 1)
    {
        // The milestones at 10, 60 and 120 passes are checked independently, so one call can cross
        // several: a total of 5 plus a count of 60 gives 65 and sends both check_halfhour and
        // check_3hour.
        totalPassStage2 += count;
        if (!isCheckHalfHour && totalPassStage2 >= 10)
        {
            // Each milestone is reported to both AppsFlyer and the analytics manager before its
            // flag is set.
            AppsFlyer.trackRichEvent("check_halfhour", new Dictionary<string, string>());
            AnalyticsManager.LogCheckPointEvent("check_halfhour");
            isCheckHalfHour = true;
        }
        if (!isCheck3Hour && totalPassStage2 >= 60)
        {
            AppsFlyer.trackRichEvent("check_3hour", new Dictionary<string, string>());
            AnalyticsManager.LogCheckPointEvent("check_3hour");
            isCheck3Hour = true;
        }
        if (!isCheck6Hour && totalPassStage2 >= 120)
        {
            AppsFlyer.trackRichEvent("check_6hour", new Dictionary<string, string>());
            AnalyticsManager.LogCheckPointEvent("check_6hour");
            isCheck6Hour = true;
        }

        // Saves even when no milestone was reached, so the running total persists.
        GameInit.Instance.GameDataManager.SaveGameStatisticsData();
    }
    #endregion
}
