/*
 * Sends gameplay, ad and purchase events to analytics backends. Most static methods build a
 * one-parameter payload and post the same event name to both Unity Analytics and Firebase, and
 * purchases go only to AppsFlyer. The MonoBehaviour part runs in Awake: it enables Firebase
 * collection, initialises or activates the Facebook SDK, and hooks scene loads so that every
 * loaded scene is reported through Scene_View. The static string fields hold event and parameter
 * names shared by both backends, so renaming one changes the event in both places.
 * OnApplicationPause forwards the pause state to IronSource.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using Firebase.Analytics;
using UnityEngine.SceneManagement;

public class AnalyticsManager : MonoBehaviour
{
    /// <summary>
    /// Event name for rewarded ad views, posted by LogAdsShowSuccess with the placement under
    /// adsParameterName.
    /// </summary>
    private static String adsEventName = "watch_vod";

    /// <summary>
    /// Event name for interstitial views, posted by LogInterAdsShowSuccess with the same source key
    /// that rewarded views use.
    /// </summary>
    private static String watch_inter = "watch_inter";

    private static String adsParameterName = "source";
    public static String adsSaveMe = "SaveMe";
    public static String adsDaily = "DailyRewardx2";
    public static String adsFreeGold = "FreeGold";
    public static String adsFreeStamina = "FreeStamina";
    public static String adsEndGame = "EndGameBonus";
    public static String interAdsEndGame = "EndGame";
    public static String adsSpin = "Spin";
    public static String adsTowerFortune = "TowerFortune";

    /// <summary>
    /// Event name for LogLevelArchieved. The level field below serves both as the parameter key and
    /// as the text prefix of the value.
    /// </summary>
    private static String levelAchieved = "LevelAchieved";
    private static String level = "level";

    private static String goldCollectedEventName = "gold_collected";
    private static String goldCollectedParameter = "gold";

    private static String useGoldSaveMeEventName = "save_me_by_gold";
    private static String useGoldSaveMeParameter = "result";

    private static String unlockHeroEventName = "unlock_hero";
    private static String hero_name_Parameter = "hero_name";

    private static String powerUpEventName = "power_up";
    private static String powerUpParameter = "item";

    private static String clickInter = "click_inter";
    
    /// <summary>
    /// There is one event name per stage, and each LogTimePassStageN posts its matching name with a
    /// time parameter.
    /// </summary>
    private static String passStage1 = "pass_stage_1";
    private static String passStage2 = "pass_stage_2";
    private static String passStage3 = "pass_stage_3";
    private static String passStage4 = "pass_stage_4";
    private static String passStage5 = "pass_stage_5";
    private static String passStage6 = "pass_stage_6";
    private static String time = "time";
    
    private static string end_game = "end_game";
    private static string check_point = "check_point";
    
    /// <summary>
    /// Scene_View uses this as both the event name and the parameter key.
    /// </summary>
    private static string scene_view = "scene_view";
    private void Awake()
    {
        // Firebase collection is switched on before the scene-load hook below can log anything.
        InitFireBase();
        // FB.Init completes asynchronously, so on first launch activation happens in InitCallback
        // rather than here.
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }

        // Every scene loaded after Awake is logged as a scene_view event that carries the scene's
        // name.
        SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;
    }

    private void SceneManagerOnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
    {
        Scene_View(scene.name);
    }

    public void InitFireBase()
    {
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
    }
    
    /// <summary>
    /// Activation is sent only if initialisation actually completed when the callback runs.
    /// </summary>
    private void InitCallback ()
    {
        if (FB.IsInitialized) {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
    }

    private void OnHideUnity (bool isGameShown)
    {
    }

    public static void OnClickMainMenuAnalytic(String label)
    {
    }

    /// <summary>
    /// Logs the result string of a gold-funded revive under the result key. Unity receives a
    /// dictionary, and Firebase receives the single name/value overload.
    /// </summary>
    public static void UseGoldSaveMe(string result)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict[useGoldSaveMeParameter] = result;
        
        UnityEngine.Analytics.Analytics.CustomEvent(useGoldSaveMeEventName, dict);
        Firebase.Analytics.FirebaseAnalytics.LogEvent(useGoldSaveMeEventName, useGoldSaveMeParameter, result);
    }

    /// <summary>
    /// Called for every loaded scene. For example, loading a scene named Menu sends scene_view with
    /// the parameter scene_view = Menu to both backends.
    /// </summary>
    public static void Scene_View(string scene)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict[scene_view] = scene;
        
        UnityEngine.Analytics.Analytics.CustomEvent(scene_view, dict);
        Firebase.Analytics.FirebaseAnalytics.LogEvent(scene_view, scene_view, scene);
    }

    public static void SendEvent(String category, String action, String label)
    {
    }

    public static void UnlockHero(int heroID)
    {
        // Looks up the hero's display name from the game data, so the event carries a name rather
        // than the numeric id.
        string hero = GameInit.Instance.GameDataManager.GetCharacterInitialization(heroID).HeroName;
        
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict[hero_name_Parameter] = hero;
        
        UnityEngine.Analytics.Analytics.CustomEvent(unlockHeroEventName, dict);
        // The Firebase key is the literal hero_name, which equals hero_name_Parameter. Changing
        // only one of them would give the two backends different keys.
        Firebase.Analytics.FirebaseAnalytics.LogEvent(unlockHeroEventName, new Parameter("hero_name", hero));
    }

    public static void PowerUp(string powerup)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(powerUpEventName, new Dictionary<string, object>
        {
            {powerUpParameter, powerup}
        });
        Firebase.Analytics.FirebaseAnalytics.LogEvent(powerUpEventName, powerUpParameter, powerup);
    }

    public static void SendEvent(String category, String action, String label, long value)
    {
    }

    public static void GoldCollected(int totalGold)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(goldCollectedEventName, new Dictionary<string, object>
        {
            {goldCollectedParameter, totalGold}
        });
        // Firebase receives the gold total as an integer parameter, not as a string like the
        // stage-time events.
        Firebase.Analytics.FirebaseAnalytics.LogEvent(goldCollectedEventName, goldCollectedParameter, totalGold);
    }

    /// <summary>
    /// Only Firebase receives this event, and the time is sent as a long under the key time.
    /// </summary>
    public static void TimeAMatch(long time)
    {
        Firebase.Analytics.FirebaseAnalytics.LogEvent("time_a_match", "time", time);
    }

    /// <summary>
    /// Forwards Unity's pause and resume to the IronSource agent.
    /// </summary>
    private void OnApplicationPause(bool isPaused)
    {
        IronSource.Agent.onApplicationPause(isPaused);
    }

    public static void LogAdsShowSuccess(string position)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(adsEventName, new Dictionary<string, object>
        {
            { adsParameterName, position }
        });
        Firebase.Analytics.FirebaseAnalytics.LogEvent(adsEventName, new Parameter(adsParameterName, position));
    }

    public static void LogInterAdsShowSuccess(string position)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(watch_inter, new Dictionary<string, object>
        {
            { adsParameterName, position }
        });
        Firebase.Analytics.FirebaseAnalytics.LogEvent(watch_inter, new Parameter(adsParameterName, position));
    }
        
    /// <summary>
    /// The value is the text level joined to the id. For example, levelId 5 sends level = level5 to
    /// both backends.
    /// </summary>
    public static void LogLevelArchieved(int levelId)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(levelAchieved, new Dictionary<string, object>
        {
            {level, level + levelId}
        });
        Firebase.Analytics.FirebaseAnalytics.LogEvent(levelAchieved, new Parameter(level, level + levelId));
    }
    
    /// <summary>
    /// Sends a purchase to AppsFlyer only. Every value, revenue included, is passed as a string
    /// under the af_ keys.
    /// </summary>
    public static void InappPurchaseSuccess(string contenID, string contentType, string revenue, string currency)
    {
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues["af_content_id"] = contenID;
        eventValues["af_content_type"] = contentType;
        eventValues["af_revenue"] = revenue;
        eventValues["af_currency"] = currency;

        AppsFlyer.trackRichEvent("af_purchase", eventValues);
    }

    /// <summary>
    /// Sends click_inter with no parameters to both backends.
    /// </summary>
    public static void LogClickInterAds ()
    {
        UnityEngine.Analytics.Analytics.CustomEvent(clickInter);
        Firebase.Analytics.FirebaseAnalytics.LogEvent(clickInter);

    }
    
    /// <summary>
    /// The stage time is converted to a string before sending, so a time of 42 arrives as the text
    /// 42 rather than a number.
    /// </summary>
    public static void LogTimePassStage1 (int time)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(passStage1, new Dictionary<string, object>
        {
            {AnalyticsManager.time, time.ToString()}
        });
        Firebase.Analytics.FirebaseAnalytics.LogEvent(passStage1, new Parameter(AnalyticsManager.time, time.ToString()));
    }
    
    /// <summary>
    /// Logs the same way as stage 1, then updates the stage-2 statistic in the game data.
    /// </summary>
    public static void LogTimePassStage2 (int time)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(passStage2, new Dictionary<string, object>
        {
            {AnalyticsManager.time, time.ToString()}
        });
        Firebase.Analytics.FirebaseAnalytics.LogEvent(passStage2, new Parameter(AnalyticsManager.time, time.ToString()));

        // Passes 1 to UpdatePassStage2 on every call, after both analytics events are sent.
        GameInit.Instance.GameDataManager.GameStatistics.UpdatePassStage2(1);
    }
    
    public static void LogTimePassStage3 (int time)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(passStage3, new Dictionary<string, object>
        {
            {AnalyticsManager.time, time.ToString()}
        });
        Firebase.Analytics.FirebaseAnalytics.LogEvent(passStage3, new Parameter(AnalyticsManager.time, time.ToString()));
    }
    
    public static void LogTimePassStage4 (int time)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(passStage4, new Dictionary<string, object>
        {
            {AnalyticsManager.time, time.ToString()}
        });
        Firebase.Analytics.FirebaseAnalytics.LogEvent(passStage4, new Parameter(AnalyticsManager.time, time.ToString()));
    }
    
    public static void LogTimePassStage5 (int time)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(passStage5, new Dictionary<string, object>
        {
            {AnalyticsManager.time, time.ToString()}
        });
        Firebase.Analytics.FirebaseAnalytics.LogEvent(passStage5, new Parameter(AnalyticsManager.time, time.ToString()));
    }
    
    public static void LogTimePassStage6 (int time)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(passStage6, new Dictionary<string, object>
        {
            {AnalyticsManager.time, time.ToString()}
        });
        Firebase.Analytics.FirebaseAnalytics.LogEvent(passStage6, new Parameter(AnalyticsManager.time, time.ToString()));
    }
    
    /// <summary>
    /// Logs the end-of-game time as a string, the same way as the stage events.
    /// </summary>
    public static void LogTimeEndGame (int time)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(end_game, new Dictionary<string, object>
        {
            {AnalyticsManager.time, time.ToString()}
        });
        Firebase.Analytics.FirebaseAnalytics.LogEvent(end_game, new Parameter(AnalyticsManager.time, time.ToString()));
    }
    
    
    
    /// <summary>
    /// The caller's string becomes the event name itself, so it must already satisfy both backends'
    /// event-name rules.
    /// </summary>
    public static void LogCheckPointEvent(string checkPointName)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(checkPointName);
        Firebase.Analytics.FirebaseAnalytics.LogEvent(checkPointName);
    }
    
    /// <summary>
    /// Unity receives the bool itself, while Firebase receives result.ToString(), which is True or
    /// False.
    /// </summary>
    public static void LogShowWalloffer(bool result)
    {
        UnityEngine.Analytics.Analytics.CustomEvent("Show_Walloffer", new Dictionary<string, object>
        {
            {"result", result}
        });
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Show_Walloffer", new Parameter("result", result.ToString()));
    }
}
