// Jobs G5-G10: enemies, traps, player health, coins and pickups, score and distance, stage progress; and the rules of
// StageManager, ObjectPooler, TrapStat, PlayerScoreManager, MultiKillCounter and CanvasLose they rest on.
using System.Collections.Generic;
using System.Linq;
using Common.Pooling;
using Gameplay;
using Gameplay.Character;
using Gameplay.Combat;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using RenmeRia;
using Xunit;

/// <summary>
/// Most tests start from QuietRun and place each enemy, trap or pickup by hand, so a check sees
/// only the object under test. Points, Floating and Shown read the results back.
/// </summary>
public class WorldTests : GameTest
{
    /// <summary>
    /// This is the height used for anything placed on the ground. Enemies made by the run itself
    /// must stand here or at a platform's height.
    /// </summary>
    const float GroundY = -2.74f;

    static StuffGenerator Stuff => Cacher.StuffGenerater;
    static PlayerHealth Health => Cacher.PlayerHealth;
    /// <summary>
    /// Assets and Statistics are the saved profile. The tests read them after Home or a quit to see
    /// what the run stored.
    /// </summary>
    static PlayerInGameAsset Assets => GameInit.Instance.GameDataManager.PlayerInGameAsset;
    static GameStatistics Statistics => GameInit.Instance.GameDataManager.GameStatistics;

    /// <summary>The run with nothing more generated and the world ahead cleared: the test places what it needs.</summary>
    static void QuietRun()
    {
        StartRun();
        Quiet();
    }

    static void Quiet()
    {
        // All eleven item rates of every sub-stage are zeroed, so later segments place no coins or
        // pickups.
        NoEnemiesOrTraps();
        Cacher.StageManager.stageData.listSubStage.ForEach(s => s.goldRate = s.dualGoldRate = s.magnetRate = s.plusHealthRate =
            s.staminaRate = s.packGoldRate = s.headStoneRate = s.dogBoneRate = s.hotdogRate = s.fireTailRate = s.iceStoneRate = 0);
        // The half second passes before the sweep, so anything placed during that time is hidden
        // as well.
        Host.Seconds(0.5f);
        // Deactivating every active enemy, trap, coin and item hands them back to their pools,
        // where inactive copies are offered again.
        foreach (var c in Active<EnemyController>().Cast<Component>().Concat(Active<Trap>()).Concat(Active<GoldItem>()).Concat(Active<GameplayItem>()))
        {
            c.gameObject.SetActive(false);
        }
    }

    /// <summary>A pooled object placed dx ahead of the hero and activated, as StuffGenerator places them.</summary>
    static GameObject Place(ObjectPoolItem item, float dx, float y = GroundY)
    {
        // The position is set before SetActive, so code that runs on enable sees where the object
        // stands. If the pool may not grow and has no free copy, GetPooledObject returns null and
        // the next line throws a NullReferenceException.
        GameObject go = ObjectPooler.Instance.GetPooledObject(item);
        go.transform.position = new Vector3(PlayerPosition.x + dx, y, 0);
        go.SetActive(true);
        return go;
    }

    /// <summary>Attacks once the target is within reach ahead.</summary>
    static void StrikeWhenNear(Transform target, float reach = 2.8f)
    {
        // The wait allows 240 frames. It ends once the gap is below reach, including when the
        // target has already passed behind the hero, and the 10 frames after the press let the
        // strike land before the caller checks.
        Assert.True(Until(() => target.position.x - PlayerPosition.x < reach, 240));
        Press("Attack");
        Host.Frames(10);
    }

    /// <summary>
    /// Returns false both when the button is missing and when it or one of its parents is inactive.
    /// </summary>
    static bool Shown(string button) => Build.Find<Button>(button)?.gameObject.activeInHierarchy == true;

    /// <summary>
    /// Floating score texts are active TextMeshes. Their texts are joined with spaces, so a test
    /// can look for a string such as "+20".
    /// </summary>
    static string Floating => string.Join(" ", Active<TextMesh>().Select(t => t.text));

    /// <summary>
    /// This is the bonus part of the score. For example, a Score of 130 after a DistanceRun of 100
    /// gives 30.
    /// </summary>
    static int Points => Cacher.PlayerScoreManager.Score - Cacher.PlayerScoreManager.DistanceRun;

    static void Kill()
    {
        var strike = new GameObject("Strike").AddComponent<EnemyAttacker>();
        // 1000 damage is far more than the hero's 100 health, so one call always kills. The
        // strike's object sits at the origin, and the damage still reaches the player.
        strike.Set("eDamage", 1000);
        strike.MakeDamage();
    }

