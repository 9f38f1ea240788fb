// Job G13: the character skills from the skill buttons (heroes 0-5 of GameplayScene.HeroSkills), each with its effect,
// duration icon, cooldown, end and cuts; and the rules of CharacterSkill, PlayerInput and DurationSkillManager.
using System.Linq;
using Gameplay;
using Gameplay.Character;
using Gameplay.Combat;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test picks a hero through HeroID and presses that hero's skill buttons by name. Raising
/// game states directly stands in for the portal, the boss's end and the revive, and the test
/// checks that each of these cuts the skill.
/// </summary>
public class SkillTests : GameTest
{
    static PlayerInput Input => Cacher.PlayerInput;
    /// <summary>
    /// Slot 0 of the duration icons is the skill's icon. Slot 2 is the one DurationIcons uses for
    /// DUALSCORE.
    /// </summary>
    static IconDurationShow Icon => GameplayScene.Current.Durations.listIconDuration[0];
    static bool IconShown => Icon.skillIcon.gameObject.activeSelf;
    static Image Cover(int n) => Cacher.ListImgCDSkill[n];
    static Transform Hero => Cacher.PlayerMovement.transform;
    /// <summary>
    /// Passing true finds a skill component even while its object is hidden.
    /// </summary>
    static T Skill<T>() where T : Component => Hero.GetComponentInChildren<T>(true);
    /// <summary>
    /// FindObjectsOfType returns only active objects, so a null from Shown means the object is
    /// missing or hidden.
    /// </summary>
    static GameObject Shown(string name) => Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
    static int CountShown(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);
    /// <summary>
    /// The event is invoked directly, without playing the portal, boss or revive that would
    /// normally raise it.
    /// </summary>
    static void Raise(GameState state) => Cacher.GameStateManager.InvokeGameStateEvent(state);

    /// <summary>A run with the hero whose skills are on the buttons, and no enemies or traps coming.</summary>
    static void Run(int hero)
    {
        ScriptableObjectData.GameplayConstructor.Asset.HeroID = hero;
        StartRun();
        // Traps are hidden as well as enemies, so nothing but the test's own targets can take or
        // deal damage.
        NoEnemiesOrTraps();
        foreach (var c in Object.FindObjectsOfType<EnemyController>().Cast<Component>().Concat(Object.FindObjectsOfType<Trap>()))
        {
            c.gameObject.SetActive(false);
        }
    }

    /// <summary>Taps skill n: it takes the skill lock, its icon shows and its cooldown cover fills.</summary>
    static void Use(int n, bool icon = true)
    {
        // Straight after the press, the skill holds the lock and its cooldown cover is nearly
        // full. Skills with no duration icon pass icon: false.
        Press("Skill " + n);
        Assert.True(Input.IsUsingSpecificSkill(n));
        Assert.Equal(icon, IconShown);
        Assert.True(Cover(n).fillAmount > 0.95f);
    }

    /// <summary>Runs the duration out: the icon hides and the lock is free.</summary>
    static void End()
    {
        // All the timed skills tested here last 5 seconds, and the extra 0.05 is margin for the
        // last frames.
        Host.Seconds(5.05f);
        Assert.False(IconShown);
        Assert.False(Input.isSkillInUse);
    }

    /// <summary>A hittable thing (health 50) dx ahead of the hero at height y; carried, it keeps its place on the screen.</summary>
    static Stat Target(float dx, float y = -2f, bool carried = false)
    {
        GameObject go = Build.Obj("Target", null, new Vector3(Hero.position.x + dx, y, 0));
        Build.Box(go, new Vector2(1, 1.5f), true);
        // The Set calls write fields by name: health starts at 50 and the box collider serves as
        // the body. Hit waits for the health to fall below 50.
        go.AddComponent<Stat>().Set("originHealth", 50);
        go.AddComponent<Body>().Set("softBody", go.GetComponent<BoxCollider2D>()).Set("bodyPivot", go.transform);
        go.AddComponent<Character>();
        // Passing true keeps the world position while parenting to the camera, so the target moves
        // with the view.
        if (carried) go.transform.SetParent(Camera.main.transform, true);
        return go.GetComponent<Stat>();
    }

    static bool Hit(Stat target, int frames = 120) => Until(() => target.CurrentHealth < 50, frames);

