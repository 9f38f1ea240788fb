// Jobs G14 (carried power-ups) and G15 (pets): the save data and the pet choice set as the menu would, then the run.
using System.Linq;
using Common.Pooling;
using Gameplay;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test sets the save data or the pet ID first and only then starts the run. It then steps
/// frames through the GameTest host and reads the outcome from the cached managers.
/// </summary>
public class PowerUpTests : GameTest
{
    /// <summary>The magnet state is static: a magnet left on by an earlier test ends, as the player's OnDestroy would end it.</summary>
    public PowerUpTests() => PlayerGoldManager.InvokeMagetAbility(null);

    /// <summary>
    /// Both shortcuts are read afresh on each use, so they follow whatever instances GameInit holds
    /// when the test touches them.
    /// </summary>
    static BoughtPowerUpData Bought => GameInit.Instance.GameDataManager.BoughtPowerUpData;
    static DailyQuestManager Quests => GameInit.Instance.DailyQuestManager;

    /// <summary>Buys count of the power-up and carries it, as the shop does.</summary>
    static void Buy(EPowerUp p, int count)
    {
        // Stock alone starts nothing at the run start, and neither does carrying with an empty
        // stock. The second test relies on this: DOUBLEGOLD is carried with stock 0 and JETPACK is
        // in stock but not carried, and neither of them starts.
        Bought.ModifyPowerUpItem(p, count);
        Bought.AddCarryPowerUp(p);
    }

    /// <summary>Makes USEPOWERUP the daily quest in progress (the quest chain is loaded on the first frame).</summary>
    static void QuestUsePowerUp()
    {
        // The loop's only exit is finding USEPOWERUP, so the quest chain must contain that quest.
        // The frame before the loop is what fills listDailyQuest.
        Host.Frame();
        while (Quests.DailyQuestData.listDailyQuest[Quests.DailyQuestData.CurrentDailyQuestID].eDailyQuest != EDailyQuest.USEPOWERUP)
        {
            Quests.NextToDailyQuest();
        }
    }

    /// <summary>The run with the chosen pet (-1 none), nothing more generated and the world ahead cleared.</summary>
    static CompanionController QuietRun(int petID = -1)
    {
        // The pet ID is written into the shared constructor asset before StartRun, so the run
        // picks up this pet rather than one left by an earlier test.
        ScriptableObjectData.GameplayConstructor.Asset.PetID = petID;
        StartRun();
        NoEnemiesOrTraps();
        // Zeroing goldRate and magnetRate on every sub-stage stops new coins and magnet pickups
        // from spawning. Gold counts then stay exact: the first test expects exactly 2 from its
        // one placed coin.
        Cacher.StageManager.stageData.listSubStage.ForEach(s => s.goldRate = s.magnetRate = 0);
        // This frame lets enemies and coins already spawned at the start appear, so the next line
        // can find and hide them.
        Host.Frame();
        foreach (Component c in Object.FindObjectsOfType<EnemyController>().Concat<Component>(Object.FindObjectsOfType<GoldItem>())) c.gameObject.SetActive(false);
        // Enemies hidden by SetActive stay in aliveEnemy, so the list is emptied as well.
        // Afterwards the only entries are the enemies that Place adds.
        Cacher.StuffGenerater.aliveEnemy.Clear();
        return Object.FindObjectOfType<CompanionController>();
    }

    /// <summary>A pooled enemy or coin placed dx ahead of the hero, as StuffGenerator places them.</summary>
    static GameObject Place(ObjectPoolItem item, float dx, float y = -2.75f)
    {
        GameObject go = ObjectPooler.Instance.GetPooledObject(item);
        // dx is measured from the hero's current x, while y is an absolute height and not an
        // offset.
        go.transform.position = new Vector3(PlayerPosition.x + dx, y, 0);
        go.SetActive(true);
        // Only enemies are registered in aliveEnemy, matching what QuietRun cleared. Coins are
        // only positioned and shown.
        if (go.GetComponent<EnemyController>() != null) Cacher.StuffGenerater.aliveEnemy.Add(go.transform);
        return go;
    }

