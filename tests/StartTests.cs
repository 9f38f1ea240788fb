// Jobs G1-G4 and G16: the run as the host starts it, driven by HUD buttons, swipes, the back key and frames.
using System.Collections.Generic;
using System.Linq;
using Common.Pooling;
using Gameplay;
using Gameplay.Character;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void G1_RunStarts()
    {
        // Both handlers write into one list, so the assertion below also checks the order: the
        // hero is spawned before START is announced.
        var events = new List<string>();
        GameStateManager.PlayerSpawned onSpawn = p => events.Add("spawn " + p.name);
        GameStateManager.GameStateChanged onState = s => events.Add(s.ToString());
        GameStateManager.onPlayerSpawned += onSpawn;
        GameStateManager.gameStateChanged += onState;
        // The handlers are taken off in finally because the events are static; left attached after
        // a failure, they would keep adding to this list during later tests.
        try
        {
            StartRun();
        }
        finally
        {
            GameStateManager.onPlayerSpawned -= onSpawn;
            GameStateManager.gameStateChanged -= onState;
        }
        // The expected clone name is built from the configured hero id. For example, id 2 gives
        // "Hero 2(Clone)".
        int hero = ScriptableObjectData.GameplayConstructor.HeroID;
        Assert.Equal(new[] { "spawn Hero " + hero + "(Clone)", "START" }, events);
        // After start, exactly one GameInit and one PlayerComponents must exist, so the scene load
        // has duplicated neither.
        Assert.Single(Object.FindObjectsOfType<GameInit>());
        Assert.Single(Object.FindObjectsOfType<PlayerComponents>());
        Assert.Equal(1f, Cacher.PlayerHealthBar.Field<UnityEngine.UI.Image>("fillBar").fillAmount);
        Assert.Same(ScriptableObjectData.CharacterAvatar.GetGameplayAvatar(hero), Cacher.PlayerAvatar.sprite);

        // The background pieces are read before time runs, so their order can be compared once the
        // run has recycled them.
        BackMovement[] backs = GameInit.Instance.BackgroundManager.currentActiveBack.GetComponentsInChildren<BackMovement>();
        Host.Seconds(11);
        // After 11 seconds the camera's x stays 5 units ahead of the hero's x, to three decimals.
        Assert.Equal(PlayerPosition.x + 5, Camera.main.transform.position.x, 3);
        Assert.True(PlayerPosition.x > 80, "the hero runs right");
        // Ground tiles must reach more than 20 units ahead of the camera, and none may lie more
        // than two tile widths behind it, so tiles are made ahead and removed behind.
        float[] tiles = Object.FindObjectsOfType<Gameplay.Ground>().Select(g => g.transform.position.x).ToArray();
        Assert.Contains(tiles, x => x > Camera.main.transform.position.x + 20);
        Assert.DoesNotContain(tiles, x => x < Camera.main.transform.position.x - 2 * GameplayScene.TileWidth);
        Assert.Contains(Object.FindObjectsOfType<HighGround>(), h => h.transform.position.x > PlayerPosition.x);
        // The first piece went out on the left and came back ahead of the second.
        Assert.True(backs[0].transform.localPosition.x > backs[1].transform.localPosition.x);
    }

    [Fact]
    public void G2_JumpDoubleJumpFallLand()
    {
        StartRun();
        // The test waits until the hero is grounded, so the first jump starts from the ground and
        // groundY is the resting height.
        Assert.True(Until(() => Cacher.PlayerMovement.isGrounded));
        float groundY = PlayerPosition.y;
        Press("Jump");
        Assert.Same(Stickman.jump1State, Stickman.CurrentState);
        // Ten frames later the hero is in the air, and a second press gives the double jump with
        // its Jump2 clip.
        Host.Frames(10);
        Press("Jump");
        Assert.Same(Stickman.jump2State, Stickman.CurrentState);
        Assert.Equal("Jump2", Stickman.anim.CurrentStateName);
        // A third press in the air changes nothing: the state stays jump2, so only two jumps chain
        // before landing.
        Press("Jump");
        Assert.Same(Stickman.jump2State, Stickman.CurrentState);
        Assert.True(Until(() => Stickman.CurrentState == Stickman.fallState));
        Assert.True(Until(() => Stickman.CurrentState == Stickman.runState));
        // The landing must come back to the starting height to two decimals.
        Assert.Equal(groundY, PlayerPosition.y, 2);
        Assert.Equal("Run", Stickman.anim.CurrentStateName);

        // A one-way platform ahead: jumped through from below, landed on from above.
        GameObject platform = ObjectPooler.Instance.GetPooledObject(Cacher.StuffGenerater.highGround3Item);
        platform.transform.position = new Vector3(PlayerPosition.x + 6, -1f, 0);
        platform.SetActive(true);
        Press("Jump");
        Assert.True(Until(() => PlayerPosition.y > -1f));
        Assert.True(Until(() => Stickman.CurrentState == Stickman.runState));
        Assert.Equal(-1f, PlayerPosition.y, 2);
    }

    [Fact]
    public void G3_BaseAttack()
    {
        // The scene is loaded without StartRun, so this first press comes before the hero runs and
        // must not enter the attack state.
        SceneManager.LoadScene("Gameplay");
        Host.Seconds(0.5f);
        Assert.True(Build.Find<UnityEngine.UI.Button>("Attack").Press());
        Host.Frame();
        Assert.NotSame(Stickman.runAttackState, Stickman.CurrentState);
        Assert.True(Until(() => Stickman.CurrentState == Stickman.runState));

        // A target in reach, with 3 health.
        GameObject target = Build.Obj("Target", null, PlayerPosition + new Vector3(1.5f, 0.75f, 0));
        Build.Box(target, new Vector2(1, 3f), true);
        target.AddComponent<Stat>().Set("originHealth", 3);
        target.AddComponent<Body>().Set("softBody", target.GetComponent<BoxCollider2D>());
        target.AddComponent<Character>();
        target.transform.SetParent(Camera.main.transform, true);
        var cooldown = Cacher.ListImgCDSkill[0];
        var impacter = Cacher.PlayerBaseAttack.Field<GameObject>("impacter");

        // One press enters runAttackState with the Atk clip and fills the first skill cooldown
        // image past half. The impacter stays off until the strike frame, which comes within 10
        // frames, and two frames later the target is at 2 of its 3 health.
        Press("Attack");
        Assert.Same(Stickman.runAttackState, Stickman.CurrentState);
        Assert.Equal("Atk", Stickman.anim.CurrentStateName);
        Assert.True(cooldown.fillAmount > 0.5f);
        Assert.False(impacter.activeSelf);
        Assert.True(Until(() => impacter.activeSelf, 10));
        Host.Frames(2);
        Assert.Equal(2, target.GetComponent<Stat>().CurrentHealth);
        // A second press while the attack is running keeps runAttackState. Within 20 frames the
        // hero is running again, the impacter is off and the cooldown has emptied.
        Press("Attack");
        Assert.Same(Stickman.runAttackState, Stickman.CurrentState);
        Assert.True(Until(() => Stickman.CurrentState == Stickman.runState, 20));
        Assert.False(impacter.activeSelf);
        Assert.True(Until(() => cooldown.fillAmount == 0, 20));

        // Attacking in the air gives jumpAttackState and the JumpAtk clip, then a fall. Its hit
        // takes one more point, leaving the target at 1.
        Press("Jump");
        Press("Attack");
        Assert.Same(Stickman.jumpAttackState, Stickman.CurrentState);
        Assert.True(Until(() => Stickman.anim.CurrentStateName == "JumpAtk", 5));
        Assert.True(Until(() => Stickman.CurrentState == Stickman.fallState, 20));
        Assert.Equal(1, target.GetComponent<Stat>().CurrentHealth);
    }

    [Fact]
    public void G4_SwipeDash()
    {
        StartRun();
        // The plain run over half a second is measured first, as the baseline for the dash.
        float x = PlayerPosition.x;
        Host.Seconds(0.5f);
        float run = PlayerPosition.x - x;
        // A horizontal swipe to the right, at screen height 500, must bring up the FlashAtk clip
        // within 10 frames.
        EasyTouch.Swipe(new Vector2(600, 500), new Vector2(1300, 500));
        Assert.True(Until(() => Stickman.anim.CurrentStateName == "FlashAtk", 10));
        x = PlayerPosition.x;
        Host.Seconds(0.5f);
        // The half second after the dash must cover more than the baseline plus 3 units. Then the
        // hero's horizontal velocity is 8 and it is back in the run state.
        Assert.True(PlayerPosition.x - x > run + 3, "the dash adds distance");
        Assert.Equal(8f, Cacher.PlayerMovement.Velocity.x, 3);
        Assert.Same(Stickman.runState, Stickman.CurrentState);
    }

    [Fact]
    public void G16_PauseResumeHomeBack()
    {
        StartRun();
        AssertHandlersLiveAndSingle();
        // A HighGroundManager in the scene, its platform prefab saved active: the platforms keep themselves across scenes.
        GameObject spare = Build.Prefab("Spare Platform", true);
        spare.AddComponent<HighGround>().Set("box2D", Build.Box(spare, new Vector2(3, 0.5f)));
        spare.transform.position = new Vector3(-50, 0, 0);
        // Manager builds a HighGroundManager prefab around spare and instantiates it. It is called
        // again after the scene change, to see whether a second manager makes more platforms.
        HighGroundManager Manager()
        {
            GameObject go = Build.Prefab("HighGroundManager", true, typeof(HighGroundManager));
            go.GetComponent<HighGroundManager>().Set("highGround1", spare).Set("highGround2", spare).Set("highGround3", spare);
            return Object.Instantiate(go).GetComponent<HighGroundManager>();
        }
        HighGroundManager manager = Manager();
        // The three pools together hold 23 platforms. This list is kept so it can be counted
        // against after Home.
        List<Transform> platforms = manager.poolHighGround1.Concat(manager.poolHighGround2).Concat(manager.poolHighGround3).ToList();
        Assert.Equal(23, platforms.Count);
        Host.Seconds(2);
        Press("Pause");
        Host.Frame();
        // The pause screen is found as the grandparent of its Current Distance text, which shows
        // the distance followed by " m".
        GameObject pause = Build.Find<UnityEngine.UI.Text>("Current Distance").transform.parent.parent.gameObject;
        Assert.Equal(0f, Time.timeScale);
        Assert.True(pause.activeSelf);
        Assert.Equal(Cacher.PlayerScoreManager.DistanceRun + " m", Build.Find<UnityEngine.UI.Text>("Current Distance").text);
        // With timeScale at 0, a second of frames must leave the hero where it was.
        float x = PlayerPosition.x;
        Host.Seconds(1);
        Assert.Equal(x, PlayerPosition.x);

        Press("Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(pause.activeSelf);
        Host.Seconds(1);
        // The hero must cover more than 5 units in the second after Resume.
        Assert.True(PlayerPosition.x > x + 5);
        // The screen was shown while the game stood still, so it does not come back once time runs again.
        Assert.False(pause.activeSelf);

        // The back key pauses like the button does; two frames are given for the key to be read.
        Host.PressKey(KeyCode.Escape);
        Host.Frames(2);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(pause.activeSelf);

        // Home loads Main and puts timeScale back to 1, so the paused time does not carry into the
        // menu.
        Press("Home");
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        AssertHandlersLiveAndSingle();
        StartRun();
        Manager();
        AssertHandlersLiveAndSingle();
        // The platforms outlived the first scene, so the next one makes none.
        Assert.Equal(23, Object.FindObjectsOfType<HighGroundManager>().SelectMany(m => m.poolHighGround1.Concat(m.poolHighGround2)
            .Concat(m.poolHighGround3)).Concat(platforms).Distinct().Count(p => p != null));
        Assert.Single(Object.FindObjectsOfType<GameInit>());
        Assert.Single(Object.FindObjectsOfType<PlayerComponents>());
        // The back key still pauses in the next run.
        Host.PressKey(KeyCode.Escape);
        Host.Frames(2);
        Assert.Equal(0f, Time.timeScale);
    }
}
