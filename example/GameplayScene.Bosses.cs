// Bosses and the portal (jobs G11, G12): the bosses of StuffGenerator.listBoss under the camera with their attacks,
// clips and events, their pooled shots and bombs, the stages that call them, the entrance and exit gates, the tunnel.
using System;
using System.Collections.Generic;
using System.Linq;
using Gameplay;
using Gameplay.Character;
using Gameplay.Combat;
using MyNamespace;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameAssets
{
    static partial void RegisterBosses() => BossAssets.Register();
}

/// <summary>The boss side's assets: layers, pooled shots and bombs, and small parts the boss builders share.</summary>
public static class BossAssets
{
    /// <summary>Layers: boss bombs (they land on Ground); portal gates (met by the hero's feet only). Boss strikes use EnemyAttack.</summary>
    public const int BombLayer = 16, PortalLayer = 17;

    /// <summary>Pooled prefabs: boss 1's shot (EnemyProjectile), boss 5's tune (Boss5Projectile), boss 3's bomb (BomBoss3).</summary>
    public static GameObject BossProjectile, BossTune, BossBomb;

    public static void Register()
    {
        LayerMask.SetLayerName(BombLayer, "Bomb");
        LayerMask.SetLayerName(PortalLayer, "Portal");
        Physics2D.IgnoreLayerCollision(GameAssets.Ground, BombLayer, false);
        for (int l = 0; l < 32; l++)
        {
            Physics2D.IgnoreLayerCollision(PortalLayer, l, l != GameAssets.Player);
        }
        BossProjectile = Shot<EnemyProjectile>("Boss Shot");
        BossTune = Shot<Boss5Projectile>("Boss Tune");
        BossBomb = Bomb();
    }

    /// <summary>A trigger that takes damage from the impactable thing it meets: on EnemyAttack, the hero's soft body only.</summary>
    public static SkillImpacter Impacter(string name, Transform parent, Vector2 size, int damage, int layer = GameAssets.EnemyAttack)
    {
        GameObject go = Build.Obj(name, parent, typeof(SpriteRenderer), typeof(SkillImpacter));
        go.layer = layer;
        Build.Box(go, size, true);
        return go.GetComponent<SkillImpacter>().Set("damage", damage);
    }

    /// <summary>An effect that shows for a while, then hides itself: a clip whose end event is OnActivitiveChange.DisableObject.</summary>
    public static GameObject Blink(string name, Transform parent, float seconds, string clip = "Play")
    {
        GameObject go = Build.Obj(name, parent, typeof(SpriteRenderer), typeof(OnActivitiveChange));
        go.Get<Animator>().AddState(clip, seconds, false, (seconds, "DisableObject", null));
        go.SetActive(false);
        return go;
    }

    /// <summary>A shot flying at the player: breaks when struck (TrapStat), bursts on the player.</summary>
    static GameObject Shot<T>(string name) where T : EnemyProjectile
    {
        GameObject go = Build.Prefab(name, false);
        Build.Body(go, false, 0f);
        GameObject body = Build.Obj("Body", go.transform, typeof(TrapBody), typeof(TrapStat));
        body.GetComponent<TrapBody>().Set("softBody", Build.Box(body, new Vector2(0.6f, 0.6f), true)).Set("bodyCenter", body.transform).Set("bodyPivot", go.transform);
        go.AddComponent<T>().Set("trapBody", body.GetComponent<TrapBody>()).Set("trapStat", body.GetComponent<TrapStat>())
            .Set("impacter", Impacter("Impacter", go.transform, new Vector2(0.5f, 0.5f), 3))
            .Set("visualProjectile", Build.Obj("Visual", go.transform, typeof(SpriteRenderer))).Set("explose", Blink("Explose", go.transform, 0.3f));
        return go;
    }