    [Fact]
    public void LightShield()
    {
        Run(0);
        Use(1);
        Assert.NotNull(Shown("Shield Effect"));
        Cacher.PlayerHealth.GetDamaged(10);
        // Under the shield, 10 damage leaves the health at 100.
        Assert.Equal(100, Cacher.PlayerHealth.CurrentHealth);
        End();
        Assert.Null(Shown("Shield Effect"));
        Assert.True(Cacher.PlayerHealth.CanBeHit);
        // Right after the 5-second duration the cooldown text still reads 5: the cooldown outlasts
        // the skill.
        Assert.Equal("5", Cacher.ListTxtCDSkill[1].text);
        // Within 320 frames the cover empties and the text clears.
        Assert.True(Until(() => Cover(1).fillAmount == 0, 320));
        Assert.Equal("", Cacher.ListTxtCDSkill[1].text);
        Use(1);
        // The portal cuts the shield at once, with no frame needed: the icon, the lock and the
        // effect are all gone in the same call.
        Raise(GameState.COMEINPORTAL);
        Assert.False(IconShown || Input.isSkillInUse || Shown("Shield Effect") != null);
    }

    [Fact]
    public void BigBladeFall()
    {
        Run(0);
        Stat target = Target(8);
        Use(2);
        Assert.NotNull(Shown("Fall Blade"));
        Assert.True(Hit(target, 60));
        Assert.True(Until(() => Shown("Blade Dirt") != null, 30));
        Host.Seconds(1);
        // Blades keep falling through the duration, so at least two are shown after a second.
        Assert.True(CountShown("Fall Blade") >= 2);
        Raise(GameState.REBORN);
        // The revive frees the icon and the lock at once, but the falling blades only hide on the
        // next frame.
        Assert.False(IconShown || Input.isSkillInUse);
        Host.Frame();
        Assert.Null(Shown("Fall Blade"));
    }

    [Fact]
    public void WindBlade()
    {
        Run(0);
        var weapon = Hero.Find("Attack Impacter").GetComponent<BoxCollider2D>();
        var relay = Hero.GetComponentInChildren<AnimationEventTrigger>();
        Stat target = Target(5);
        Use(3);
        // The hero's melee collider is off while the skill lasts, so attacks go through the wind
        // blade instead.
        Assert.False(weapon.enabled);
        Press("Attack");
        // The blade's name carries the current BladeNumber.
        Assert.True(Until(() => Shown("Wind Blade " + StickmanController.BladeNumber) != null, 10));
        Assert.True(Hit(target, 30));
        End();
        Assert.True(weapon.enabled);
        // A single makeDamageEvents entry after the skill ends shows it removed whatever handler
        // it added.
        Assert.Single(relay.makeDamageEvents);
        // Ten seconds let the cooldown end before the skill is used again. The same wait comes
        // before every reuse in these tests.
        Host.Seconds(10);
        Use(3);
        Press("Attack");
        Host.Frames(10);
        Raise(GameState.FINISHBOSS);
        // Three frames after the boss's end, both wind blade variants are gone and the collider is
        // back.
        Host.Frames(3);
        Assert.Null(Shown("Wind Blade 1") ?? Shown("Wind Blade 2"));
        Assert.True(weapon.enabled && !Input.isSkillInUse);
    }

    [Fact]
    public void AriaOfPersistence()
    {
        Run(1);
        Stat target = Target(2f, carried: true);
        Use(1);
        Assert.NotNull(Shown("Aria Shield"));
        Assert.False(Cacher.PlayerHealth.CanBeHit);
        // The carried target 2 ahead is struck within 5 frames.
        Assert.True(Hit(target, 5));
        Host.Seconds(1.5f);
        // Over 1.5 seconds the health falls by at least 3 from 50.
        Assert.True(target.CurrentHealth <= 47, "it strikes again and again");
        // The shield ends while its weapon strikes: the weapon is put away.
        Assert.True(Until(() => !IconShown, 300));
        Assert.Null(Shown("Aria Weapon"));
        End();
        Assert.True(Cacher.PlayerHealth.CanBeHit);
        Assert.Null(Shown("Aria Shield"));
        // The portal cuts the shield while its weapon strikes: the hero can be hit and the weapon is put away.
        Host.Seconds(10);
        Use(1);
        Raise(GameState.COMEINPORTAL);
        Assert.True(Cacher.PlayerHealth.CanBeHit);
        Assert.Null(Shown("Aria Weapon"));
        Host.Seconds(10);
        Use(1);
        Raise(GameState.FINISHBOSS);
        Assert.False(IconShown || Input.isSkillInUse);
        Assert.Null(Shown("Aria Shield"));
        // A tune of boss 5 silences the shield: its strikes stop.
        GameObject boss = Cacher.StuffGenerater.listBoss[4];
        boss.GetComponent<BossController>().enabled = false;
        boss.SetActive(true);
        Host.Seconds(10);
        Use(1);
        boss.GetComponent<SilentShout>().MakePlayerSilent();
        Assert.Null(Shown("Aria Weapon"));
        int health = target.CurrentHealth;
        Host.Seconds(1.5f);
        // The health is unchanged for 1.5 seconds after the silence, so the strikes have stopped.
        Assert.Equal(health, target.CurrentHealth);
    }