    /// <summary>
    /// The count belongs to the current run, so each test compares it against 0 or 1 from its own
    /// start.
    /// </summary>
    static int Kills => Cacher.GameplayStatistics.EnemyKilledAGame;

    /// <summary>
    /// In these tests slot 1 shows with the magnet and slot 3 with double gold.
    /// </summary>
    static Image Icon(int slot) => Cacher.DurationSkillManager.listIconDuration[slot].skillIcon;

    [Fact]
    public void G14_CarriedPowerUpsActAtTheRunStart()
    {
        // Buying 2 of each leaves a stock of 1 after the run spends one, so all three stay
        // carried. The second test covers the other case, where a stock of 1 falls to 0 and the
        // item stops being carried.
        foreach (EPowerUp p in new[] { EPowerUp.MAGNET, EPowerUp.DOUBLEGOLD, EPowerUp.JETPACK }) Buy(p, 2);
        // Each power-up used at the run start advances this quest by one, which gives the progress
        // of 3 checked below.
        QuestUsePowerUp();
        QuietRun();
        PlayerGoldManager gold = Cacher.PlayerGoldManager;
        // One second gives the carried power-ups time to start.
        Host.Seconds(1);
        // A coin out of reach is pulled in, and counts twice.
        GameObject coin = Place(Cacher.StuffGenerater.GetComponent<GoldGenerator>().goldItem, 2, PlayerPosition.y + 3);
        Assert.True(Until(() => !coin.activeSelf, 60));
        Assert.Equal(2, gold.CollectedGold);

        Assert.True(gold.magnetEffect.activeSelf);
        // targetTrans is static and tells coins where to fly: here the hero, while the magnet pet
        // sets it to itself.
        Assert.Same(ComponentCacher.PlayerTrans, PlayerGoldManager.targetTrans);
        Assert.True(Icon(1).gameObject.activeSelf);
        Assert.Equal(2f, gold.RuntimeBonusFactor);
        Assert.True(Icon(3).gameObject.activeSelf);
        // The jetpack: no control, no gravity, at fly height, twice the run speed.
        Assert.Same(Stickman.noneState, Stickman.CurrentState);
        Assert.Equal(0f, Cacher.PlayerMovement.GetComponent<Rigidbody2D>().gravityScale);
        Assert.Equal(1f, PlayerPosition.y, 1);
        // The jetpack's 16 is twice the run speed of 8 that returns once it ends.
        Assert.Equal(16f, Cacher.PlayerMovement.currentSpeed);
        Assert.Equal(3, Quests.CurrentProgress);
        Assert.All(new[] { EPowerUp.MAGNET, EPowerUp.DOUBLEGOLD, EPowerUp.JETPACK }, p => Assert.Equal(1, Bought.GetPowerUpItemValue(p)));
        Assert.Equal(3, Bought.CarryPowerUps.Count);

        // The jetpack holds the hero in flight until x reaches 200. The test allows up to 900
        // frames (15 seconds) for that.
        Assert.True(Until(() => PlayerPosition.x >= 200, 60 * 15));
        Host.Frame();
        Assert.Same(Stickman.fallState, Stickman.CurrentState);
        Assert.True(Stickman.Field<GameObject>("exploseEffect").activeSelf);
        Assert.Equal(8f, Cacher.PlayerMovement.currentSpeed);
        Assert.Null(Object.FindObjectOfType<ActivePowerUpJetpack>());
        // targetTrans is already null just after the jetpack ends. The magnet's effect and icon
        // are only checked as gone after the next 8 seconds.
        Assert.Null(PlayerGoldManager.targetTrans);

        // Eight more seconds let the magnet and double-gold durations run out.
        Host.Seconds(8);
        Assert.False(gold.magnetEffect.activeSelf);
        Assert.False(Icon(1).gameObject.activeSelf);
        Assert.Equal(1f, gold.RuntimeBonusFactor);
        Assert.False(Icon(3).gameObject.activeSelf);
    }