    /// <summary>Falls and lands; bursts on the player; struck by the hero it flies back and bursts on the boss.</summary>
    static GameObject Bomb()
    {
        GameObject go = Build.Prefab("Boss Bomb", false, typeof(SpriteRenderer));
        go.layer = BombLayer;
        Build.Body(go);
        Build.Box(go, new Vector2(0.6f, 0.6f), false, new Vector2(0, 0.3f));
        GameObject body = Build.Obj("Body", go.transform, new Vector3(0, 0.3f, 0), typeof(BodyImpacter));
        Build.Box(body, new Vector2(0.8f, 0.8f), true);
        SkillImpacter toPlayer = Impacter("Player Impacter", go.transform, new Vector2(0.6f, 0.6f), 5);
        SkillImpacter toBoss = Impacter("Enemy Impacter", go.transform, new Vector2(0.8f, 1f), 2, 0);
        toPlayer.transform.localPosition = toBoss.transform.localPosition = new Vector3(0, 0.4f, 0);
        go.AddComponent<BomBoss3>().Set("visual", Build.Obj("Visual", go.transform, typeof(SpriteRenderer)))
            .Set("playerImpacter", toPlayer).Set("enemyImpacter", toBoss)
            .Set("body", body.GetComponent<BodyImpacter>())
            .Set("fxExplose", Build.Particle("Explosion", go.transform, 1));
        return go;
    }
}

public static partial class GameplayScene
{
    /// <summary>Boss ids 1..BossCount, one a stage (the last stage repeats); health per stage from 6, +2 a stage.</summary>
    public const int BossCount = 6;

    static partial void BuildBosses(Scene ctx)
    {
        // BuildWorld's stages, each with its boss.
        var stages = ctx.Stage.Field<List<StageData>>("listStageData");
        for (int i = 0; i < stages.Count; i++)
        {
            stages[i].listBossID = new List<int> { Math.Min(i + 1, BossCount) };
        }

        Image flash = global::Build.Image("Boss Flash", ctx.Hud);
        flash.enabled = false;
        ctx.Stuff.listBoss = Enumerable.Range(1, BossCount).Select(id => Boss(ctx, id, flash)).ToList();
        BuildPortal(ctx);
    }

    /// <summary>A clip of the boss animator: name (= its trigger), seconds, events.</summary>
    static (string name, float length, (float, string, object)[] events) Clip(string name, float length, params (float, string, object)[] events)
        => (name, length, events);