    [Fact]
    public void DragonDance()
    {
        Run(1);
        Use(2);
        // The skill shows two dragons and sets isStrikeHit while it lasts.
        Assert.Equal(2, CountShown("Dragon"));
        Assert.True(StickmanController.isStrikeHit);
        Host.Seconds(2);
        float cam = Camera.main.transform.position.x;
        // Two seconds in, every dragon is between 4 behind and 14 ahead of the camera's x.
        Assert.All(Object.FindObjectsOfType<DragonController>(), d => Assert.InRange(d.transform.position.x, cam - 4, cam + 14));
        End();
        Assert.False(StickmanController.isStrikeHit);
        // The dragons do not vanish when the skill ends; they leave within 300 frames.
        Assert.True(Until(() => CountShown("Dragon") == 0, 300));
        Host.Seconds(10);
        Use(2);
        Raise(GameState.COMEINPORTAL);
        Assert.False(IconShown || Input.isSkillInUse);
        // A portal cut also lets the dragons leave within 300 frames rather than at once.
        Assert.True(Until(() => CountShown("Dragon") == 0, 300));
    }

    [Fact]
    public void ScytheWheel()
    {
        Run(1);
        Stat target = Target(4);
        Use(3);
        Press("Attack");
        Assert.True(Until(() => Shown("Scythe") != null, 10));
        Assert.True(Hit(target, 30));
        Transform wheel = Shown("Scythe").transform;
        // The wheel flies beyond 7.9 units ahead of the camera before it turns back.
        Assert.True(Until(() => wheel.position.x > Camera.main.transform.position.x + 7.9f, 150));
        Assert.True(Until(() => !wheel.gameObject.activeSelf, 240), "the wheel comes back and hides");
        End();
        Assert.True(Hero.Find("Attack Impacter").GetComponent<BoxCollider2D>().enabled);
        Host.Seconds(10);
        Use(3);
        Press("Attack");
        Assert.True(Until(() => Shown("Scythe") != null, 10));
        Raise(GameState.REBORN);
        // The revive hides the wheel at once and gives the hero's collider back.
        Assert.Null(Shown("Scythe"));
        Assert.True(Hero.Find("Attack Impacter").GetComponent<BoxCollider2D>().enabled && !Input.isSkillInUse);
    }

    [Fact]
    public void Crescendo()
    {
        Run(2);
        Use(1);
        // In flight the hero has no state of its own and cannot be hit.
        Assert.Same(Stickman.noneState, Stickman.CurrentState);
        Assert.False(Cacher.PlayerHealth.CanBeHit);
        Assert.Equal("Play Fly", Stickman.anim.CurrentStateName);
        Host.Seconds(1.1f);
        // After 1.1 seconds the hero has risen to height 0.
        Assert.Equal(0f, Hero.position.y, 2);
        Assert.NotNull(Shown("Crescendo Weapon"));
        // A swipe across a target in the air: the trail meets it and a wave flies from the hero.
        Stat target = Target(5, 0f);
        // The swipe runs across the screen at height 540, from x 700 to 1300, over a target placed
        // at height 0.
        EasyTouch.Swipe(new Vector2(700, 540), new Vector2(1300, 540));
        Assert.True(Until(() => Shown("Crescendo Wave") != null, 10));
        Assert.True(Hit(target, 30));
        Assert.False(Cacher.PlayerMovement.isGrounded, "grounded in flight");
        Host.Seconds(3f);
        // Three seconds later the hero is still flying at height 0.
        Assert.Same(Stickman.noneState, Stickman.CurrentState);
        Assert.Equal(0f, Hero.position.y, 2);
        Assert.True(Until(() => !IconShown, 120));
        // When the icon hides, the hero falls straight away and the lock is free. It can be hit
        // again only after it is running.
        Assert.Same(Stickman.fallState, Stickman.CurrentState);
        Assert.False(Input.isSkillInUse);
        Assert.True(Until(() => Stickman.CurrentState == Stickman.runState, 120));
        Assert.True(Cacher.PlayerHealth.CanBeHit);
        Assert.Null(Shown("Crescendo Trail"));
        Host.Seconds(10);
        Use(1);
        Host.Seconds(1.1f);
        Raise(GameState.COMEINPORTAL);
        Assert.False(IconShown || Input.isSkillInUse);
        Assert.Null(Shown("Crescendo Weapon") ?? Shown("Crescendo Trail"));
        // A portal cut also hides the Demo Hand under the skill.
        Assert.False(Skill<CrescendoSkill>().transform.Find("Demo Hand").gameObject.activeSelf);
    }