    [Fact]
    public void OnlyCarriedPowerUpsInStockStart_TheLastOneSpentIsNoLongerCarried()
    {
        // The setup is: MAGNET in stock and carried; DOUBLEGOLD carried but with its stock taken
        // back to 0; JETPACK in stock but never carried. Only the magnet should start.
        Buy(EPowerUp.MAGNET, 1);
        Buy(EPowerUp.DOUBLEGOLD, 1);
        Bought.ModifyPowerUpItem(EPowerUp.DOUBLEGOLD, -1);
        Bought.ModifyPowerUpItem(EPowerUp.JETPACK, 1);
        StartRun();
        Host.Seconds(1);

        Assert.True(Cacher.PlayerGoldManager.magnetEffect.activeSelf);
        Assert.Equal(0, Bought.GetPowerUpItemValue(EPowerUp.MAGNET));
        Assert.False(Bought.IsCarryPowerUp(EPowerUp.MAGNET));
        Assert.Equal(1f, Cacher.PlayerGoldManager.RuntimeBonusFactor);
        Assert.False(Icon(3).gameObject.activeSelf);
        // Passing true includes inactive children, so the jetpack object is found even though it
        // stays hidden.
        Assert.False(Object.FindObjectOfType<PowerUpManager>().GetComponentInChildren<ActivePowerUpJetpack>(true).gameObject.activeSelf);
        Assert.Equal(1, Bought.GetPowerUpItemValue(EPowerUp.JETPACK));
        Assert.Same(Stickman.runState, Stickman.CurrentState);
    }

    [Fact]
    public void TheMagnetEndsWhenThePlayerLoses()
    {
        Buy(EPowerUp.MAGNET, 1);
        StartRun();
        Host.Seconds(1);
        // isUsingAbility is static, so it reports the magnet of whichever player set it.
        Assert.True(PlayerGoldManager.isUsingAbility);

        // The checks follow PlayerDie with no frame between them, so the magnet's effect, flag and
        // icon all end inside that call.
        Cacher.PlayerHealth.PlayerDie();
        Assert.False(Cacher.PlayerGoldManager.magnetEffect.activeSelf);
        Assert.False(PlayerGoldManager.isUsingAbility);
        Assert.False(Icon(1).gameObject.activeSelf);
    }

    [Fact]
    public void G15_FirePetFollowsTheHeroAndShootsAnEnemyAhead()
    {
        // Pet 0 carries PetFireSkill, pet 1 PetIceSkill and pet 2 PetMagnetSkill, as the
        // GetComponent calls in these tests show.
        CompanionController pet = QuietRun(0);
        Host.Seconds(2);
        // After two seconds the pet trails the hero by 0 to 6 units and flies 2 above it, to the
        // nearest unit.
        Assert.InRange(PlayerPosition.x - pet.transform.position.x, 0f, 6f);
        Assert.Equal(PlayerPosition.y + 2, pet.transform.position.y, 0);

        Transform bullet = pet.GetComponent<PetFireSkill>().fireBullet;
        GameObject enemy = Place(Cacher.StuffGenerater.enemy1Item, 8);
        Assert.True(Until(() => bullet.gameObject.activeSelf));
        Assert.True(Until(() => Kills == 1, 60));
        // The bullet stops at the enemy, so its x matches the enemy's to the nearest unit.
        Assert.Equal(enemy.transform.position.x, bullet.position.x, 0);
        Assert.Equal(3, StickmanController.BladeNumber);
        Assert.True(Until(() => !bullet.gameObject.activeSelf, 20));
        // Pause, then Home, leaves the scene, after which the base class checks the handlers the
        // run left behind.
        Press("Pause");
        Press("Home");
        AssertHandlersLiveAndSingle();
    }

