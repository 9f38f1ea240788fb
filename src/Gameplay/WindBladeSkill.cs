/*
 * Swaps the player's melee hit for pooled blade projectiles while the skill lasts. Triggering
 * disables the weapon collider and adds fireBladeEvent to the animation event trigger's damage
 * events, so whatever invokes those events calls FireBlade instead; the base attack cooldown is
 * also overridden. FireBlade picks pool 1 or 2 from the shared BladeNumber and moves the blade
 * right on a coroutine until it passes the camera. The exit paths put back the collider and event
 * list and call GetSkillData, and game-state changes also hide all blades.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Gameplay
{
    public class WindBladeSkill : CharacterSkill
    {
        public float bladeSpeed; 

        private Transform transformStickman;
        public BoxCollider2D weaponBox2D;
        public AnimationEventTrigger animModelStickEvent;

        private Transform transCam;

        [SerializeField]
        private List<Transform> blade1Pool;
        [SerializeField]
        private List<Transform> blade2Pool;

        public UnityEvent fireBladeEvent;

        [Header("Override Attack Cooldown")]
        [SerializeField]
        private float overrideBaseAttackCooldown = 0.2f;

        protected override void Awake()
        {
            base.Awake();
            GetComponents();
            // Registered once for the component's lifetime; only adding fireBladeEvent to
            // makeDamageEvents and removing it switches the blades on and off.
            fireBladeEvent.AddListener(FireBlade);
            GenerateBullet();
            GameStateManager.gameStateChanged += GameStateCallback;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GameStateManager.gameStateChanged -= GameStateCallback;
        }

        void GetComponents()
        {
            transformStickman = stickmanController.transform;
            // Camera.main is looked up once, and blades measure their exit point against this
            // cached transform.
            transCam = Camera.main.transform;
        }

        void GenerateBullet()
        {
            for (int i = 0; i < blade1Pool.Count; i++)
            {
                // Detached so pooled blades keep their world position instead of following the
                // player.
                blade1Pool[i].parent = null;
            }

            for (int i = 0; i < blade2Pool.Count; i++)
            {
                blade2Pool[i].parent = null;
            }
        }

        #region Override Skill Implement Methods
        protected override void OnTriggerSkill()
        {
            if (IsAvailable())
            {
                base.OnTriggerSkill();
                ActivateWindBlade();
            }
        }

        void ActivateWindBlade()
        {
            InactiveNornalAttackEvent();
            ComponentCacher.Instance.PlayerBaseAttack.OverrideAttackCooldown(overrideBaseAttackCooldown);
        }

        protected override void DeactiveSkill()
        {
            base.DeactiveSkill();
            ComponentCacher.Instance.PlayerBaseAttack.GetSkillData();
            ReactiveNormalAttackEvent();
        }

        void GameStateCallback(GameState state)
        {
            switch (state)
            {
                case GameState.COMEINPORTAL:
                    SuddenInterruptSkill();
                    // Started after SuddenInterruptSkill, whose StopAllCoroutines halts blades
                    // mid-flight; this coroutine then hides them.
                    StartCoroutine(DeactiveAllBlade());
                    break;
                case GameState.FINISHBOSS:
                    SuddenInterruptSkill();
                    StartCoroutine(DeactiveAllBlade());
                    break;
                case GameState.REBORN:
                    SuddenInterruptSkill();
                    StartCoroutine(DeactiveAllBlade());
                    break;                
                default:
                    break;
            }
        }

        void InactiveNornalAttackEvent()
        {
            weaponBox2D.enabled = false;
            animModelStickEvent.makeDamageEvents.Add(fireBladeEvent);
        }

        void ReactiveNormalAttackEvent()
        {
            weaponBox2D.enabled = true;
            animModelStickEvent.makeDamageEvents.Remove(fireBladeEvent);
        }

        protected override void SuddenInterruptSkill()
        {
            base.SuddenInterruptSkill();
            StopAllCoroutines();
            ReactiveNormalAttackEvent();
            playerInput.IsSkillInUse(false, skillNumber);
            ComponentCacher.Instance.PlayerBaseAttack.GetSkillData();
        }

        IEnumerator DeactiveAllBlade()
        {
            // The first pool is hidden at once, and the second one fixed update later.
            for (int i = 0; i < blade1Pool.Count; i++)
            {
                blade1Pool[i].gameObject.SetActive(false);
            }
            yield return new WaitForFixedUpdate();
            for (int i = 0; i < blade2Pool.Count; i++)
            {
                blade2Pool[i].gameObject.SetActive(false);
            }
        }
        #endregion

        public void FireBlade()
        {
            // Only 1 and 2 spawn a blade; other values, such as the 3 or 4 the tornado skill
            // writes, fire nothing. If the chosen pool has no inactive blade, nothing fires
            // either.
            switch (StickmanController.BladeNumber)
            {
                case 1:
                    for (int i = 0; i < blade1Pool.Count; i++)
                    {
                        if (!blade1Pool[i].gameObject.activeSelf)
                        {
                            // Spawns 1 unit right and 1 unit up from the player.
                            blade1Pool[i].position = new Vector3(transformStickman.position.x + 1f, transformStickman.position.y + 1f, 0f);
                            blade1Pool[i].gameObject.SetActive(true);
                            StartCoroutine(HorizontalMoveBlade(blade1Pool[i]));
                            break;
                        }
                    }
                    break;
                case 2:
                    for (int i = 0; i < blade2Pool.Count; i++)
                    {
                        if (!blade2Pool[i].gameObject.activeSelf)
                        {
                            blade2Pool[i].position = new Vector3(transformStickman.position.x + 1f, transformStickman.position.y + 1f, 0f);
                            blade2Pool[i].gameObject.SetActive(true);
                            StartCoroutine(HorizontalMoveBlade(blade2Pool[i]));
                            break;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        IEnumerator HorizontalMoveBlade(Transform blade)
        {
            // Moves every frame until 10 units past the camera's x. A blade spawned 1 unit right
            // of a still camera travels 9 units, about 0.45 s at bladeSpeed 20.
            while(blade.position.x < transCam.position.x + 10f)
            {
                // Translate uses local space, so the blade's rotation sets its direction.
                blade.Translate(Vector3.right * bladeSpeed * Time.deltaTime);
                yield return null;
            }
            blade.gameObject.SetActive(false);
        }

        protected override void SilentShoutCallback(float duration)
        {
            // Unlike SuddenInterruptSkill, this leaves coroutines running, so blades already in
            // flight keep moving.
            if (!playerInput.IsUsingSpecificSkill(skillNumber)) return;
            durationSkillManager.KillCharacterDurationSkill();
            playerInput.IsSkillInUse(false, skillNumber);
            ComponentCacher.Instance.PlayerBaseAttack.GetSkillData();
            ReactiveNormalAttackEvent();
        }
    }
}