    [Fact]
    public void CrescendoCutByThePortalLandsTheHero()
    {
        Run(2);
        Use(1);
        Host.Seconds(0.5f);
        Raise(GameState.COMEINPORTAL);
        Host.Seconds(1);
        // Cut half a second into the climb, the hero still lands and runs within 60 frames.
        Assert.True(Until(() => Stickman.CurrentState == Stickman.runState, 60));
        Assert.Null(Shown("Crescendo Weapon"));
        Press("Attack");
        // The next attack is the ordinary run attack, so the cut leaves no flight state behind.
        Assert.Same(Stickman.runAttackState, Stickman.CurrentState);
    }

    [Fact]
    public void InfinityHalo()
    {
        Run(2);
        Use(2);
        Transform halo = Shown("Halo").transform;
        // The halo sits 1.8 to 2 units ahead of the hero.
        Assert.InRange(halo.position.x - Hero.position.x, 1.8f, 2f);
        // While the halo shows, the base attack's cooldown is 0.2 instead of 0.3, and three light
        // bullets are out after 1.2 seconds.
        Assert.Equal(0.2f, Cacher.PlayerBaseAttack.Field<float>("cooldown"));
        Host.Seconds(1.2f);
        Assert.Equal(3, CountShown("Light Bullet"));
        End();
        Assert.Null(Shown("Halo"));
        Assert.Equal(0.3f, Cacher.PlayerBaseAttack.Field<float>("cooldown"));
        Host.Seconds(10);
        Use(2);
        Host.Seconds(0.6f);
        Raise(GameState.COMEINPORTAL);
        Host.Frame();
        // One frame after the portal, the halo and its bullets are gone and the cooldown is 0.3
        // again.
        Assert.Null(Shown("Halo") ?? Shown("Light Bullet"));
        Assert.False(IconShown || Input.isSkillInUse);
        Assert.Equal(0.3f, Cacher.PlayerBaseAttack.Field<float>("cooldown"));
    }

    [Fact]
    public void FireMultiSword()
    {
        Run(2);
        Use(3);
        Press("Attack");
        Assert.StartsWith("Fire Sword", Stickman.anim.CurrentStateName);
        Assert.True(Until(() => CountShown("Fire Sword") == 3, 10));
        float[] angles = Object.FindObjectsOfType<MultiSwordBullet>().Where(b => b.name == "Fire Sword").Select(b => b.transform.eulerAngles.z).OrderBy(a => a).ToArray();
        // The three swords point at 0 and ±21.8 degrees, with -21.8 read as 338.2. The angles are
        // rounded to 0.1 before comparing.
        Assert.Equal(new[] { 0f, 21.8f, 338.2f }, angles.Select(a => (float)System.Math.Round(a, 1)).OrderBy(a => a));
        Assert.True(Until(() => Stickman.CurrentState == Stickman.runState, 20));
        End();
        // Half a second after the skill ends, Attack plays the plain Atk animation again.
        Host.Seconds(0.5f);
        Press("Attack");
        Assert.Equal("Atk", Stickman.anim.CurrentStateName);
        Host.Seconds(10);
        Use(3);
        Raise(GameState.REBORN);
        Assert.False(IconShown || Input.isSkillInUse);
        Press("Attack");
        // After a revive cut, Attack plays the plain Atk animation at once.
        Assert.Equal("Atk", Stickman.anim.CurrentStateName);
    }