    [Fact]
    public void G15_IcePetFiresAndItsIceBreaksOnAnEnemy()
    {
        PetIceSkill ice = QuietRun(1).GetComponent<PetIceSkill>();
        // The ice pet's bullet shows within 200 frames even though no enemy has been placed yet.
        Assert.True(Until(() => ice.iceBullet.gameObject.activeSelf, 200));
        GameObject enemy = Place(Cacher.StuffGenerater.enemy1Item, 6);
        Assert.True(Until(() => Kills == 1, 40));
        Assert.False(ice.iceBullet.gameObject.activeSelf);
        // The break effect plays at the enemy or up to 1 unit before it.
        Assert.InRange(ice.brokeEffect.transform.position.x, enemy.transform.position.x - 1, enemy.transform.position.x);
        Assert.True(ice.brokeEffect.isPlaying);
    }

    [Fact]
    public void G15_MagnetPetPullsCoinsToItself()
    {
        PetMagnetSkill magnet = QuietRun(2).GetComponent<PetMagnetSkill>();
        // Within 200 frames the pet points the shared targetTrans at itself, so coins fly to the
        // pet instead of the hero.
        Assert.True(Until(() => PlayerGoldManager.targetTrans == magnet.transform, 200));
        Assert.True(magnet.magnetEffect.activeSelf);
        // The offset is worked out from the pet's x, so the coin lands 2 to the right of the pet
        // at height 0.
        GameObject coin = Place(Cacher.StuffGenerater.GetComponent<GoldGenerator>().goldItem, magnet.transform.position.x - PlayerPosition.x + 2, 0);
        Assert.True(Until(() => !coin.activeSelf, 120));
        Assert.Equal(1, Cacher.PlayerGoldManager.CollectedGold);
        // The pet's magnet ends on its own within 200 frames, and its effect hides with it.
        Assert.True(Until(() => !PlayerGoldManager.isUsingAbility, 200));
        Assert.False(magnet.magnetEffect.activeSelf);
    }

    [Fact]
    public void TheFirePetShootsNothingBehindIt_StopsAtLoseAndShootsAgainAfterSaveMe()
    {
        PetFireSkill fire = QuietRun(0).GetComponent<PetFireSkill>();
        // The enemy is placed 1 unit behind firePosition, where the pet must not shoot.
        Place(Cacher.StuffGenerater.enemy1Item, fire.firePosition.position.x - PlayerPosition.x - 1);
        Host.Seconds(1);
        Assert.False(fire.fireBullet.gameObject.activeSelf);

        // After the hero dies, an enemy placed 3 ahead is left alone: no bullet and no kill in 2
        // seconds.
        Cacher.PlayerHealth.PlayerDie();
        Host.Seconds(1.5f);
        Place(Cacher.StuffGenerater.enemy1Item, 3);
        Host.Seconds(2);
        Assert.False(fire.fireBullet.gameObject.activeSelf);
        Assert.Equal(0, Kills);
        // Reviving through Save Me starts the shooting again, and the enemy placed during the loss
        // is killed.
        Press("Save Me");
        Assert.True(Until(() => Kills == 1, 60));
    }

    [Fact]
    public void TheMagnetPetGivesWayToAnotherMagnetAndResumesWhenItEnds()
    {
        PetMagnetSkill pet = QuietRun(2).GetComponent<PetMagnetSkill>();
        Assert.True(Until(() => PlayerGoldManager.targetTrans == pet.transform, 200));
        Transform pickup = Cacher.StuffGenerater.pfMagnetItem;
        // The magnet pickup is put 1 unit ahead so the running hero collects it.
        pickup.position = PlayerPosition + Vector3.right;
        pickup.gameObject.SetActive(true);
        // The hero's own magnet takes targetTrans from the pet, and the pet's effect hides.
        Assert.True(Until(() => PlayerGoldManager.targetTrans == ComponentCacher.PlayerTrans, 20));
        Assert.False(pet.magnetEffect.activeSelf);
        Host.Seconds(4);
        Assert.Same(ComponentCacher.PlayerTrans, PlayerGoldManager.targetTrans);

        // Once the hero's magnet ends (within 600 frames), the pet takes targetTrans back and
        // shows its effect again.
        Assert.True(Until(() => !PlayerGoldManager.isUsingAbility, 60 * 10));
        Assert.True(Until(() => PlayerGoldManager.targetTrans == pet.transform, 200));
        Assert.True(pet.magnetEffect.activeSelf);
    }
}
