/*
 * A skill that, when triggered while available, shows a shield effect and makes the player
 * unhittable until the skill ends. It subscribes to game state changes in Awake and unsubscribes
 * in OnDestroy. Entering a portal or being reborn stops its coroutines and interrupts the skill. A
 * silent shout that arrives while this skill is in use ends the duration skill, hides the effect
 * and makes the player hittable again.
 */
using UnityEngine;

namespace Gameplay
{
    public class LightShield : CharacterSkill
    {
        public PlayerHealth playerHealth;
        public GameObject shieldEffect;



        public LightShield()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            // The event is static, so the matching removal in OnDestroy is what stops a destroyed
            // shield from still receiving state changes.
            GameStateManager.gameStateChanged += GameStateCallback;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GameStateManager.gameStateChanged -= GameStateCallback;
        }

        protected override void OnTriggerSkill()
        {
            // When the skill is not available, a trigger press does nothing.
            if (IsAvailable())
            {
                base.OnTriggerSkill();
                ActiveShield();
            }
            else
            {

            }
        }

        private void ActiveShield()
        {
            shieldEffect.SetActive(true);
            // DeactiveSkill and SilentShoutCallback set this back to true, so any new way of
            // ending the shield must restore it as well.
            playerComponents.Stat.CanBeHit = false;
        }

        protected override void DeactiveSkill()
        {
            base.DeactiveSkill();
            shieldEffect.SetActive(false);
            playerComponents.Stat.CanBeHit = true;

        }

        private void GameStateCallback(GameState state)
        {
            switch (state)
            {
                case GameState.COMEINPORTAL:
                    // Stops the coroutines on this component before interrupting the skill; on a
                    // portal the effect is also hidden by hand.
                    StopAllCoroutines();
                    SuddenInterruptSkill();

                    shieldEffect.SetActive(false);
                    break;
                case GameState.REBORN:
                    StopAllCoroutines();
                    SuddenInterruptSkill();
                    break;
                default:
                    break;
            }
        }


        protected override void SilentShoutCallback(float duration)
        {
            // Reacts only when the player input reports this skill number as the one in use;
            // otherwise the shout leaves this skill untouched.
            if (!playerInput.IsUsingSpecificSkill(skillNumber))
                return;

            durationSkillManager.KillCharacterDurationSkill();
            shieldEffect.SetActive(false);
            playerInput.IsSkillInUse(false, skillNumber);
            playerComponents.Stat.CanBeHit = true;
        }


    }


}