    [Fact]
    public void IchigoComboX()
    {
        Run(3);
        Stat target = Target(2.5f, carried: true);
        // This skill shows no duration icon.
        Use(1, icon: false);
        Assert.Same(Stickman.noneState, Stickman.CurrentState);
        // Gravity is 0 during the combo and returns to 3 afterwards.
        Assert.Equal(0f, Cacher.PlayerMovement.Field<Rigidbody2D>("rigid2D").gravityScale);
        Assert.Equal("Skill1", Skill<IchigoComboX>().GetComponent<Animator>().CurrentStateName);
        // Each strike takes 2 health: 50 to 48 from the impacter, 48 to 46 from the projectile,
        // and 46 to 44 from the relaunched shot.
        Assert.True(Until(() => target.CurrentHealth == 48, 20), "the impacter strikes");
        Assert.True(Until(() => Shown("Projectile X(Clone)") != null, 10));
        var shot = Shown("Projectile X(Clone)").GetComponent<Gameplay.Projectile.Projectile>();
        Assert.True(Until(() => target.CurrentHealth == 46, 10), "then the projectile");
        Assert.Null(Shown("Projectile X(Clone)"));
        // The spent shot, launched again at the target, strikes again.
        shot.Launch(target.transform.position - new Vector3(2, 0, 0), target.transform, 15);
        Assert.True(Until(() => target.CurrentHealth == 44, 20), "the homing shot");
        Assert.True(Until(() => !Input.isSkillInUse, 30));
        Assert.True(Until(() => Stickman.CurrentState == Stickman.runState, 60));
        Assert.Equal(3f, Cacher.PlayerMovement.Field<Rigidbody2D>("rigid2D").gravityScale);
        // A press straight after the combo is refused because the skill is cooling down.
        Press("Skill 1");
        Assert.False(Input.isSkillInUse, "cooling down");
        Host.Seconds(10);
        Use(1, icon: false);
        Raise(GameState.COMEINPORTAL);
        Assert.False(Input.isSkillInUse);
        // A portal cut also gives back gravity 3.
        Assert.Equal(3f, Cacher.PlayerMovement.Field<Rigidbody2D>("rigid2D").gravityScale);
    }

    [Fact]
    public void IchigoSlash()
    {
        Run(3);
        Stat target = Target(9f, carried: true);
        MeshRenderer mesh = Hero.Find("Stickman/Mesh").GetComponent<MeshRenderer>();
        Use(2, icon: false);
        // The Slasher is parented to the camera.
        Assert.Same(Camera.main.transform, Shown("Slasher").transform.parent);
        // While it is shown, the hero's mesh is hidden and the hero cannot be hit. The target 9
        // ahead is struck within 5 frames.
        Assert.False(mesh.enabled || Cacher.PlayerHealth.CanBeHit);
        Assert.True(Hit(target, 5));
        Host.Seconds(0.8f);
        Assert.Null(Shown("Slasher"));
        // After 0.8 seconds the hero's mesh, hit state and lock are all back.
        Assert.True(mesh.enabled && Cacher.PlayerHealth.CanBeHit && !Input.isSkillInUse);
        Assert.True(Until(() => Stickman.CurrentState == Stickman.runState, 60));
        Host.Seconds(10);
        Use(2, icon: false);
        Raise(GameState.COMEINPORTAL);
        Assert.Null(Shown("Slasher"));
        Assert.True(mesh.enabled && !Input.isSkillInUse);
        Assert.True(Cacher.PlayerHealth.CanBeHit);
        Assert.Equal(3f, Cacher.PlayerMovement.Field<Rigidbody2D>("rigid2D").gravityScale);
    }

    [Fact]
    public void IchigoTornado()
    {
        Run(3);
        Text stack = Shown("Stack Text(Clone)").GetComponent<Text>();
        // The stack count is a child of button 3's image.
        Assert.Same(Cacher.ListImgSkill[3].transform, stack.transform.parent);
        Press("Skill 3");
        // One press leaves 4 in the stack. The tornado takes no lock and shows no icon.
        Assert.Equal("4", stack.text);
        Assert.False(Input.isSkillInUse || IconShown);
        Transform tornado = Shown("Tornado(Clone)").transform;
        Assert.Equal(Gameplay.Ground.groundHeight, tornado.position.y, 1);
        // Each tornado starts at ground height and moves right at 16.
        Assert.Equal(16f, tornado.GetComponent<Rigidbody2D>().velocity.x);
        for (int i = 0; i < 5; i++) Press("Skill 3");
        // Only four of the five extra presses find a charge, so 5 tornadoes show in all. After
        // that the stack text is empty and the 10-second cooldown starts.
        Assert.Equal(5, CountShown("Tornado(Clone)"));
        Assert.Equal("", stack.text);
        Assert.Equal("10", Cacher.ListTxtCDSkill[3].text);
        Assert.True(Until(() => CountShown("Tornado(Clone)") == 0, 60));
        Host.Seconds(10);
        // Ten seconds later the stack is full again at 5.
        Assert.Equal("5", stack.text);
    }