    /// <summary>
    /// One boss: an inactive camera child entering from (12,0,10), with BossController, BossHealth (bar on the HUD),
    /// Body (a 3x3 trigger soft body), an Animator (Idle, Hit from Idle, Die, and the attack clips), a magic shield.
    /// </summary>
    static GameObject Boss(Scene ctx, int id, Image flash)
    {
        GameObject boss = global::Build.Obj("Boss " + id, ctx.Camera.transform, new Vector3(12, 0, 10), typeof(SpriteRenderer));
        GameObject soft = global::Build.Obj("Soft Body", boss.transform);
        boss.AddComponent<Body>().Set("bodyPivot", boss.transform).Set("bodyCenter", soft.transform).Set("softBody", global::Build.Box(soft, new Vector2(3, 3), true));

        GameObject bar = global::Build.UI("Boss " + id + " Bar", ctx.Hud);
        var health = boss.AddComponent<BossHealth>();
        health.healBarTrans = bar.transform;
        health.valueBar = global::Build.Image("Fill", bar.transform);
        health.valueText = global::Build.Text("Boss " + id + " Health", bar.transform);
        health.flashScreen = flash;
        health.listBlood = new List<GameObject> { BossAssets.Blink("Blood", boss.transform, 0.3f), BossAssets.Blink("Blood", boss.transform, 0.3f) };
        health.offsetYPosition = 2;
        health.Set("maxHealthStage", Enumerable.Range(0, BossCount).Select(s => 6 + 2 * s).ToList());
        bar.SetActive(false);

        var controller = boss.AddComponent<BossController>();
        controller.idleXArea = new Vector2(-2.5f, 0f);
        controller.idleYArea = new Vector2(-2f, -0.5f);
        Transform fire = global::Build.Obj("Fire Position", boss.transform, new Vector3(-1.8f, 0, 0)).transform;
        var clips = new List<(string, float, (float, string, object)[])>();
        switch (id)
        {
            case 1:
                Melee(boss, clips);
                boss.AddComponent<BossRangeAttack>().atkNumber = 2;
                boss.AddComponent<EnemyProjectileTrigger>().Set("projectileItem", GameAssets.PoolItem(BossAssets.BossProjectile)).Set("firePosition", fire);
                clips.Add(Clip("Atk2", 0.5f, (0.3f, "FireProjectile", null)));
                break;
            case 2:
                var bees = boss.AddComponent<BeeInvoker>();
                bees.atkNumber = 1;
                bees.numberOfInvokedBee = 3;
                bees.listBee = Enumerable.Range(0, 3).Select(i => Bee(boss.transform)).ToList();
                clips.Add(Clip("Atk1", 0.5f));
                var boomerang = boss.AddComponent<Boomerang>();
                boomerang.transBoomerang = BossAssets.Impacter("Boomerang", boss.transform, new Vector2(0.8f, 0.8f), 3).transform;
                boomerang.transBoomerang.gameObject.SetActive(false);
                boomerang.throwSpeed = 12;
                boomerang.offsetThrow = new Vector2(-1, 0.5f);
                boomerang.boomerangIdleDuration = 0.5f;
                clips.Add(Clip("Throw", 0.5f, (0.2f, "ThrowTheBoomerang", null)));
                break;
            case 3:
                boss.AddComponent<BossRangeAttack>().atkNumber = 1;
                boss.AddComponent<BomGenerator>().Set("bomItem", GameAssets.PoolItem(BossAssets.BossBomb));
                clips.Add(Clip("Atk1", 0.8f, (0.2f, "FallABom", null), (0.6f, "ShakeOnExplosion", null), (0.6f, "MakeExplosionSound", null)));
                var spear = boss.AddComponent<SpearThrower>();
                spear.transSpear = BossAssets.Impacter("Spear", boss.transform, new Vector2(1.2f, 0.3f), 5).transform;
                spear.transSpear.gameObject.SetActive(false);
                spear.throwPos = global::Build.Obj("Throw Position", boss.transform, new Vector3(-1, 1, 0)).transform;
                spear.speed = 15;
                spear.hitGroundFX = global::Build.Particle("Spear Hit", boss.transform, 1);
                spear.asHitGround = boss.AddComponent<AudioSource>();
                clips.Add(Clip("Throw", 0.5f, (0.2f, "ThrowSpear", null)));
                break;
            case 4:
                GameObject hand = BossAssets.Blink("Devil Hand", boss.transform, 1.5f, "Devil Hand");
                global::Build.Box(hand, new Vector2(5, 2), true);
                hand.layer = GameAssets.EnemyAttack;
                hand.AddComponent<SkillImpacter>().Set("damage", 5);
                boss.AddComponent<DevilHand>().devilHand = hand;
                clips.Add(Clip("Devil Hand", 1f));
                var meteors = boss.AddComponent<MeteorInvoker>();
                meteors.meteorSpeed = 10;
                meteors.listMeteor = Enumerable.Range(0, 3).Select(i => BossAssets.Impacter("Meteor", boss.transform, new Vector2(1, 1), 5).transform).ToList();
                // A meteor's impact (it meets only the hero's soft body) shows its explosion and hides it.
                meteors.listMeteor.ForEach(m => m.gameObject.AddComponent<OnInteractOther>().Set("onInteractEvent", global::Build.Events(() => meteors.PresentExploseFX(meteors.listMeteor.IndexOf(m)), () => m.gameObject.SetActive(false))));
                meteors.listMeteor.ForEach(m => m.gameObject.SetActive(false));
                meteors.listGroundFx = Enumerable.Range(0, 3).Select(i => global::Build.Particle("Meteor Ground", boss.transform, 1)).ToList();
                meteors.listExploseFx = Enumerable.Range(0, 3).Select(i => global::Build.Particle("Meteor Explose", boss.transform, 1)).ToList();
                meteors.listExplosionSound = new List<AudioSource> { boss.AddComponent<AudioSource>() };
                clips.Add(Clip("Meteor", 1f));
                break;
            case 5:
                Melee(boss, clips);
                var shout = boss.AddComponent<SilentShout>();
                shout.silentEffect = global::Build.Obj("Silent Effect", boss.transform, typeof(SpriteRenderer));
                shout.tuneEffect = global::Build.Obj("Tune Effect", boss.transform, typeof(SpriteRenderer));
                shout.silentEffect.SetActive(false);
                shout.tuneEffect.SetActive(false);
                shout.silentDuration = 3;
                shout.Set("projectileItem", GameAssets.PoolItem(BossAssets.BossTune)).Set("firePosition", fire);
                clips.Add(Clip("Shout", 1f));
                break;
            default:
                boss.AddComponent<EnemyAttacker>().Set("eDamage", 5);
                boss.AddComponent<FlashAttack>().offsetMelee = new Vector2(1.5f, 0.5f);
                boss.AddComponent<FlashIdle>();
                clips.Add(Clip("FadeOut", 0.1f));
                clips.Add(Clip("FadeIn", 0.1f));
                clips.Add(Clip("FlashAtk", 0.4f, (0.2f, "MakeDamage", null)));
                break;
        }

        Animator anim = global::Build.Animator(boss, ("Idle", 1f, true), ("Die", 1f, false), ("Hit", 0.2f, false));
        anim.AddTransition("Die", "Die");
        anim.AddTransition("Hit", "Hit", "Idle");
        anim.AddExit("Hit", "Idle");
        foreach (var (name, length, events) in clips)
        {
            anim.AddState(name, length, false, events);
            anim.AddTransition(name, name);
            anim.AddExit(name, "Idle");
        }
        controller.anim = anim;

        GameObject shieldRoot = global::Build.Obj("Magic Shield", boss.transform, typeof(MagicShield));
        GameObject shield = global::Build.Obj("Shield", shieldRoot.transform, typeof(SpriteRenderer), typeof(OnActivitiveChange));
        Animator shieldAnim = global::Build.Animator(shield, ("Shield Open", 0.5f, true));
        shieldAnim.AddState("Shield Close", 0.3f, false, (0.3f, "DisableObject", null));
        shieldAnim.AddTransition("Shield Close", "Shield Close");
        shield.SetActive(false);
        var magic = shieldRoot.GetComponent<MagicShield>();
        magic.bossController = controller;
        magic.shield = shieldAnim;
        boss.SetActive(false);
        return boss;
    }

