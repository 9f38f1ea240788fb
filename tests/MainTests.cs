// Jobs M1-M11: the menu side as the "Main" scene of the start holds it, plus the public calls nothing in the code
// makes (spin data, reward shower, inventory, leaderboard requests, daily quest time and refresh).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Common.Utilities;
using Firebase.Analytics;
using GameEvent;
using GameEvents;
using Gameplay;
using GooglePlayGames;
using Inventory;
using LeaderBoardSystem.Models;
using RenmeRia;
using SpinWheel.Model;
using TowerFortune;
using UI;
using UI.Common.Popups;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MainTests : GameTest
{
    const string Board = "LEADERBOARD_ID_PLACEHOLDER";

    static BinaryDataManager Data => GameInit.Instance.GameDataManager;
    static PlayerInGameAsset Asset => Data.PlayerInGameAsset;
    static DailyQuestManager Quests => GameInit.Instance.DailyQuestManager;
    static Transform MainCanvas => GameMainCanvas.Instance;
    static string Shown(string text) => Build.Find<Text>(text).text;
    static string SavePath(string file) => Path.Combine(Application.persistentDataPath, file);

    static void LoadMain()
    {
        SceneManager.LoadScene("Main");
        Host.Frames(2);
    }

    /// <summary>The user closes the app (OnApplicationQuit) and starts it again on the same save folder.</summary>
    static void Restart()
    {
        Application.Quit();
        Host.Reset();
        ApplicationHandler.IsAllowBack = true;
        Game.Register();
        LoadMain();
    }

    static Item Reward(AssetId id, int value) => new Item { itemType = ItemType.Asset, id = id, value = value };
    static Item Reward(EPowerUp id, int value) => new Item { itemType = ItemType.PowerUp, PowerUpId = id, value = value };

    static Transform Popup(string name) => MainCanvas.Find(name + "(Clone)");

    static string[] SlotValues(Transform popup) => popup.Find("Rewards").GetComponentsInChildren<Text>()
        .Where(t => t.name == "Value").Select(t => t.text).ToArray();

    [Fact]
    public void M1_SaveDataSurvivesRestart()
    {
        LoadMain();
        foreach (string file in new[] { "playerInGameAsset.dat", "gameStatistics.dat", "boughtPowerUpData.dat", "dailyQuestData.dat" })
        {
            Assert.True(File.Exists(SavePath(file)), file);
        }
        Assert.Equal((GameConfig.INIT_GOLD, GameConfig.INIT_STAMINA, GameConfig.INIT_CHIP, GameConfig.INIT_GEM), (Asset.Gold, Asset.Stamina, Asset.Chip, Asset.Gem));

        Asset.ModifyAsset(AssetId.GOLD_ID, 250, true);
        Asset.ModifyAsset(AssetId.STAMINA_ID, -2, true);
        Data.BoughtPowerUpData.ModifyPowerUpItem(EPowerUp.JETPACK, 3);
        Data.GameStatistics.HighScore = 4321;
        Restart();

        Assert.Equal("1250", Shown("Gold"));
        Assert.Equal("3/5", Shown("Stamina"));
        Assert.Equal("3", Shown("JETPACK"));
        Assert.Equal(4321, Data.GameStatistics.HighScore);
    }

    [Fact]
    public void M2_CountersShowRedrawAndFlash()
    {
        LoadMain();
        var expected = new Dictionary<string, string> { ["Gold"] = "1000", ["Gem"] = "100", ["Stamina"] = "5/5", ["Chip"] = "10/10",
            ["Headstone"] = "0", ["Hotdog"] = "0", ["IceStone"] = "0", ["FireTail"] = "0", ["DogBone"] = "0", ["MAGNET"] = "0", ["DOUBLEGOLD"] = "0", ["JETPACK"] = "0" };
        foreach (var e in expected) Assert.Equal(e.Value, Shown(e.Key));

        Asset.ModifyAsset(AssetId.GEM_ID, -30, true);
        Data.BoughtPowerUpData.ModifyPowerUpItem(EPowerUp.MAGNET, 2);
        Assert.Equal("70", Shown("Gem"));
        Assert.Equal("2", Shown("MAGNET"));

        Singleton<EventDispatcher>.Instance.Dispatch(new AssetInvaidWarning(AssetId.GEM_ID));
        Host.Frame();
        Assert.True(Build.Find<Text>("Gem").color.g < 0.9f, "the gem counter turns red");
        Assert.Equal(Color.white, Build.Find<Text>("Gold").color);
        Host.Seconds(0.5f);
        Assert.Equal(Color.white, Build.Find<Text>("Gem").color);
    }

    [Fact]
    public void AssetChangesAreClampedSavedAndRedrawnByTheirEvents()
    {
        LoadMain();
        var events = new List<AssetChangedEvent>();
        Singleton<EventDispatcher>.Instance.AddListener<AssetChangedEvent>(events.Add);

        Asset.ModifyAsset(AssetId.STAMINA_ID, 10, true);
        Asset.ModifyAsset(AssetId.CHIP_ID, -15, true);
        Asset.ModifyAsset(AssetId.GOLD_ID, -5000, true);
        Assert.Equal((5, 0, 0), (Asset.Stamina, Asset.Chip, Asset.Gold));
        Assert.Equal(new[] { AssetId.STAMINA_ID, AssetId.CHIP_ID, AssetId.GOLD_ID }, events.Select(e => e.AssetId));
        Assert.Equal(("5/5", "0/10", "0"), (Shown("Stamina"), Shown("Chip"), Shown("Gold")));

        // Not to be shown at once: the counter keeps the old number until a view refresh.
        Asset.ModifyAsset(AssetId.GOLD_ID, 100, false);
        Assert.Equal("0", Shown("Gold"));
        Singleton<EventDispatcher>.Instance.Dispatch(new AssetChangedEvent(AssetId.GEM_ID, true, true));
        Assert.Equal("100", Shown("Gold"));

        // A hidden counter misses the change and catches up when shown.
        GameObject gold = Build.Find<Text>("Gold").gameObject;
        gold.SetActive(false);
        Asset.ModifyAsset(AssetId.GOLD_ID, 50, true);
        Assert.Equal("100", gold.GetComponent<Text>().text);
        gold.SetActive(true);
        Assert.Equal("150", gold.GetComponent<Text>().text);

        Data.BoughtPowerUpData.ModifyPowerUpItem(EPowerUp.DOUBLEGOLD, -4);
        Assert.Equal("0", Shown("DOUBLEGOLD"));
        Restart();
        Assert.Equal(("150", "5/5", "0/10"), (Shown("Gold"), Shown("Stamina"), Shown("Chip")));
    }

    static List<EDailyQuest> Chain() => Quests.DailyQuestData.listDailyQuest.Select(q => q.eDailyQuest).ToList();

    /// <summary>Local noon of a June 2030 day, in server seconds.</summary>
    static long Noon(int day) => new DateTimeOffset(new DateTime(2030, 6, day, 12, 0, 0, DateTimeKind.Local)).ToUnixTimeSeconds();

    static void FetchServerTime()
    {
        var done = false;
        Quests.StartCoroutine(Wrap(Quests.GetTimeServer(), () => done = true));
        Assert.True(Stubs.Net.HostMap.WaitIdle());
        Assert.True(Until(() => done, 10));
    }

    static System.Collections.IEnumerator Wrap(System.Collections.IEnumerator inner, Action after)
    {
        yield return inner;
        after();
    }

    [Fact]
    public void M3_DailyQuestsChosenKeptAndRefreshedAfterTheDayBoundary()
    {
        using (new TestServer(Noon(10)))
        {
            LoadMain();
            List<EDailyQuest> chain = Chain();
            Assert.Equal(Enum.GetValues(typeof(EDailyQuest)).Length, chain.Distinct().Count());
            Assert.Equal(ScriptableObjectData.ManualDailyQuest.listDailyQuest.Select(q => q.eDailyQuest).Where(q => q != chain[0]), chain.Skip(1));

            FetchServerTime();
            Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(Noon(10)).LocalDateTime, Quests.currentTime, TimeSpan.FromSeconds(30));
            FetchServerTime();
            Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(Noon(10)).LocalDateTime, Quests.currentTime, TimeSpan.FromSeconds(30));
            Quests.RefreshDailyQuest(Quests.currentTime);
            Assert.Equal(new DateTime(2030, 6, 10), Data.GameStatistics.LastLogin.Date);
            chain = Chain();
            Quests.ReportData(chain[0], 4);
            Assert.Equal(4, Quests.CurrentProgress);

            Restart();
            Assert.Equal(chain, Chain());
            Assert.Equal(4, Quests.CurrentProgress);
            FetchServerTime();
            Quests.RefreshDailyQuest(Quests.currentTime);
            Assert.Equal(4, Quests.CurrentProgress);
        }
        using (new TestServer(Noon(11)))
        {
            Restart();
            Quests.ReportData(Chain()[0], 2);
            FetchServerTime();
            Quests.RefreshDailyQuest(Quests.currentTime);
            Assert.Equal(0, Quests.CurrentProgress);
            Assert.Equal(0, Quests.DailyQuestData.CurrentDailyQuestID);
            Assert.Equal(new DateTime(2030, 6, 11), Data.GameStatistics.LastLogin.Date);
        }
        // No server: the device clock.
        FetchServerTime();
        Assert.Equal(DateTime.Now, Quests.currentTime, TimeSpan.FromSeconds(30));
    }

    [Fact]
    public void DailyQuestProgressFollowsTheQuestsRule()
    {
        LoadMain();
        List<EDailyQuest> chain = Chain();
        for (int i = 0; i < chain.Count; i++)
        {
            if (i > 0) Quests.NextToDailyQuest();
            Quests.ReportData(chain[i], 5);
            Quests.ReportData(chain[i], 3);
            Quests.ReportData(chain[(i + 1) % chain.Count], 7);
            bool best = chain[i] == EDailyQuest.KILLAGAME || chain[i] == EDailyQuest.RUNAGAME;
            Assert.Equal(best ? 5 : 8, Quests.CurrentProgress);
            Assert.Equal((i, Quests.CurrentProgress), (Quests.DailyQuestData.CurrentDailyQuestID, Quests.DailyQuestData.CurrentProgress));
        }

        // Past the last quest the chain stays on it, also after a restart.
        Quests.NextToDailyQuest();
        Restart();
        Assert.Equal(chain.Count, Quests.DailyQuestData.CurrentDailyQuestID);
        Quests.ReportData(chain[chain.Count - 1], 5);
        Assert.Equal(5, Quests.CurrentProgress);
    }

    [Fact]
    public void M4_GiftCodeThroughTheServer()
    {
        using var server = new TestServer();
        LoadMain();
        var gift = Object.FindObjectOfType<GiftCode>();
        int finished = 0;
        gift.requestFinishedEvent.AddListener(() => finished++);
        Press("OpenGiftCode");
        InputField input = Build.Find<InputField>("GiftCodeInput");

        void Send(string code)
        {
            int before = finished;
            input.text = code;
            Press("Send");
            Assert.True(Stubs.Net.HostMap.WaitIdle());
            Assert.True(Until(() => finished > before, 10));
        }

        Send(" gold100 ");
        Assert.Equal("1100", Shown("Gold"));
        Assert.Equal("Gift code redeemed! USD1", Shown("GiftCodeMessage"));
        Send("GOLD100");
        Assert.Equal("1100", Shown("Gold"));
        Assert.Equal("This gift code is invalid or has already been used.", Shown("GiftCodeMessage"));
        Press("Clear");
        Assert.Equal(("", ""), (gift.messageText.text, input.text));
        Send("NOSUCHCODE");
        Assert.Equal("This gift code is invalid or has already been used.", Shown("GiftCodeMessage"));

        input.text = "help-2468";
        Press("Send");
        Host.Frames(3);
        Assert.Equal(new[] { "HELP-2468" }, NotificationManager.Instance.SentTags);
        Assert.Equal("", input.text);
        Assert.Equal(3, finished);
        Assert.Equal(1100, Asset.Gold);

        // The server cannot be reached.
        Press("Clear");
        Environment.SetEnvironmentVariable(Stubs.Net.HostMap.Variable, "*=127.0.0.1:1");
        Send("GOLD500");
        Assert.Equal("This gift code is invalid or has already been used.", Shown("GiftCodeMessage"));
        Assert.Equal(1100, Asset.Gold);
    }

    [Fact]
    public void M5_SpinDataAndRewardShower()
    {
        LoadMain();
        var spin = new SpinDataManager();
        spin.LoadData();
        Assert.True(File.Exists(SavePath("spinData.dat")));
        Assert.Equal(GameConfig.MAX_SPIN_REFRESH, spin.GetAvailableRefresh());
        Assert.Empty(spin.GetSelectedSpinReward());
        spin.SaveSelectedSpinReward(new List<SelectedSpinReward> { new SelectedSpinReward(), new SelectedSpinReward() });
        spin.ModifyAvailableRefesh(-2);
        var reloaded = new SpinDataManager();
        reloaded.LoadData();
        Assert.Equal((3, 2), (reloaded.GetAvailableRefresh(), reloaded.GetSelectedSpinReward().Count));

        var shower = MainCanvas.Find("SpinRewardPanel").GetComponent<RewardShower>();
        int ok = 0;
        var rewards = new List<SpinRewardItem>
        {
            new SpinRewardItem { itemType = ItemType.Asset, itemId = (int)AssetId.GEM_ID, value = 20 },
            new SpinRewardItem { itemType = ItemType.PowerUp, itemId = (int)EPowerUp.MAGNET, value = 1 }
        };
        shower.ShowReward(rewards, () => ok++);
        Assert.True(shower.gameObject.activeInHierarchy);
        RewardSlotShower[] slots = shower.GetComponentsInChildren<RewardSlotShower>();
        Assert.Equal(2, slots.Length);
        Assert.Equal(("GEM_ID", "20"), (slots[0].Field<Image>("rewardImage").sprite.name, slots[0].Field<Text>("rewardValue").text));
        Assert.Equal(("MAGNET", "1"), (slots[1].Field<Image>("rewardImage").sprite.name, slots[1].Field<Text>("rewardValue").text));
        Press("SpinOK");
        Assert.Equal(1, ok);
        Assert.False(shower.gameObject.activeSelf);

        shower.ShowReward(rewards.Take(1).ToList(), () => ok++);
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.False(shower.gameObject.activeSelf);
        Assert.Equal(1, ok);
        shower.ShowReward(Enumerable.Repeat(rewards[0], 5).ToList(), () => ok++);
        Assert.False(shower.gameObject.activeSelf);
    }

    [Fact]
    public void SpinRefreshesAreSpentAndClamped()
    {
        LoadMain();
        var spin = new SpinDataManager();
        spin.LoadData();
        spin.ModifyAvailableRefesh(-4);
        Assert.True(spin.IsAvailableConsumeRefresh());
        Assert.False(spin.IsAvailableConsumeRefresh(2));
        spin.ModifyAvailableRefesh(-3);
        Assert.Equal(0, spin.GetAvailableRefresh());
        spin.ModifyAvailableRefesh(GameConfig.MAX_SPIN_REFRESH + 3);
        var reloaded = new SpinDataManager();
        reloaded.LoadData();
        Assert.Equal(GameConfig.MAX_SPIN_REFRESH, reloaded.GetAvailableRefresh());
    }

    [Fact]
    public void M6_RewardItemsGrantedWithThePopup()
    {
        LoadMain();
        var items = new List<Item> { Reward(AssetId.GOLD_ID, 200), Reward(AssetId.GEM_ID, 5), Reward(EPowerUp.JETPACK, 2), Reward(AssetId.HEADSTONE_ID, 4) };
        Singleton<InventoryManager>.Instance.AddResources(items, true);
        Host.Frames(2);
        Assert.Equal(("1200", "105", "2", "4"), (Shown("Gold"), Shown("Gem"), Shown("JETPACK"), Shown("Headstone")));
        Transform popup = Popup("RewardPopup");
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal(new[] { "200", "5", "2", "4" }, SlotValues(popup));
        Assert.Equal(new[] { "GOLD_ID", "GEM_ID", "JETPACK", "HEADSTONE_ID" },
            popup.GetComponentsInChildren<Publish.Common.ItemVisualUi>().Select(v => v.Field<Image>("icon").sprite.name));
        Press("RewardOK");
        Assert.False(popup.gameObject.activeSelf);

        Singleton<InventoryManager>.Instance.AddResources(new List<Item> { Reward(AssetId.CHIP_ID, -3) });
        Host.Frames(2);
        Assert.Equal("7/10", Shown("Chip"));
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void M7_PopupsShownFilledAndClosed()
    {
        LoadMain();
        int ok = 0, yes = 0, no = 0;
        MessageBroker.Default.Publish(new ShowMessagePopupEvent("Hello", () => ok++));
        Transform message = Popup("MessagePopup");
        Assert.True(message.gameObject.activeSelf);
        Assert.Equal("Hello", message.Find("Content").GetComponent<Text>().text);
        Assert.True(MainCanvas.Find("ScreenCover").gameObject.activeSelf);
        Press("MessageOK");
        Assert.Equal(1, ok);
        Assert.False(message.gameObject.activeSelf);
        Assert.False(MainCanvas.Find("ScreenCover").gameObject.activeSelf);

        MessageBroker.Default.Publish(new ShowConfirmPopupEvent("Sure?", () => yes++, () => no++));
        Press("ConfirmNo");
        MessageBroker.Default.Publish(new ShowConfirmPopupEvent("Sure?", () => yes++, () => no++));
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.False(Popup("ConfirmPopup").gameObject.activeSelf);
        MessageBroker.Default.Publish(new ShowConfirmPopupEvent("Sure?", () => yes++, () => no++));
        Press("ConfirmYes");
        Assert.Equal((1, 2), (yes, no));

        MessageBroker.Default.Publish(new ShowRankRewardPopupEvent("Rank 1", new List<Item> { Reward(AssetId.GEM_ID, 50), Reward(EPowerUp.MAGNET, 3) }));
        Host.Frames(2);
        Transform rank = Popup("RankRewardPopup");
        Assert.Equal("Rank 1", rank.Find("Content").GetComponent<Text>().text);
        Assert.Equal(new[] { "50", "3" }, SlotValues(rank));
        Press("RankRewardOK");
        Assert.False(rank.gameObject.activeSelf);

        MessageBroker.Default.Publish(new ShowTowerFortuneFirstPopup());
        Transform first = Popup("TowerFortuneFirstPopup");
        Assert.Equal("Tower Fortune", first.Find("Title").GetComponent<Text>().text);
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal((1, 1, 2), (ok, yes, no));
    }

    [Fact]
    public void PopupsAreSpawnedOnceAndReused()
    {
        LoadMain();
        int first = 0, second = 0;
        MessageBroker.Default.Publish(new ShowMessagePopupEvent("One", () => first++));
        MessageBroker.Default.Publish(new ShowMessagePopupEvent("Two", () => second++));
        Press("MessageOK");
        MessageBroker.Default.Publish(new ShowMessagePopupEvent("Three", null));
        Assert.Single(MainCanvas.GetComponentsInChildren<Publish.Common.Popups.BasePopup>());
        Assert.Equal("Three", Popup("MessagePopup").Find("Content").GetComponent<Text>().text);
        Assert.Equal((0, 1), (first, second));

        // The reward popup grows its slots to the longest list and hides the ones a shorter list leaves.
        var five = Enumerable.Range(1, 5).Select(i => Reward(AssetId.GOLD_ID, i)).ToList();
        MessageBroker.Default.Publish(new ShowRewardPopupEvent("", five, null));
        Host.Frames(2);
        Press("RewardOK");
        MessageBroker.Default.Publish(new ShowRewardPopupEvent("", five.Take(2).ToList(), null));
        Host.Frames(2);
        Transform rewards = Popup("RewardPopup").Find("Rewards");
        Assert.Equal(5, rewards.childCount);
        Assert.Equal(new[] { "1", "2" }, SlotValues(Popup("RewardPopup")));
        Assert.Single(MainCanvas.GetComponentsInChildren<ShowRewardPopup>());
    }

    [Fact]
    public void M8_LeaderboardThroughGooglePlay()
    {
        LBPlayerData login = null, me = null;
        var pages = new List<LBEventOnGetListPlayerRankData>();
        MessageBroker.Default.Receive<LBEventOnLoginGGsuccess>().Subscribe(e => login = e.UserData);
        MessageBroker.Default.Receive<LBEventOnGetUserRankData>().Subscribe(e => me = e.playerRankData);
        MessageBroker.Default.Receive<LBEventOnGetListPlayerRankData>().Subscribe(pages.Add);
        LoadMain();
        Host.Frames(3);
        Assert.Equal(("local player", -1), (login?.Name, login?.Rank));

        for (int i = 1; i <= 59; i++)
        {
            PlayGamesPlatform.Instance.AddScore(Board, "p" + i, "Player " + i, 1000 + 10 * i);
        }
        MessageBroker.Default.Publish(new LBEventPushUserScore(1255));
        Assert.Equal((35, 1255L), (me.Rank, me.Score));

        MessageBroker.Default.Publish(new LBEventRequestRankData());
        Host.Seconds(1.2f);
        MessageBroker.Default.Publish(new LBEventRequestNextPageRankData());
        MessageBroker.Default.Publish(new LBEventRequestNextPageRankData());
        Assert.Equal(new[] { (1, 25, false, false), (26, 50, true, true), (51, 60, false, true), (0, 0, false, true) },
            pages.Select(p => (p.dataList.FirstOrDefault()?.Rank ?? 0, p.dataList.LastOrDefault()?.Rank ?? 0, p.isContainOwnUserData, p.IsMerge)));
        Assert.Equal(("Player 59", 1590L), (pages[0].dataList[0].Name, pages[0].dataList[0].Score));

        MessageBroker.Default.Publish(new LBShowLeaaderBoard());
        Assert.Equal(1, PlayGamesPlatform.Instance.LeaderboardUIShown);
    }

    static bool Logged(string name, string key = null, object value = null) =>
        FirebaseAnalytics.LoggedEvents.Any(e => e.name == name && (key == null || Equals(e.parameters[key], value)))
        && UnityEngine.Analytics.Analytics.RecordedEvents.Any(e => e.name == name);

    [Fact]
    public void M9_AnalyticsAndStatistics()
    {
        LoadMain();
        bool started = false;
        GameStateManager.GameStateChanged onState = s => started |= s == GameState.START;
        GameStateManager.gameStateChanged += onState;
        Press("Play");
        Assert.True(Until(() => started));
        GameStateManager.gameStateChanged -= onState;
        Cacher.GameStateManager.InvokeGameStateEvent(GameState.SWITCHSTAGE);
        Cacher.PlayerHealth.GetDamaged(100000);
        Assert.True(Until(() => Build.Find<Button>("Give Up") != null));
        Press("Give Up");
        Press("Home");
        Host.Frames(2);
        Assert.Equal(new object[] { "Main", "Gameplay", "Main" }, FirebaseAnalytics.LoggedEvents.Where(e => e.name == "scene_view").Select(e => e.parameters["scene_view"]));
        Assert.True(Logged("scene_view", "scene_view", "Gameplay"));
        Assert.True(Logged("pass_stage_1"));
        Assert.True(Logged("end_game"));
        Assert.Equal(1, Data.GameStatistics.HighStage);

        for (int i = 0; i < 10; i++) AnalyticsManager.LogTimePassStage2(300 + i);
        Assert.Equal(10, FirebaseAnalytics.LoggedEvents.Count(e => e.name == "pass_stage_2"));
        Assert.True(Logged("check_halfhour"));
        Assert.Contains(AppsFlyer.TrackedEvents, e => e.eventName == "check_halfhour");
        Restart();
        for (int i = 0; i < 50; i++) AnalyticsManager.LogTimePassStage2(300);
        Assert.False(Logged("check_halfhour"));
        Assert.True(Logged("check_3hour"));
    }

    [Fact]
    public void M10_TowerFortuneWinPanel()
    {
        LoadMain();
        Press("OpenTowerFortuneWin");
        Transform panel = MainCanvas.Find("TFWinPanel");
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal(MainScene.TowerFortuneGold.ToString(), panel.Find("Reward/Value").GetComponent<Text>().text);
        Assert.Equal("GOLD_ID", panel.Find("Reward/Icon").GetComponent<Image>().sprite.name);
        Press("TFConfirm");
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(2, Singleton<TFManager>.Instance.CurrentFloor);
    }

    [Fact]
    public void M11_CoinPatternToolFillsItsAsset()
    {
        var group = ScriptableObject.CreateInstance<GroupOfGold>();
        group.ListGoldPosition.Add(new Vector3(9, 9, 9));
        var tool = Build.Obj("Coin Pattern", null, typeof(GroupGoldCreater)).GetComponent<GroupGoldCreater>();
        tool.groupOfGold = group;
        var positions = new[] { new Vector3(0, 0, 0), new Vector3(1, 0.5f, 0), new Vector3(2, 1, 0) };
        foreach (Vector3 p in positions) Build.Obj("Coin", tool.transform, p, typeof(SpriteRenderer));
        Build.Obj("Not a coin", tool.transform, new Vector3(5, 5, 0));
        Host.ContextMenu(tool, "Create Group");
        Assert.Equal(positions, group.ListGoldPosition);
    }

    /// <summary>stubs/Server on a free port of this machine, with the game's host names mapped onto it.</summary>
    sealed class TestServer : IDisposable
    {
        readonly Process process;

        public TestServer(long? now = null)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            info.ArgumentList.Add(ServerDll());
            info.ArgumentList.Add(port.ToString());
            if (now.HasValue)
            {
                info.ArgumentList.Add("--now");
                info.ArgumentList.Add(now.Value.ToString());
            }
            process = Process.Start(info);
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && !line.Contains("listening")) { }
            Assert.NotNull(line);
            process.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
            Environment.SetEnvironmentVariable(Stubs.Net.HostMap.Variable, "*=127.0.0.1:" + port);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(Stubs.Net.HostMap.Variable, null);
            process.Kill();
            process.WaitForExit();
            process.Dispose();
        }

        /// <summary>The server built beside this build (same slot and configuration), built first if missing.</summary>
        static string ServerDll()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Program.sln"))) dir = dir.Parent;
            string project = Path.Combine(dir.FullName, "stubs", "Server");
            string slot = Environment.GetEnvironmentVariable("SLOT");
#if DEBUG
            const string config = "Debug";
#else
            const string config = "Release";
#endif
            string dll = Path.Combine(project, string.IsNullOrEmpty(slot) ? "bin" : "bin." + slot, config, "net10.0", "Server.dll");
            if (!File.Exists(dll))
            {
                using Process build = Process.Start(new ProcessStartInfo("dotnet", "build -c " + config + " \"" + project + "\"") { UseShellExecute = false });
                build.WaitForExit();
            }
            return dll;
        }
    }
}
