/*
 * Turns the character's normal attack into a guitar attack that fires pooled sonic-wave bullets
 * while the skill lasts. On trigger the attack input is rerouted to MakePlayGuitarAnimation and
 * the base attack cooldown is overridden; each FireSonicWave sends one bullet forward, and every
 * call after maxSingleWave singles sends a fan of numberOfBigWave bullets instead. DeactiveSkill,
 * SuddenInterruptSkill and SilentShoutCallback each hand attack input back to PlayerBaseAttack,
 * clear isStrikeHit and switch off the music effect. Portal, boss-finish and rebirth states also
 * hide every pooled bullet, one per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Gameplay.Helper;

namespace Gameplay
{
    public class SonicWaveSkill : CharacterSkill
    {
        public AnimationEventTrigger animModelStickEvent;

        [SerializeField]
        private List<MultiSwordBullet> sonicWavePool;
        [SerializeField]
        private Transform sourcePosition;
        [SerializeField]
        private GameObject fxMusic;
        [SerializeField]
        private PlayerBaseAttack playerBaseAttack;

        private Animator playerAnim;
        private PlayerMovement playerMovement;
        private Transform playerTrans;

        //anim
        private int makeWaveClip = Animator.StringToHash("Make wave");

        /// <summary>
        /// Counts shots since the last fan; OnTriggerSkill resets it so each activation starts with
        /// singles.
        /// </summary>
        private int waveNumber; //wave number generated
        [SerializeField] private int maxSingleWave = 2;
        [SerializeField] private int numberOfBigWave = 3;

        [Header("Override Attack Cooldown")]
        [SerializeField]
        private float overrideBaseAttackCooldown = 0.2f;
        
        protected override void Awake()
        {
            base.Awake();
            GetComponents();
            GenerateBullet();
            GameStateManager.gameStateChanged += GameStateCallback;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GameStateManager.gameStateChanged -= GameStateCallback;
        }

        private void GetComponents()
        {
            // Replaces the serialized reference with the first instance in the scene.
            // PlayerMovement must exist, or reading its trans below throws.
            playerBaseAttack = (PlayerBaseAttack)FindObjectOfType(typeof(PlayerBaseAttack));
            playerMovement = (PlayerMovement)FindObjectOfType(typeof(PlayerMovement));
            playerAnim = stickmanController.anim;
            playerTrans = playerMovement.trans;
        }

        /// <summary>
        /// Initialises every pooled bullet once and gives it a default rightward direction.
        /// </summary>
        private void GenerateBullet()
        {
            for (int i = 0; i < sonicWavePool.Count; i++)
            {
                sonicWavePool[i].InitBullet();
                sonicWavePool[i].moveRotation = Vector3.right;
            }
        }

        protected override void OnTriggerSkill()
        {
            if (IsAvailable())
            {
                base.OnTriggerSkill();
                // Swaps the attack listener so attack input plays the guitar animation;
                // SetPlayerAttackListener restores the original on every exit path.
                playerInput.RemoveCharacterAttackListener();
                playerInput.AddCharacterAttackListener(MakePlayGuitarAnimation);
                // Overrides the base attack cooldown to overrideBaseAttackCooldown, 0.2 s by
                // default, while the skill runs; the exit paths call GetSkillData afterwards.
                ComponentCacher.Instance.PlayerBaseAttack.OverrideAttackCooldown(overrideBaseAttackCooldown);

                StickmanController.isStrikeHit = true;

                waveNumber = 0;
                fxMusic.SetActive(true);
                SoundManager.PlaySound(mainSound);
            }
        }

        protected override void DeactiveSkill()
        {
            base.DeactiveSkill();
            playerInput.RemoveCharacterAttackListener();
            playerBaseAttack.SetPlayerAttackListener();
            playerBaseAttack.GetSkillData();
            StickmanController.isStrikeHit = false;
            fxMusic.SetActive(false);
            SoundManager.StopSound(mainSound);
        }

        private void GameStateCallback(GameState state)
        {
            switch (state)
            {
                case GameState.COMEINPORTAL:
                    SuddenInterruptSkill();
                    // SuddenInterruptSkill calls StopAllCoroutines, so the clearing coroutine must
                    // start after it or it would be stopped too.
                    StartCoroutine(DeactivateAllSonicWave());
                    break;

                case GameState.FINISHBOSS:
                    SuddenInterruptSkill();
                    StartCoroutine(DeactivateAllSonicWave());
                    break;

                case GameState.REBORN:
                    SuddenInterruptSkill();
                    StartCoroutine(DeactivateAllSonicWave());
                    break;

                case GameState.LOSE:
                    // On LOSE only the effect and sound stop; listeners and the strike flag stay
                    // as they are.
                    fxMusic.SetActive(false);
                    SoundManager.StopSound(mainSound);
                    break;

                default:
                    break;
            }
        }

        private void MakePlayGuitarAnimation()
        {
            // Respects the base attack's validity check, so the overridden cooldown still
            // throttles guitar attacks.
            if (!playerBaseAttack.CheckForValidToAttack())
            {
                return;
            }
            playerAnim.SetTrigger(makeWaveClip);
            // Chooses the run or jump attack state from the grounded flag.
            if (playerMovement.isGrounded)
            {
                stickmanController.CurrentState = stickmanController.runAttackState;
            }
            else
            {
                stickmanController.CurrentState = stickmanController.jumpAttackState;
            }

            playerBaseAttack.ShowCooldownUI();
        }

        public void FireSonicWave()
        {
            StickmanController.BladeNumber  = Random.Range(1, 3);
            StickmanController.isStrikeHit = true;

            waveNumber++;
            // With maxSingleWave 2, calls 1 and 2 fire singles; call 3 makes waveNumber 3, resets
            // it and fires a fan, so every third call is a fan.
            if (waveNumber > maxSingleWave)
            {
                waveNumber = 0;

                // Each fan bullet takes the first inactive pooled bullet; if the pool runs out,
                // the fan has fewer bullets.
                for (int i = 0; i < numberOfBigWave; i++)
                {
                    for (int j = 0; j < sonicWavePool.Count; j++)
                    {
                        if (!sonicWavePool[j].IsObjectActive())
                        {
                            // The offset is (n-1)/2 - i; with 3 bullets it is 1, 0, -1, giving y
                            // offsets +1, 0, -1 from the source and x offsets 0.7, 1, 0.7 ahead of
                            // the player, so the middle bullet leads.
                            sonicWavePool[j].SetPosition(new Vector3(playerTrans.position.x + 1 - 0.3f * System.Math.Abs((numberOfBigWave - 1) / 2f - i), sourcePosition.position.y + (numberOfBigWave - 1) / 2f - i, 0));
                            // Fan bullets get their movement from the source point, not the fixed
                            // right direction used for single shots.
                            sonicWavePool[j].SetMoveFrom(sourcePosition.position);
                            sonicWavePool[j].ActivateGameObject();
                            break;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < sonicWavePool.Count; i++)
                {
                    if (!sonicWavePool[i].IsObjectActive())
                    {
                        // A single shot starts one unit ahead of the player at the source height
                        // and moves right.
                        sonicWavePool[i].SetPosition(new Vector3(playerTrans.position.x + 1, sourcePosition.position.y, 0));
                        sonicWavePool[i].SetMoveRotation(Vector3.right);
                        sonicWavePool[i].ActivateGameObject();
                        break;
                    }
                }
            }
        }


        #region Cancel Skill
        protected override void SuddenInterruptSkill()
        {
            base.SuddenInterruptSkill();
            playerInput.IsSkillInUse(isUsing: false, skillNumber);
            StickmanController.isStrikeHit = false;
            playerInput.RemoveCharacterAttackListener();
            playerBaseAttack.SetPlayerAttackListener();
            StopAllCoroutines();
            playerBaseAttack.GetSkillData();
            fxMusic.SetActive(false);
            SoundManager.StopSound(mainSound);
        }

        /// <summary>
        /// Hides one bullet per frame, directly through its GameObject.
        /// </summary>
        private IEnumerator DeactivateAllSonicWave()
        {
            for (int i = 0; i < sonicWavePool.Count; i++)
            {
                sonicWavePool[i].gameObject.SetActive(false);
                yield return null;
            }
        }

        protected override void SilentShoutCallback(float duration)
        {
            // Acts only while this skill is in use; it repeats the interrupt's restore steps but
            // skips base.SuddenInterruptSkill and StopAllCoroutines.
            if(!playerInput.IsUsingSpecificSkill(skillNumber)) return;
            durationSkillManager.KillCharacterDurationSkill();
            playerInput.IsSkillInUse(isUsing: false, skillNumber);
            StickmanController.isStrikeHit = false;
            playerInput.RemoveCharacterAttackListener();
            playerBaseAttack.SetPlayerAttackListener();
            playerBaseAttack.GetSkillData();
            fxMusic.SetActive(false);
            SoundManager.StopSound(mainSound);
        }
        #endregion
    }
}