    [Fact]
    public void G5_EnemiesArePlacedAttackShootAndDie()
    {
        StartRun();
        Assert.True(Until(() => Active<EnemyController>().Any(), 120));
        // Sub-stage 1 of stage 1 has kinds 1 and 2, on the ground or on a platform.
        Assert.All(Active<EnemyController>(), e =>
        {
            // The first sub-stage of stage 1 places only Enemy 1 and Enemy 2 clones, and each must
            // stand on the ground or at the height of an active platform.
            Assert.Matches("^Enemy [12]\\(Clone\\)$", e.name);
            Assert.Contains(e.transform.position.y, new[] { GroundY }.Concat(Active<HighGround>().Select(h => h.transform.position.y)));
        });
        // Every active enemy must also be one of the generator's aliveEnemy entries, and the
        // counts must match.
        Assert.Equal(Active<EnemyController>().Count(), Stuff.aliveEnemy.Count(t => t.gameObject.activeSelf));
        Quiet();

        // Melee: the hero comes near, the enemy attacks and its strike frame takes 5.
        int health = Health.CurrentHealth;
        GameObject melee = Place(Stuff.enemy1Item, 8);
        Assert.True(Until(() => melee.GetComponent<Animator>().CurrentStateName == "Atk", 120));
        Assert.Equal(health, Health.CurrentHealth);
        Assert.True(Until(() => Health.CurrentHealth == health - 5, 20));

        // A shot flies at the hero and hurts; a second one is struck and breaks.
        health = Health.CurrentHealth;
        // The enemy5 shot flies left toward the hero and takes 10. On impact its Visual child is
        // hidden and its Explose child is shown.
        GameObject shooter = Place(Stuff.enemy5Item, 12);
        Assert.True(Until(() => Active<Enemy5Bullet>().Any(), 120));
        Enemy5Bullet shot = Active<Enemy5Bullet>().Single();
        Assert.True(shot.GetComponent<Rigidbody2D>().velocity.x < 0);
        Assert.True(Until(() => Health.CurrentHealth == health - 10, 120));
        Assert.False(shot.transform.Find("Visual").gameObject.activeSelf);
        Assert.True(shot.transform.Find("Explose").gameObject.activeSelf);
        // The enemy4 projectile is struck in flight: it stops and explodes, and health stays at
        // the earlier loss of 10.
        GameObject thrower = Place(Stuff.enemy4Item, 12);
        Assert.True(Until(() => Active<EnemyProjectile>().Any(), 120));
        EnemyProjectile projectile = Active<EnemyProjectile>().Single();
        StrikeWhenNear(projectile.transform, 2.5f);
        Assert.Equal(Vector2.zero, projectile.GetComponent<Rigidbody2D>().velocity);
        Assert.True(projectile.transform.Find("Explose").gameObject.activeSelf);
        Assert.Equal(health - 10, Health.CurrentHealth);
        shooter.SetActive(false);
        thrower.SetActive(false);

        // Killed: blood at its centre, the death clip of the blade, its bonus in points and floating text, one kill.
        int points = Points;
        GameObject victim = Place(Stuff.enemy2Item, 10);
        StrikeWhenNear(victim.transform, 3.2f);
        Assert.Equal("Die" + StickmanController.BladeNumber, victim.GetComponent<Animator>().CurrentStateName);
        Assert.Contains(Active<ParticleSystem>(), p => p.name.StartsWith("Blood") && p.transform.position == victim.transform.position + new Vector3(0, 0.75f, 0));
        Assert.Equal(points + 20, Points);
        Assert.Contains("+20", Floating);
        Assert.Equal(1, Cacher.GameplayStatistics.EnemyKilledAGame);
        Assert.Equal(health - 10, Health.CurrentHealth);

        // A shot aimed by LookAtPlayer flies at the hero.
        Transform aimed = Place(shooter.GetComponent<Enemy5Skill>().Field<ObjectPoolItem>("projectileItem"), 10, 0).transform;
        Vector3 from = aimed.position;
        aimed.GetComponent<Enemy5Bullet>().LookAtPlayer();
        Host.Frames(10);
        Assert.True(aimed.position.x < from.x - 1);
        Assert.True(aimed.position.y < from.y);
        aimed.gameObject.SetActive(false);

        // A segment whose enemy kind is none of 1-5 places no enemy; one whose enemy pools are used up and may not grow
        // places none either; both go on to their coins, the segment's last step.
        Quiet();
        // Coins in every segment, and no boss call to stop the segments.
        Cacher.StageManager.stageData.listSubStage.ForEach(s => { s.goldRate = 100; s.numberOfGround = 50; });
        Cacher.StageManager.enemyRangeValue = new RangeValue { fromValue = 1, toValue = 2 };
        // The function waits up to 300 frames for groundPassed to rise, which marks a new segment.
        // It then hides the coins already there and waits a second, so any coin still active
        // afterwards comes from the new segment.
        bool NextSegmentPlacesItsCoins()
        {
            int passed = Cacher.StageManager.Field<int>("groundPassed");
            Assert.True(Until(() => Cacher.StageManager.Field<int>("groundPassed") > passed, 300));
            foreach (GoldItem coin in Active<GoldItem>()) coin.gameObject.SetActive(false);
            Host.Seconds(1);
            return Active<GoldItem>().Any();
        }
        var kinds = Cacher.StageManager.stageData.listSubStage.Select(s => s.enemy).ToList();
        // Enemy id 6 is none of the kinds 1 to 5. The first call checks that such a segment places
        // no enemy yet still places its coins.
        Cacher.StageManager.stageData.listSubStage.ForEach(s => s.enemy = new List<EnemyRateData> { new EnemyRateData { enemyID = 6, enemyRate = 100 } });
        Assert.True(NextSegmentPlacesItsCoins());
        Assert.Empty(Active<EnemyController>());
        // The original enemy lists are put back before the pools are emptied, so the second call
        // fails to place enemies only because no copies are free.
        for (int i = 0; i < kinds.Count; i++) Cacher.StageManager.stageData.listSubStage[i].enemy = kinds[i];
        foreach (ObjectPoolItem kind in new[] { Stuff.enemy1Item, Stuff.enemy2Item, Stuff.enemy3Item, Stuff.enemy4Item, Stuff.enemy5Item })
        {
            kind.shouldExpand = false;
            // The loop takes copies until the pool returns null, activating each one 1000 units
            // ahead. Active copies are never offered again, and with shouldExpand false every
            // enemy pool ends up exhausted.
            for (GameObject e; (e = ObjectPooler.Instance.GetPooledObject(kind)) != null; e.SetActive(true))
            {
                e.transform.position = new Vector3(PlayerPosition.x + 1000, GroundY, 0);
            }
        }
        Assert.True(NextSegmentPlacesItsCoins());
    }

