/*
 * A skill that turns the player into monster form. After a half-second effect, it swaps the
 * character model and StickmanController for the monster model and MonsterController, overrides
 * the base attack cooldown and raises game speed by speedUpFactor. Ending the skill by
 * deactivation or a silent shout plays the effect again. After half a second it swaps back, resets
 * speed to 1, restores hittability and rebinds skill, action and attack input. Portal, boss-finish
 * and reborn game states interrupt the skill; the first two also put the character model back with
 * its input rebound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Gameplay
{
    public class MonsterTransform : CharacterSkill
    {
        /// <summary>
        /// The cooldown passed to PlayerBaseAttack while transformed; GetSkillData is called
        /// whenever monster form ends.
        /// </summary>
        [Header("Override Attack Cooldown")]
        [SerializeField] private float overrideBaseAttackCooldown;
        private GameStateManager gameStateManager;
        private Animator animMonster;


        /// <summary>
        /// Passed as the speed factor once the transform completes; the value 1 is used to return
        /// to normal speed.
        /// </summary>
        public float speedUpFactor;
        public ParticleSystem fxTransform;
        /// <summary>
        /// Indexed by the argument of the MakeStepBullSFX animation event, so each index used by
        /// the clips must fall within this list.
        /// </summary>
        public List<AudioSource> asSFXStepBull;

        public GameObject characterModel;
        public PlayerMovement playerMovement;
        public MonsterController monsterController;
        public PlayerHealth playerHealth;


        public MonsterTransform()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            CacheComponent();
            GameStateManager.gameStateChanged += GameStateCallback;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GameStateManager.gameStateChanged -= GameStateCallback;
        }

        private void CacheComponent()
        {
            // Requires a child named Monster Model that has an Animator; if Find returns null, the
            // GetComponent call throws.
            animMonster = transform.Find("Monster Model").GetComponent<Animator>();
            gameStateManager = ComponentCacher.Instance.GameStateManager;
        }

        protected override void OnTriggerSkill()
        {
            if (IsAvailable())
            {
                base.OnTriggerSkill();
                // The coroutine runs on this component, so StopAllCoroutines in the interrupt
                // paths cancels a transform that is still in its delay.
                StartCoroutine(TransformerCoroutine());

            }
            else
            {

            }
        }

        private IEnumerator TransformerCoroutine()
        {
            // The player is unhittable from the very start, including during the half-second
            // effect.
            playerComponents.Stat.CanBeHit = false;

            // The animator switches before the delay, while the visible model changes only after
            // it.
            playerMovement.GetAnimatorComponent(animMonster.gameObject);
            fxTransform.Play();
            SoundManager.Instance.MakeSFXPlayerSound((int)ESound.TRANSFORM);
            yield return new WaitForSeconds(.5f);



            //Set cooldown
            ComponentCacher.Instance.PlayerBaseAttack.OverrideAttackCooldown(overrideBaseAttackCooldown);

            // Turns the character model off and the monster model on together, with each model's
            // controller enabled to match.
            SetCharacterModelActivitive(false);
            SetMonsterModelActivitive(true);

            //Activate speed running game state
            gameStateManager.InvokeSpeedyEvent(speedUpFactor, false);

            //Vibrate
            SoundManager.Vibrate();

        }

        protected override void DeactiveSkill()
        {
            base.DeactiveSkill();
            // Reloads the base attack's skill data as monster form ends.
            ComponentCacher.Instance.PlayerBaseAttack.GetSkillData();
            // The swap back waits half a second, so the monster model and MonsterController stay
            // active during that time.
            StartCoroutine(TransformToNormal());
        }

        private IEnumerator TransformToNormal()
        {
            fxTransform.Play();
            SoundManager.Instance.MakeSFXPlayerSound((int)ESound.TRANSFORM);
            yield return new WaitForSeconds(.5f);

            playerMovement.GetAnimatorComponent(characterModel);
            playerInput.SetSkillControlButton();

            SetCharacterModelActivitive(true);
            SetMonsterModelActivitive(false);

            // A speed factor of 1 returns the game to normal speed.
            gameStateManager.InvokeSpeedyEvent(1f, false);

            //Enable player can be hit
            playerComponents.Stat.CanBeHit = true;

            //Restore control
            stickmanController.SetPlayerActionControl();
            // Input is rebound last, after StickmanController has been enabled again by the model
            // swap.
            stickmanController.playerBaseAttack.SetPlayerAttackListener();
        }

        private void GameStateCallback(GameState state)
        {
            switch (state)
            {
                case GameState.COMEINPORTAL:
                    // The base interrupt is called directly, skipping this class's override and
                    // its StopAllCoroutines; OnComingInPortal stops them instead.
                    base.SuddenInterruptSkill();
                    OnComingInPortal();
                    ComponentCacher.Instance.PlayerBaseAttack.GetSkillData();
                    break;

                case GameState.FINISHBOSS:
                    base.SuddenInterruptSkill();
                    OnComingInPortal();
                    // Unlike the portal case, the speed factor is also reset to 1 here.
                    gameStateManager.InvokeSpeedyEvent(1f, false);
                    ComponentCacher.Instance.PlayerBaseAttack.GetSkillData();
                    break;

                case GameState.REBORN:
                    // Only the base interrupt runs here; models, animator and coroutines are left
                    // as they are.
                    base.SuddenInterruptSkill();
                    break;
                default:
                    break;
            }
        }

        private void SetCharacterModelActivitive(bool active)
        {
            characterModel.SetActive(active);
            // Every call here is paired with SetMonsterModelActivitive using the opposite value,
            // so only one of the two controllers is enabled at a time.
            stickmanController.enabled = active;
        }

        private void SetMonsterModelActivitive(bool active)
        {
            animMonster.gameObject.SetActive(active);
            monsterController.enabled = active;
        }

        protected override void SuddenInterruptSkill()
        {
            base.SuddenInterruptSkill();

            StopAllCoroutines();
            // The animator and CanBeHit were switched before the half-second delay, so they are
            // restored even if the interrupt comes before the swap.
            playerMovement.GetAnimatorComponent(characterModel);
            playerComponents.Stat.CanBeHit = true;

            // The models are swapped back only if monster form was actually reached; during the
            // delay the character model is still shown.
            if (animMonster.gameObject.activeSelf)
            {
                SetCharacterModelActivitive(true);
                SetMonsterModelActivitive(false);
            }
        }

        private void OnComingInPortal()
        {

            // Unlike SuddenInterruptSkill, this also rebinds skill, action and attack input, since
            // a portal keeps the run going. A transform still in its half-second delay is stopped
            // and its animator and CanBeHit switch undone.
            StopAllCoroutines();
            playerMovement.GetAnimatorComponent(characterModel);
            playerComponents.Stat.CanBeHit = true;
            if (animMonster.gameObject.activeSelf)
            {
                stickmanController.SetPlayerActionControl();
                playerInput.SetSkillControlButton();
                stickmanController.playerBaseAttack.SetPlayerAttackListener();

                SetCharacterModelActivitive(true);
                SetMonsterModelActivitive(false);
            }

        }

        //Anim event
        public void MakeStepBullSFX(int index)
        {
            // Plays only when sound is on; an index outside the list throws.
            if (SoundManager.soundOn)
                asSFXStepBull[index].Play();
        }

        protected override void SilentShoutCallback(float duration)
        {
            // Reacts only when the player input reports this skill number as in use; otherwise the
            // shout is ignored.
            if (!playerInput.IsUsingSpecificSkill(skillNumber))
                return;

            durationSkillManager.KillCharacterDurationSkill();
            playerInput.IsSkillInUse(false, skillNumber);
            ComponentCacher.Instance.PlayerBaseAttack.GetSkillData();
            // Uses the same half-second return as DeactiveSkill, but base.DeactiveSkill is not
            // called on this path.
            StartCoroutine(TransformToNormal());

        }
    }
}