    /// <summary>Program's status line for the boss fight and the portal road.</summary>
    public static string BossStatus()
    {
        StuffGenerator stuff = ComponentCacher.Instance.StuffGenerater;
        var bosses = stuff.listBoss.Where(b => b.activeInHierarchy).Select(b => b.GetComponent<BossController>()).Select(c =>
            $"{c.name} {c.currentState.GetType().Name} anim {c.anim.CurrentStateName} health {c.GetComponent<BossHealth>().CurrentHealth}"
            + (c.GetComponentInChildren<MagicShield>().shield.gameObject.activeSelf ? " shield" : ""));
        string Gate(Transform t) => t.gameObject.activeSelf ? t.position.x.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) : "-";
        return $"bosses: {string.Join(", ", bosses.DefaultIfEmpty("-"))}  left: {ComponentCacher.Instance.StageManager.numberOfBoss}"
            + $"  entrance: {Gate(stuff.entrance)}  exit: {Gate(stuff.exitGate)}  background: {GameInit.Instance.BackgroundManager.currentActiveBack.name}";
    }

    /// <summary>A rush to the hero whose clip's damage frame goes out through EnemyAttacker.</summary>
    static void Melee(GameObject boss, List<(string, float, (float, string, object)[])> clips)
    {
        boss.AddComponent<EnemyAttacker>().Set("eDamage", 5);
        var melee = boss.AddComponent<BossMeleeAttack>();
        melee.atkNumber = 1;
        melee.offsetMelee = new Vector2(1.5f, 0.5f);
        clips.Add(Clip("Atk1", 0.5f, (0.25f, "MakeDamage", null)));
    }

    /// <summary>A bee that stings on contact, with Atk/Idle clips and a flash that hides itself.</summary>
    static LittleBee Bee(Transform boss)
    {
        SkillImpacter sting = BossAssets.Impacter("Bee", boss, new Vector2(0.6f, 0.6f), 3);
        Animator anim = global::Build.Animator(sting.gameObject, ("Idle", 0.5f, true), ("Atk", 0.5f, true));
        global::Build.Triggers(anim, "Idle", "Atk");
        var bee = sting.gameObject.AddComponent<LittleBee>();
        bee.idlePos = 5;
        bee.outScreen = -12;
        bee.speed = 15;
        bee.delayToAttack = 0.5f;
        bee.anim = anim;
        bee.flySound = bee.dieSound = sting.gameObject.AddComponent<AudioSource>();
        bee.flashEffect = BossAssets.Blink("Bee Flash", boss, 0.2f).transform;
        sting.gameObject.SetActive(false);
        return bee;
    }

    /// <summary>
    /// The portal road: the entrance (jumps the hero in, raises COMEINPORTAL on contact), the exit gate
    /// (COMEOUTPORTAL), both hiding once passed; the screen cover; the tunnel effect camera with its lights.
    /// </summary>
    static void BuildPortal(Scene ctx)
    {
        GameObject cover = global::Build.Canvas("Portal Cover", false);
        Image coverImage = global::Build.Image("Cover", cover.transform);

        GameObject entrance = Gate("Entrance", GameState.COMEINPORTAL, typeof(Entrance));
        // Taller than the highest jump (a quick double tap lifts the hero's feet to y 10.3), so no jump clears it.
        entrance.GetComponent<BoxCollider2D>().size = new Vector2(1, 24);
        var enter = entrance.GetComponent<Entrance>();
        enter.distanceToJump = 3;
        enter.screenCover = coverImage;
        entrance.AddComponent<OnActivitiveChange>().Set("onEnableEvent", global::Build.Events(() => enter.enabled = true));
        ctx.Stuff.entrance = entrance.transform;
        ctx.Stuff.exitGate = Gate("Exit Gate", GameState.COMEOUTPORTAL).transform;

        GameObject tunnel = global::Build.Obj("Portal Camera", null, new Vector3(0, 0, -10), typeof(Camera), typeof(SwitchingStageEffect));
        tunnel.GetComponent<Camera>().enabled = false;
        var effect = tunnel.GetComponent<SwitchingStageEffect>();
        effect.back1Trans = global::Build.Obj("Tunnel 1", tunnel.transform, new Vector3(0, 0, 10), typeof(SpriteRenderer)).transform;
        effect.back2Trans = global::Build.Obj("Tunnel 2", tunnel.transform, new Vector3(0, 0, 10), typeof(SpriteRenderer)).transform;
        effect.back1Trans.gameObject.SetActive(false);
        effect.back2Trans.gameObject.SetActive(false);
        GameObject light = global::Build.Obj("Portal Light", tunnel.transform, new Vector3(0, 0, 10), typeof(SpriteRenderer), typeof(PortalLight));
        light.GetComponent<PortalLight>().Set("moveSpeed", 20f).Set("moveRotation", Vector3.left).Set("offsetScreen", 10f);
        light.SetActive(false);
        effect.listLight = new List<GameObject> { light };
        effect.camUI = global::Build.Obj("UI Camera", null, typeof(Camera)).GetComponent<Camera>();
    }

    /// <summary>A gate on the Portal layer whose contact raises the state (GameStateInvoker by its number, as the inspector holds it).</summary>
    static GameObject Gate(string name, GameState state, params Type[] more)
    {
        GameObject gate = global::Build.Obj(name, null, typeof(SpriteRenderer), typeof(GameStateInvoker), typeof(OnInteractOther), typeof(DeactivateOnPassScreen));
        foreach (Type t in more) gate.AddComponent(t);
        gate.layer = BossAssets.PortalLayer;
        global::Build.Box(gate, new Vector2(1, 5), true, new Vector2(0, 1.5f));
        var invoker = gate.GetComponent<GameStateInvoker>();
        gate.GetComponent<OnInteractOther>().Set("onInteractEvent", global::Build.Events(() => invoker.InvokeGameState((int)state)));
        var pass = gate.GetComponent<DeactivateOnPassScreen>();
        pass.offScreen = 10;
        pass.offScreenEvent.AddPersistentListener(() => gate.SetActive(false));
        gate.SetActive(false);
        return gate;
    }
}