    [Fact]
    public void G6_TrapsHurtAndBreak_JavelinWave()
    {
        QuietRun();
        int health = Health.CurrentHealth;
        // A sword trap 6 units ahead, just below ground height, takes 5 once as the hero runs
        // through it. The next second adds no more damage, and the trap's Visual stays shown
        // because the hero did not break it.
        GameObject sword = Place(Stuff.swordTrapItem, 6, -2.9f);
        Assert.True(Until(() => Health.CurrentHealth == health - 5, 60));
        Host.Seconds(1);
        Assert.Equal(health - 5, Health.CurrentHealth);
        Assert.True(sword.transform.Find("Visual").gameObject.activeSelf);

        int points = Points;
        // A struck sword trap hides its Visual and Impacter, plays its Fx Broke particles and pays
        // 20, and the hero takes no damage from it.
        sword = Place(Stuff.swordTrapItem, 8, -2.9f);
        StrikeWhenNear(sword.transform);
        Assert.False(sword.transform.Find("Visual").gameObject.activeSelf);
        Assert.False(sword.transform.Find("Impacter").gameObject.activeSelf);
        Assert.True(sword.transform.Find("Fx Broke").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(points + 20, Points);
        Assert.Equal(health - 5, Health.CurrentHealth);

        // The wave: a warning at the screen's right edge for a second, then a javelin 3 units right of it, flying left.
        JavelinTrigger wave = Object.FindObjectOfType<JavelinTrigger>();
        // TriggerJavelin(2) shows two warnings half a second apart. The first stands 6.5 units
        // right of the camera's x.
        wave.StartCoroutine(wave.TriggerJavelin(2));
        Host.Frame();
        Transform warning = wave.listJavelinWarning[0];
        Assert.True(warning.gameObject.activeSelf);
        Assert.Equal(Camera.main.transform.position.x + 6.5f, warning.position.x, 3);
        Host.Seconds(0.5f);
        Assert.True(wave.listJavelinWarning[1].gameObject.activeSelf);
        Assert.True(Until(() => Active<JavelinTrap>().Any(), 40));
        Assert.False(warning.gameObject.activeSelf);
        JavelinTrap javelin = Active<JavelinTrap>().Single();
        Assert.Equal(warning.position.y, javelin.transform.position.y);
        // The javelin starts 3 units right of its warning. It may already have flown up to half a
        // unit left by the frame it is first seen, and it moves at -6 units per second.
        Assert.InRange(warning.position.x + 3 - javelin.transform.position.x, 0, 0.5f);
        Assert.Equal(-6f, javelin.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(Until(() => Active<JavelinTrap>().Count() == 2, 40));

        // Struck at the hero's height: it breaks, stops and pays.
        javelin.transform.position = new Vector3(javelin.transform.position.x, -2f, 0);
        StrikeWhenNear(javelin.transform, 2.5f);
        Assert.Equal("Broke", javelin.GetComponentInChildren<Animator>().CurrentStateName);
        Assert.Equal(Vector2.zero, javelin.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(points + 50, Points);
    }

    [Fact]
    public void G7_DamageBlockBloodHealDeathAndReborn()
    {
        QuietRun();
        Image fill = Cacher.PlayerHealthBar.Field<Image>("fillBar");
        Image blood = Build.Find<Image>("Blood Screen");
        Assert.False(blood.enabled);
        var strike = new GameObject("Strike").AddComponent<EnemyAttacker>();
        // A 40-damage strike leaves 60 of 100 health and a bar at 0.6. The blood screen shows at
        // once and is gone within a second.
        strike.Set("eDamage", 40);
        strike.MakeDamage();
        Assert.Equal(60, Health.CurrentHealth);
        Assert.Equal(0.6f, fill.fillAmount, 3);
        Assert.True(blood.enabled);
        Host.Seconds(1);
        Assert.False(blood.enabled);

        // Unhittable (as under a shield skill): blocked, shown, no loss.
        Health.CanBeHit = false;
        strike.MakeDamage();
        Assert.Equal(60, Health.CurrentHealth);
        Assert.True(Cacher.PlayerHealth.transform.Find("Block Effect").gameObject.activeSelf);
        Health.CanBeHit = true;

        // A health pickup heals 30, up to the maximum.
        Transform heal = Stuff.pfPlusHealthItem;
        // Each pickup heals 30, capped at the maximum. Starting from 60, the first gives 90; the
        // second gives 100 rather than 120.
        for (int expected = 90; expected <= 100; expected += 10)
        {
            heal.position = PlayerPosition + new Vector3(3, 0.5f, 0);
            heal.gameObject.SetActive(true);
            Assert.True(Until(() => !heal.gameObject.activeSelf, 60));
            Assert.Equal(expected, Health.CurrentHealth);
        }

        // Death: LOSE, the die clip, the save-me offer once landed; Save Me brings the hero back whole and the run on.
        var states = new List<GameState>();
        GameStateManager.GameStateChanged onState = states.Add;
        GameStateManager.gameStateChanged += onState;
        // 120 damage against 90 health leaves exactly 0, not a negative value. Only LOSE is
        // raised, and the hero enters the die state with the Die1 clip.
        strike.Set("eDamage", 120);
        strike.MakeDamage();
        Assert.Equal(0, Health.CurrentHealth);
        Assert.Equal(new[] { GameState.LOSE }, states);
        Assert.Same(Stickman.dieState, Stickman.CurrentState);
        Assert.True(Until(() => Stickman.anim.CurrentStateName == "Die1", 5));
        Assert.True(Until(() => Shown("Save Me"), 60));
        // While Save Me is offered, the hero does not move.
        float x = PlayerPosition.x;
        Host.Seconds(1);
        Assert.Equal(x, PlayerPosition.x, 1);
        // Save Me raises REBORN and then START. It restores full health and a full bar, returns
        // the hero to the run state, unpauses the generator and hides the offer; the hero then
        // runs again and takes damage as before.
        Press("Save Me");
        GameStateManager.gameStateChanged -= onState;
        Assert.Equal(new[] { GameState.LOSE, GameState.REBORN, GameState.START }, states);
        Assert.False(Stuff.generatorPaused);
        Assert.Equal(100, Health.CurrentHealth);
        Assert.Equal(1f, fill.fillAmount);
        Assert.Same(Stickman.runState, Stickman.CurrentState);
        Assert.False(Shown("Save Me"));
        Host.Seconds(1);
        Assert.True(PlayerPosition.x > x + 5);
        strike.Set("eDamage", 10);
        strike.MakeDamage();
        Assert.Equal(90, Health.CurrentHealth);
    }

    [Fact]
    public void G8_CoinsAndPickups_SavedAtTheRunsEnd()
    {
        QuietRun();
        PlayerGoldManager gold = Cacher.PlayerGoldManager;
        Assets.ModifyAsset(AssetId.STAMINA_ID, -2, true);
        // The saved values are read after the stamina change, so the end-of-run checks compare
        // against them.
        int savedGold = Assets.Gold, savedStamina = Assets.Stamina, headstone = Assets.HeadstoneMaterial;

        // A pattern of 5 coins in a line at the hero's height, collected by running through.
        var generator = Stuff.GetComponent<GoldGenerator>();
        // Only the first coin group is kept. It places 5 coins one unit apart, in a line at the
        // hero's height.
        generator.listGameplayGoldData = new List<GroupOfGold> { generator.listGameplayGoldData[0] };
        generator.StartCoroutine(generator.GenerateGoldGameplayItem(PlayerPosition + new Vector3(4, 0.5f, 0)));
        Host.Frames(5);
        float[] xs = Active<GoldItem>().Select(c => c.transform.position.x).OrderBy(x => x).ToArray();
        Assert.Equal(new[] { 0f, 1, 2, 3, 4 }, xs.Select(x => x - xs[0]));
        Assert.True(Until(() => !Active<GoldItem>().Any(), 120));
        Assert.Equal(5, gold.CollectedGold);

        void Take(Transform pickup)
        {
            pickup.position = PlayerPosition + new Vector3(3, 0.5f, 0);
            pickup.gameObject.SetActive(true);
            Assert.True(Until(() => !pickup.gameObject.activeSelf, 60));
        }
        Take(Stuff.pfDualGoldItem);
        // The dual gold pickup sets the run's bonus factor to 2.
        Assert.Equal(2f, gold.RuntimeBonusFactor);
        Take(Stuff.pfPackGoldItem);
        // The pack adds 100 to the 5 coins already collected and shows "+100".
        Assert.Equal(5 + 100, gold.CollectedGold);
        Assert.Contains("+100", Floating);
        Take(Stuff.pfStaminaItem);
        Assert.Equal(1, gold.CollectedStamina);
        Take(Stuff.pfHeadstoneMaterial);
        Assert.Equal(headstone + 1, Assets.HeadstoneMaterial);

        // Magnet: coins within 4 units come to the hero, even from above.
        Take(Stuff.pfMagnetItem);
        generator.StartCoroutine(generator.GenerateGoldGameplayItem(PlayerPosition + new Vector3(2, 2.5f, 0)));
        Assert.True(Until(() => gold.CollectedGold == 105 + 10, 120));

        Press("Pause");
        Press("Home");
        // Pause followed by Home ends the run and adds the collected gold and stamina to the saved
        // profile.
        Assert.Equal(savedGold + 115, Assets.Gold);
        Assert.Equal(savedStamina + 1, Assets.Stamina);
    }

    [Fact]
    public void G8_G9_QuittingMidRunSavesGoldAndStatistics()
    {
        QuietRun();
        int savedGold = Assets.Gold;
        Place(Stuff.GetComponent<GoldGenerator>().goldItem, 3, PlayerPosition.y + 0.5f);
        Assert.True(Until(() => Cacher.PlayerGoldManager.CollectedGold == 1, 120));
        int distance = Cacher.PlayerScoreManager.DistanceRun;
        // The quit alone must store the coin and the distance. Host.Reset and Game.Register start
        // the game afresh, and the profile read after that holds both.
        Application.Quit();
        Host.Reset();
        Game.Register();
        Assert.Equal(savedGold + 1, Assets.Gold);
        Assert.Equal(distance, Statistics.HighScore);
    }

    [Fact]
    public void G9_DistanceBonusComboAndStatistics()
    {
        QuietRun();
        DailyQuestManager quests = GameInit.Instance.DailyQuestManager;
        // Quests are advanced until the current one is a RUNAGAME quest; the loop ends only if one
        // exists.
        while (quests.DailyQuestData.listDailyQuest[quests.DailyQuestData.CurrentDailyQuestID].eDailyQuest != EDailyQuest.RUNAGAME)
        {
            quests.NextToDailyQuest();
        }
        PlayerScoreManager score = Cacher.PlayerScoreManager;
        // DistanceRun is the integer part of the hero's x.
        Assert.Equal((int)PlayerPosition.x, score.DistanceRun);
        GameObject enemy = Place(Stuff.enemy1Item, 10);
        StrikeWhenNear(enemy.transform, 3.2f);
        // Enemy 1 pays 10, so the score is the distance plus 10.
        Assert.Contains("+10", Floating);
        Assert.Equal(score.DistanceRun + 10, score.Score);

        // Swipe party in the portal: the trail grabs the coins it crosses; 2 s after the exit, 10 points a grab and the
        // double-kill banner.
        Cacher.GameStateManager.InvokeGameStateEvent(GameState.COMEINPORTAL);
        // The combo counter starts at "0". The swipe crosses both coins, so it reads "2" and each
        // coin adds one gold.
        Text combo = Build.Find<Text>("Swipe Combo");
        Assert.Equal("0", combo.text);
        var coins = Enumerable.Range(0, 2).Select(i => Place(Stuff.GetComponent<GoldGenerator>().goldItem, 4.5f + i * 1.5f, 0)).ToList();
        int gold = Cacher.PlayerGoldManager.CollectedGold;
        EasyTouch.Swipe(new Vector2(660, 540), new Vector2(1260, 540));
        while (EasyTouch.IsSwiping) Host.Frame();
        Assert.All(coins, c => Assert.False(c.activeSelf));
        Assert.Equal("2", combo.text);
        Assert.Equal(gold + 2, Cacher.PlayerGoldManager.CollectedGold);
        Cacher.GameStateManager.InvokeGameStateEvent(GameState.COMEOUTPORTAL);
        // The combo is still shown at 1.9 seconds after the exit and hidden by 2.1. Its two grabs
        // pay 10 each, shown as "+20" with the Double Kill banner, so the score becomes distance
        // plus 10 plus 20, or distance plus 30.
        Host.Seconds(1.9f);
        Assert.True(combo.gameObject.activeSelf);
        Host.Seconds(0.2f);
        Assert.False(combo.gameObject.activeSelf);
        Assert.True(Build.Find<Image>("Double Kill").enabled);
        Assert.Contains("+20", Floating);
        Assert.Equal(score.DistanceRun + 30, score.Score);

        // The run's end: distance, score and kills into the statistics and the daily quest.
        Press("Pause");
        int distance = score.DistanceRun;
        Press("Home");
        // At the run's end the distance goes into the total, this game's run and the daily quest;
        // the high score is distance plus 30, and the one kill is counted.
        Assert.Equal(distance, Statistics.TotalDistanceRun);
        Assert.Equal(distance, Statistics.DistanceRunAGame);
        Assert.Equal(distance + 30, Statistics.HighScore);
        Assert.Equal(1, Statistics.TotalEnemyKilled);
        Assert.Equal(distance, quests.CurrentProgress);
    }

    [Fact]
    public void G10_SubStagesMinimapAndBossCall()
    {
        // The listener is attached before StartRun, so every state of the run is recorded.
        var states = new List<GameState>();
        GameStateManager.GameStateChanged onState = states.Add;
        GameStateManager.gameStateChanged += onState;
        StartRun();
        StageManager stage = Cacher.StageManager;
        SubStageData second = stage.stageData.listSubStage[1];
        // The second sub-stage places only kind 3 enemies, always places coins and pack gold, and
        // places no other pickups.
        second.enemy = new List<EnemyRateData> { new EnemyRateData { enemyID = 3, enemyRate = 100 } };
        second.goldRate = second.packGoldRate = 100;
        second.dualGoldRate = second.magnetRate = second.plusHealthRate = second.staminaRate = 0;
        int Passed() => stage.Field<int>("groundPassed");
        RectTransform marker = Cacher.VirtualRoad.rectTransform;

        Assert.True(Until(() => Passed() == 1, 300));
        Host.Seconds(1);
        float x = marker.anchoredPosition3D.x;
        // One segment in, and a second later, the minimap marker lies between 1 and a sixth of the
        // 400-wide bar.
        Assert.InRange(x, 1, 400f / 6);
        Assert.True(Until(() => Passed() == 3, 600));
        // The sub-stage is still 0 after 3 segments and becomes 1 on the 4th.
        Assert.Equal(0, stage.currentSubStage);
        Assert.True(Until(() => Passed() == 4, 300));
        Assert.Equal(1, stage.currentSubStage);
        var before = Active<EnemyController>().ToList();
        Stuff.pfPackGoldItem.gameObject.SetActive(false);
        foreach (GoldItem coin in Active<GoldItem>()) coin.gameObject.SetActive(false);
        // The pack gold and the coins are hidden first, so the pack gold's return marks a segment
        // placed under sub-stage 1. The new enemies in it are all Enemy 3 clones, and it has
        // coins.
        Assert.True(Until(() => Stuff.pfPackGoldItem.gameObject.activeSelf, 120));
        Assert.Contains(Active<EnemyController>(), e => !before.Contains(e));
        Assert.All(Active<EnemyController>().Where(e => !before.Contains(e)), e => Assert.Equal("Enemy 3(Clone)", e.name));
        Assert.True(Active<GoldItem>().Any());

        Assert.DoesNotContain(GameState.INVOKEBOSS, states);
        // The boss call comes within 600 frames, on the 7th segment. The generator then pauses, so
        // 3 more seconds add no segment and no second call, and the marker lies between 300 and
        // 400.
        Assert.True(Until(() => states.Contains(GameState.INVOKEBOSS), 60 * 10));
        GameStateManager.gameStateChanged -= onState;
        Assert.Equal(7, Passed());
        Assert.True(Stuff.generatorPaused);
        Assert.InRange(marker.anchoredPosition3D.x, 300, 400);
        Host.Seconds(3);
        Assert.Equal(7, Passed());
        Assert.Single(states, GameState.INVOKEBOSS);
    }

    [Fact]
    public void Stage_SubStagesByCount_BossCalledOnce_NextStageOnSwitch_LastStageRepeats_RoadFromThePortal()
    {
        StartRun();
        // The generator is paused, so only the GroundPassed calls made here move the count.
        Stuff.generatorPaused = true;
        StageManager stage = Cacher.StageManager;
        int calledAt = 0, passed = 0;
        // calledAt keeps the value of passed at the latest INVOKEBOSS and keeps its old value on
        // every other state.
        GameStateManager.GameStateChanged onState = s => calledAt = s == GameState.INVOKEBOSS ? passed : calledAt;
        GameStateManager.gameStateChanged += onState;
        var subStages = new List<int>();
        for (passed = 1; passed <= 9; passed++)
        {
            stage.GroundPassed();
            subStages.Add(stage.currentSubStage);
        }
        // For example, the 4th call moves the sub-stage from 0 to 1, and the boss is called on the
        // 7th.
        Assert.Equal(new[] { 0, 0, 0, 1, 1, 1, 1, 1, 1 }, subStages);
        Assert.Equal(7, calledAt);
        Assert.Equal(stage.stageData.listBossID.Count, stage.numberOfBoss);

        Cacher.GameStateManager.InvokeGameStateEvent(GameState.SWITCHSTAGE);
        // SWITCHSTAGE moves to stage 2 with sub-stage 0 and records 1 as the highest stage passed.
        Assert.Equal(2, stage.CurrentStageData);
        Assert.Equal(0, stage.currentSubStage);
        Assert.Equal(1, Statistics.HighStage);
        for (passed = 1; passed <= 7; passed++) stage.GroundPassed();
        GameStateManager.gameStateChanged -= onState;
        Assert.Equal(7, calledAt);
        // Five more switches reach stage 6, which is the sixth entry of listStageData. The highest
        // stage becomes 6, and a pass_stage_6 analytics event is recorded.
        for (int i = 0; i < 5; i++) Cacher.GameStateManager.InvokeGameStateEvent(GameState.SWITCHSTAGE);
        Assert.Equal(6, stage.CurrentStageData);
        Assert.Equal(6, Statistics.HighStage);
        Assert.Contains(UnityEngine.Analytics.Analytics.RecordedEvents, e => e.name == "pass_stage_6");
        Assert.Same(stage.Field<List<StageData>>("listStageData")[5], stage.stageData);

        // Out of the portal, the minimap measures the new stage's 7 segments from there (400 wide, 8 units a second).
        Host.Seconds(2);
        Cacher.GameStateManager.InvokeGameStateEvent(GameState.COMEOUTPORTAL);
        Host.Seconds(1);
        // The bar is 400 wide, spread over 7 segments of 19 units, so each unit is about 3.01
        // wide. Eight units of travel in the second after the exit give about 24, checked between
        // about 21.1 (7 units) and 27.1 (9 units).
        Assert.InRange(Cacher.VirtualRoad.rectTransform.anchoredPosition3D.x, 400f / (7 * 19) * 7, 400f / (7 * 19) * 9);
    }

    [Fact]
    public void Pool_FreeCopiesReused_GrowsOnlyWhenAllowed_KeptCopiesSurviveTheScene()
    {
        SceneManager.LoadScene("Gameplay");
        Host.Frame();
        ObjectPooler pooler = ObjectPooler.Instance;
        GameObject prefab = Build.Prefab("Thing", false);
        // The item allows 2 copies and may not grow. A request returns an inactive copy, never the
        // prefab, and keeps returning the same one until it is activated.
        var item = new ObjectPoolItem { objectToPool = prefab, amountToPool = 2, shouldExpand = false };
        GameObject a = pooler.GetPooledObject(item);
        Assert.NotSame(prefab, a);
        Assert.False(a.activeSelf);
        Assert.Same(a, pooler.GetPooledObject(item));
        a.SetActive(true);
        GameObject b = pooler.GetPooledObject(item);
        Assert.NotSame(a, b);
        b.SetActive(true);
        // With both copies active and no growth, the pool returns null. With growth allowed, it
        // makes a new copy c.
        Assert.Null(pooler.GetPooledObject(item));
        item.shouldExpand = true;
        GameObject c = pooler.GetPooledObject(item);
        Assert.DoesNotContain(c, new[] { a, b, null });

        // Pooled objects keep themselves across scenes (enemies, traps, coins); the others go with the scene.
        Object.DontDestroyOnLoad(a);
        a.SetActive(false);
        SceneManager.LoadScene("Gameplay");
        Host.Frame();
        Assert.Same(pooler, ObjectPooler.Instance);
        Assert.Single(Object.FindObjectsOfType<ObjectPooler>());
        item.shouldExpand = false;
        Assert.Same(a, pooler.GetPooledObject(item));
        a.SetActive(true);
        Assert.Null(pooler.GetPooledObject(item));
        item.shouldExpand = true;
        GameObject d = pooler.GetPooledObject(item);
        Assert.True(d != null && d != a);
    }

    [Fact]
    public void Trap_BreaksAndPaysOnce_WholeAgainWhenReused()
    {
        QuietRun();
        GameObject sword = Place(Stuff.swordTrapItem, 30, -2.9f);
        var stat = sword.GetComponent<TrapStat>();
        int points = Points;
        // With 1 health, the first hit breaks the trap and pays 20. The second hit on the broken
        // trap pays nothing, and the Body child is hidden.
        stat.GetDamaged(1);
        stat.GetDamaged(1);
        Assert.Equal(points + 20, Points);
        Assert.False(sword.transform.Find("Body").gameObject.activeSelf);

        sword.SetActive(false);
        // Reactivating the trap restores Visual, Body and 1 health. A blocked hit does nothing,
        // and the next hit pays another 20, for 40 in all.
        sword.SetActive(true);
        Assert.True(sword.transform.Find("Visual").gameObject.activeSelf);
        Assert.True(sword.transform.Find("Body").gameObject.activeSelf);
        Assert.Equal(1, stat.CurrentHealth);
        stat.CanBeHit = false;
        stat.GetDamaged(1);
        Assert.Equal(1, stat.CurrentHealth);
        stat.CanBeHit = true;
        stat.GetDamaged(1);
        Assert.Equal(points + 40, Points);
    }

    [Fact]
    public void Score_RaisedByTheHerosFactor_StatisticsKeepTheBest_TrialRunCountsNothing()
    {
        // A hero score factor of 0.5 raises a 10-point bonus to 15.
        ScriptableObjectData.MainCharacterData.Asset.ScoreBonusFactor = 0.5f;
        QuietRun();
        // The profile's best values are preset above any real run, so the run leaves them at
        // 100000 while the last score and the total distance still take this run.
        Statistics.HighScore = Statistics.DistanceRunAGame = 100000;
        Cacher.PlayerScoreManager.AddBonusPoint(10, PlayerPosition);
        Assert.Contains("+15", Floating);
        Press("Pause");
        int distance = Cacher.PlayerScoreManager.DistanceRun;
        Press("Home");
        Assert.Equal(100000, Statistics.HighScore);
        Assert.Equal(100000, Statistics.DistanceRunAGame);
        Assert.Equal(distance + 15, Statistics.TheLastScore);
        Assert.Equal(distance, Statistics.TotalDistanceRun);

        // In TRYCHARACTER mode the run, including a kill, changes no total, last score or kill
        // count.
        ScriptableObjectData.GameplayConstructor.Asset.GameMode = GameMode.TRYCHARACTER;
        QuietRun();
        GameObject enemy = Place(Stuff.enemy1Item, 10);
        StrikeWhenNear(enemy.transform, 3.2f);
        Press("Pause");
        Press("Home");
        Assert.Equal(distance, Statistics.TotalDistanceRun);
        Assert.Equal(distance + 15, Statistics.TheLastScore);
        Assert.Equal(0, Statistics.TotalEnemyKilled);
    }

    [Fact]
    public void Combo_PaysPerHit_BannerByCount()
    {
        QuietRun();
        var counter = Object.FindObjectOfType<MultiKillCounter>();
        Image[] banners = new[] { "Double Kill", "Triple Kill", "Multi Kill" }.Select(Build.Find<Image>).ToArray();
        int points = Points;
        // Each hit in a combo pays 10, so 0 hits pay nothing. One hit pays 10 and shows no banner,
        // 3 show Triple Kill, and 9 show Multi Kill: 10 + 30 + 90 = 130.
        counter.BonusOnCombo(0);
        Assert.Equal(points, Points);
        counter.BonusOnCombo(1);
        Assert.Equal(points + 10, Points);
        Assert.DoesNotContain(banners, b => b.enabled);
        counter.BonusOnCombo(3);
        Assert.Equal(new[] { false, true, false }, banners.Select(b => b.enabled));
        Host.Seconds(2);
        counter.BonusOnCombo(9);
        Assert.Equal(new[] { false, false, true }, banners.Select(b => b.enabled));
        Assert.Equal(points + 130, Points);
    }

    [Fact]
    public void SaveMeOncePerRun_ThenTheLosePanelWithTheDistance_BackGoesHome()
    {
        QuietRun();
        // The first death offers Save Me, and using it counts one use in the profile.
        Kill();
        Assert.True(Until(() => Shown("Save Me"), 60));
        Press("Save Me");
        Assert.Equal(1, Statistics.SaveMeUsed);
        Host.Seconds(1);
        Kill();
        // The second death in the same run offers only Home, with the distance shown on the lose
        // panel. There, the back key returns to Main.
        Assert.True(Until(() => Shown("Home"), 60));
        Assert.False(Shown("Save Me"));
        Assert.Equal(Cacher.PlayerScoreManager.DistanceRun + " m", Build.Find<Text>("Distance").text);
        Host.Seconds(1);
        Host.PressKey(KeyCode.Escape);
        Host.Frames(2);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
    }
}