    [Fact]
    public void LongBlade()
    {
        Run(4);
        Stat target = Target(4.5f, carried: true);
        Use(1);
        Press("Attack");
        Assert.Equal("Long Blade Run Atk", Stickman.anim.CurrentStateName);
        // The long weapon shows within 5 frames, strikes the target 4.5 ahead and hides within 20
        // frames. It sets isStrikeHit.
        Assert.True(Until(() => Shown("Long Weapon") != null, 5));
        Assert.True(Hit(target, 10));
        Assert.True(Until(() => Shown("Long Weapon") == null, 20));
        Assert.True(StickmanController.isStrikeHit);
        End();
        Host.Seconds(0.5f);
        Press("Attack");
        Assert.Equal("Atk", Stickman.anim.CurrentStateName);
        Assert.False(StickmanController.isStrikeHit, "a plain swing bleeds lightly");
        Host.Seconds(10);
        Use(1);
        // A revive cut gives back the plain attack at once.
        Raise(GameState.REBORN);
        Assert.False(IconShown || Input.isSkillInUse);
        Press("Attack");
        Assert.Equal("Atk", Stickman.anim.CurrentStateName);
    }

    [Fact]
    public void Shadow()
    {
        Run(4);
        Stat target = Target(6f);
        Use(2);
        Assert.True(Until(() => Shown("Shadow Clone(Clone)") != null, 20));
        Transform clone = Shown("Shadow Clone(Clone)").transform;
        // The clone appears 3 units before the target's x, already playing an attack.
        Assert.Equal(target.transform.position.x - 3, clone.position.x, 2);
        Assert.StartsWith("Atk", clone.GetComponent<Animator>().CurrentStateName);
        Assert.True(Hit(target, 15));
        Assert.True(Until(() => Shown("Shadow Clone(Clone)") == null, 30));
        End();
        // The skill's collider is off once the skill ends, and also after a cut by the boss's end.
        Assert.False(Skill<ShadowSkill>().GetComponent<BoxCollider2D>().enabled);
        Host.Seconds(10);
        Use(2);
        Raise(GameState.FINISHBOSS);
        Assert.False(IconShown || Input.isSkillInUse || Skill<ShadowSkill>().GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void SonicWave()
    {
        Run(4);
        Use(3);
        Assert.NotNull(Shown("Music Effect"));
        int[] waves = new int[3];
        for (int i = 0; i < 3; i++)
        {
            Press("Attack");
            Assert.Equal("Make wave", Stickman.anim.CurrentStateName);
            Host.Frames(5);
            // The count is taken 5 frames after each press, and the waves last longer than the 15
            // frames between presses. The counts 1, 2, 5 therefore mean the third press adds three
            // waves.
            waves[i] = CountShown("Sonic Wave");
            Host.Frames(10);
        }
        Assert.Equal(new[] { 1, 2, 5 }, waves);
        End();
        Assert.Null(Shown("Music Effect"));
        Assert.False(StickmanController.isStrikeHit);
        Press("Attack");
        Assert.Equal("Atk", Stickman.anim.CurrentStateName);
        Host.Seconds(10);
        Use(3);
        Press("Attack");
        Host.Frames(10);
        Raise(GameState.COMEINPORTAL);
        Assert.Null(Shown("Music Effect"));
        Assert.False(IconShown || Input.isSkillInUse);
        Host.Frames(6);
        // The waves are gone within 6 frames of the portal.
        Assert.Null(Shown("Sonic Wave"));
    }

    [Fact]
    public void TornadoSword()
    {
        Run(5);
        Stat target = Target(1f, carried: true);
        Use(1);
        Assert.False(Cacher.PlayerHealth.CanBeHit);
        Assert.NotNull(Shown("Tornado Effect"));
        // During the skill the hero cannot be hit, runs at 12 instead of 8, and the base attack is
        // refused.
        Assert.Equal(12f, Cacher.PlayerMovement.currentSpeed);
        Assert.False(Cacher.PlayerBaseAttack.CheckForValidToAttack());
        Host.Seconds(1);
        // The carried target 1 ahead loses 3 to 5 health in one second.
        Assert.InRange(target.CurrentHealth, 45, 47);
        End();
        Assert.Null(Shown("Tornado Effect"));
        Assert.Equal(8f, Cacher.PlayerMovement.currentSpeed);
        Assert.True(Cacher.PlayerHealth.CanBeHit && Cacher.PlayerBaseAttack.CheckForValidToAttack());
        Host.Seconds(10);
        Use(1);
        Raise(GameState.FINISHBOSS);
        Assert.Null(Shown("Tornado Effect"));
        Assert.Equal(8f, Cacher.PlayerMovement.currentSpeed);
        Assert.True(Cacher.PlayerBaseAttack.CheckForValidToAttack() && !Input.isSkillInUse);
    }

    [Fact]
    public void TornadoSwordCutByThePortalGivesBackSpeedAndAttack()
    {
        Run(5);
        Use(1);
        Raise(GameState.COMEINPORTAL);
        // A portal cut straight after the press gives back the speed of 8 and the attack at once.
        Assert.Equal(8f, Cacher.PlayerMovement.currentSpeed);
        Assert.True(Cacher.PlayerBaseAttack.CheckForValidToAttack());
    }

    [Fact]
    public void MonsterTransform()
    {
        Run(5);
        GameObject stickman = Hero.Find("Stickman").gameObject;
        Use(2);
        Assert.False(Cacher.PlayerHealth.CanBeHit);
        // The monster model shows after half a second. The stickman is hidden and the speed is
        // 10.4.
        Host.Seconds(0.5f);
        Animator monster = Shown("Monster Model").GetComponent<Animator>();
        Assert.False(stickman.activeSelf);
        Assert.Equal(10.4f, Cacher.PlayerMovement.currentSpeed, 3);
        // The hero must land before the monster's attack is tested.
        Assert.True(Until(() => Cacher.PlayerMovement.isGrounded, 120));
        Stat target = Target(2f, carried: true);
        Host.Seconds(0.3f);
        Press("Attack");
        Assert.Equal("Atk", monster.CurrentStateName);
        Assert.True(Hit(target, 20));
        // After 4.5 more seconds the stickman, the speed of 8 and the hit state are all back.
        Host.Seconds(4.5f);
        Assert.True(stickman.activeSelf);
        Assert.Null(Shown("Monster Model"));
        Assert.Equal(8f, Cacher.PlayerMovement.currentSpeed);
        Assert.True(Cacher.PlayerHealth.CanBeHit);
        Host.Seconds(0.5f);
        Press("Attack");
        Assert.Equal("Atk", Stickman.anim.CurrentStateName);
        Host.Seconds(10);
        Use(2);
        Host.Seconds(0.6f);
        Raise(GameState.COMEINPORTAL);
        Assert.True(stickman.activeSelf && Cacher.PlayerHealth.CanBeHit && !Input.isSkillInUse);
        Assert.Null(Shown("Monster Model"));
        // A cut before the monster shows: the hero stays the stickman.
        Host.Seconds(10);
        // Cut at 0.2 seconds, before the model shows, the monster never appears, even a second
        // later.
        Use(2);
        Host.Seconds(0.2f);
        Raise(GameState.COMEINPORTAL);
        Host.Seconds(1);
        Assert.True(stickman.activeSelf && Cacher.PlayerHealth.CanBeHit && !Input.isSkillInUse);
        Assert.Null(Shown("Monster Model"));
        // The swipe's dash playing on the stickman shows that the cut left no monster state
        // behind.
        EasyTouch.Swipe(new Vector2(600, 500), new Vector2(1300, 500));
        Assert.True(Until(() => Stickman.anim.CurrentStateName == "FlashAtk", 10), "the dash shows on the stickman");
        Host.Seconds(0.5f);
        Press("Attack");
        Assert.Equal("Atk", Stickman.anim.CurrentStateName);
    }

    /// <summary>
    /// These are the lock overlays of buttons 1 to 3, in that order.
    /// </summary>
    static bool[] Locks => new[] { 1, 2, 3 }.Select(n => Cacher.ListImgLockSkill[n].gameObject.activeSelf).ToArray();

    [Fact]
    public void OneSkillAtATime()
    {
        Run(0);
        Use(1);
        // A second skill is refused while one is in use: its cover stays empty.
        Press("Skill 2");
        Assert.True(Input.IsUsingSpecificSkill(1));
        Assert.Equal(0f, Cover(2).fillAmount);
        // The skill in use keeps its own button unlocked, and the other two are locked.
        Assert.Equal(new[] { false, true, true }, Locks);
        // The boss's end cuts skills 2 and 3, which are not in use: the shield's lock and icon stay.
        Raise(GameState.FINISHBOSS);
        Assert.True(Input.IsUsingSpecificSkill(1) && IconShown);
        End();
        Host.Frame();
        // One frame after the skill ends, all three locks lift.
        Assert.Equal(new[] { false, false, false }, Locks);
        Press("Skill 1");
        Assert.False(Input.isSkillInUse, "cooling down");
        // With control locked, neither a skill nor a jump gets through, and the hero keeps
        // running. Unlocking lets skill 2 start.
        Input.SetLockControl(false);
        Press("Skill 2");
        Press("Jump");
        Assert.False(Input.isSkillInUse);
        Assert.Same(Stickman.runState, Stickman.CurrentState);
        Input.SetLockControl(true);
        Press("Skill 2");
        Assert.True(Input.IsUsingSpecificSkill(2));
    }

    [Fact]
    public void SilenceCutsTheSkillAndHoldsTheButtons()
    {
        Run(0);
        GameObject boss = Cacher.StuffGenerater.listBoss[4];
        boss.GetComponent<BossController>().enabled = false;
        boss.SetActive(true);
        Use(1);
        // A tune of boss 5 reaches the hero.
        boss.GetComponent<SilentShout>().MakePlayerSilent();
        Assert.False(IconShown || Input.isSkillInUse);
        Assert.Null(Shown("Shield Effect"));
        Assert.True(Cacher.PlayerHealth.CanBeHit);
        Host.Frame();
        // A frame later SILENT holds the skill lock and its effect is parented to the hero. One
        // frame after that, all three buttons are locked.
        Assert.True(Input.IsUsingSpecificSkill((int)SkillID.SILENT));
        Assert.Same(Hero, Shown("Silent Effect").transform.parent);
        Host.Frame();
        Assert.Equal(new[] { true, true, true }, Locks);
        Press("Skill 2");
        Assert.Equal(0f, Cover(2).fillAmount);
        // The revive cuts the skills; their releases do not lift the silence.
        Raise(GameState.REBORN);
        // A revive does not lift the silence. It ends on its own within 3 seconds, after which
        // skill 2 works again.
        Assert.True(Input.IsUsingSpecificSkill((int)SkillID.SILENT));
        Host.Seconds(3);
        Assert.False(Input.isSkillInUse);
        Assert.Null(Shown("Silent Effect"));
        Use(2);
    }

    [Fact]
    public void DurationIcons()
    {
        Run(0);
        DurationSkillManager icons = GameplayScene.Current.Durations;
        GameObject score = icons.listIconDuration[2].skillIcon.gameObject;
        int ended = 0;
        Use(1);
        // This adds a one-second DUALSCORE icon whose end action counts into ended.
        icons.MakeDurationEffect(EGameplayItem.DUALSCORE, null, 1, () => ended++);
        // The portal stops the skill's icon only.
        Raise(GameState.COMEINPORTAL);
        Assert.False(IconShown);
        Assert.True(score.activeSelf);
        Host.Seconds(1.05f);
        Assert.Equal(1, ended);
        Assert.False(score.activeSelf);
        // The revive hides every icon and runs no end action.
        Host.Seconds(10);
        Use(1);
        icons.MakeDurationEffect(EGameplayItem.DUALSCORE, null, 1, () => ended++);
        Raise(GameState.REBORN);
        // The revive hides both icons. Its end action never runs, so ended stays 1 even after 5.1
        // seconds.
        Assert.False(IconShown || score.activeSelf);
        Host.Seconds(5.1f);
        Assert.Equal(1, ended);
    }

    [Fact]
    public void EveryHerosSkillsLetGoOfTheGameStateWithTheScene()
    {
        // Every hero 0 to 5 starts a run and leaves through Pause and Home, and the base class
        // checks the handlers after each one.
        for (int hero = 0; hero < 6; hero++)
        {
            Run(hero);
            Press("Pause");
            Press("Home");
            AssertHandlersLiveAndSingle();
        }
    }
}
