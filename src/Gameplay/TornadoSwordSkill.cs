/*
 * Runs a timed spin in which the player cannot be hit, the base attack is locked, game speed is
 * raised and a weapon collider pulses on and off. TornadoCoroutine applies these effects and then
 * only rerolls BladeNumber every half second; nothing in it undoes them. DeactiveSkill,
 * SilentShoutCallback, SuddenInterruptSkill and the FINISHBOSS branch reset hit immunity, the
 * attack lock, game speed and the sound. SuddenInterruptSkill resets speed and lock only while
 * this skill is in use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Gameplay
{
    public class TornadoSwordSkill : CharacterSkill
    {
        public GameObject characterModel;
        
        public UnityEvent activeTornado;
        public UnityEvent deActiveTornado;
        public BoxCollider2D dynamicWeapon;

        /// <summary>
        /// Passed to InvokeSpeedyEvent while the tornado runs; 1 is passed back when it ends.
        /// </summary>
        [SerializeField]
        private float speedUpFactor = 1.5f;

        protected override void Awake()
        {
            base.Awake();
            GameStateManager.gameStateChanged += GameStateCallback;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GameStateManager.gameStateChanged -= GameStateCallback;
        }

        #region Override Skill Implement Methods
        protected override void OnTriggerSkill()
        {
            if (IsAvailable())
            {
                base.OnTriggerSkill();
                StartCoroutine(TornadoCoroutine());
            }
        }


        IEnumerator TornadoCoroutine()
        {
            playerComponents.Stat.CanBeHit = false;
            ComponentCacher.Instance.PlayerBaseAttack.LockBaseAttack(true);
            activeTornado.Invoke();
            // Runs as its own coroutine so the collider keeps pulsing independently of the
            // half-second loop below.
            StartCoroutine(MakeDynamicAttack());
            SoundManager.PlaySound(mainSound);
            ComponentCacher.Instance.GameStateManager.InvokeSpeedyEvent(speedUpFactor, false);
            float tornadoDuration = duration;
            while (tornadoDuration > 0f)
            {
                // Random.Range(3, 5) gives 3 or 4. With duration 2 the loop runs four times, for
                // about 2 seconds.
                StickmanController.BladeNumber = Random.Range(3, 5);
                tornadoDuration -= 0.5f;
                yield return new WaitForSeconds(0.5f);
            }
            
        }

        protected override void DeactiveSkill()
        {
            base.DeactiveSkill();
            StopTheTornado();
            SoundManager.StopSound(mainSound);
            ComponentCacher.Instance.PlayerBaseAttack.LockBaseAttack(false);
        }

        void StopTheTornado()
        {
            deActiveTornado.Invoke();
            playerComponents.Stat.CanBeHit = true;
            ComponentCacher.Instance.GameStateManager.InvokeSpeedyEvent(1f, false);
        }

        void GameStateCallback(GameState state)
        {
            switch (state)
            {
                case GameState.COMEINPORTAL:
                    SuddenInterruptSkill();
                    break;
                case GameState.REBORN:
                    SuddenInterruptSkill();
                    break;
                case GameState.FINISHBOSS:
                    // FINISHBOSS repeats the teardown inline, without base.SuddenInterruptSkill
                    // and without checking whether this skill is in use.
                    StopAllCoroutines();
                    deActiveTornado.Invoke();
                    SoundManager.StopSound(mainSound);
                    playerInput.IsSkillInUse(false, skillNumber);
                    ComponentCacher.Instance.GameStateManager.InvokeSpeedyEvent(1f, false);
                    playerComponents.Stat.CanBeHit = true;
                    ComponentCacher.Instance.PlayerBaseAttack.LockBaseAttack(false);
                    break;
                default:
                    break;
            }
        }

        protected override void SuddenInterruptSkill()
        {
            // Checked before base.SuddenInterruptSkill and IsSkillInUse(false) below, so it still
            // reflects whether the tornado was running; speed and attack lock are reset only in
            // that case.
            if (playerInput.IsUsingSpecificSkill(skillNumber))
            {
                ComponentCacher.Instance.GameStateManager.InvokeSpeedyEvent(1f, false);
                ComponentCacher.Instance.PlayerBaseAttack.LockBaseAttack(false);
            }
            base.SuddenInterruptSkill();
            StopAllCoroutines();
            playerComponents.Stat.CanBeHit = true;
            deActiveTornado.Invoke();
            SoundManager.StopSound(mainSound);
            playerInput.IsSkillInUse(false, skillNumber);
        }

        IEnumerator MakeDynamicAttack()
        {
            // The collider is on for 0.15 s and off for 0.15 s, so a target can be hit about every
            // 0.3 s. The loop ends once the weapon's object is inactive in the hierarchy or
            // coroutines are stopped.
            while(dynamicWeapon.gameObject.activeInHierarchy)
            {
                dynamicWeapon.enabled = true;
                yield return new WaitForSeconds(0.15f);
                dynamicWeapon.enabled = false;
                yield return new WaitForSeconds(0.15f);
            }
            
        }
        #endregion

        protected override void SilentShoutCallback(float duration)
        {
            if (!playerInput.IsUsingSpecificSkill(skillNumber)) return;
            durationSkillManager.KillCharacterDurationSkill();
            playerInput.IsSkillInUse(false, skillNumber);
            StopAllCoroutines();
            StopTheTornado();
            SoundManager.StopSound(mainSound);
            ComponentCacher.Instance.PlayerBaseAttack.LockBaseAttack(false);
        }

    }
}
