/*
 * Turns the player's attack input into a volley of pooled sword bullets while the skill lasts.
 * Triggering registers FireMultiSword as the attack listener and shortens the base attack
 * cooldown. FireMultiSword plays one of two attack animations, and FireSwordCallback2 then
 * launches one bullet from each fire point. DeactiveSkill, SuddenInterruptSkill and
 * SilentShoutCallback all remove that listener and call GetSkillData on the base attack, and
 * game-state changes also hide all bullets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Gameplay
{
    public class FireMultiSwordSkill : CharacterSkill
    {
        public List<MultiSwordBullet> listMultiSwordBullet;
        public List<Transform> listPositionFireBullet;
        public List<AudioSource> asSFXMultiBlade;
        public PlayerMovement playerMovement;
        public PlayerBaseAttack playerBaseAttack;
        public Animator anim;
        /// <summary>
        /// Hashes are computed once per instance so SetTrigger avoids string lookups on each
        /// attack.
        /// </summary>
        private int fireSword1Clip = Animator.StringToHash("Fire Sword 1");
        private int fireSword2Clip = Animator.StringToHash("Fire Sword 2");

        /// <summary>
        /// Set by FireSwordCallback2 and cleared only through SetTriggerFlag, so repeated callbacks
        /// fire at most one volley in between.
        /// </summary>
        private bool triggerFlag;

        [Header("Override Attack Cooldown")]
        [SerializeField]
        private float overrideBaseAttackCooldown = 0.2f;

        protected override void Awake()
        {
            base.Awake();
            GenerateSword();
            GameStateManager.gameStateChanged += GameStateCallback;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GameStateManager.gameStateChanged -= GameStateCallback;
        }

        void GenerateSword()
        {
            for(int i = 0; i < listMultiSwordBullet.Count; i++)
            {
                // Each bullet is initialised once here and reused afterwards through activeSelf
                // checks.
                listMultiSwordBullet[i].InitBullet();
            }
        }

        #region Override Skill Implement Methods
        protected override void OnTriggerSkill()
        {
            if (IsAvailable())
            {
                base.OnTriggerSkill();
                playerInput.AddCharacterAttackListener(FireMultiSword);
                // The exit paths of this skill call GetSkillData after this override.
                playerBaseAttack.OverrideAttackCooldown(overrideBaseAttackCooldown);
            }
        }

        protected override void DeactiveSkill()
        {
            base.DeactiveSkill();
            // Removes the skill listener, then hands attack input back to the base attack.
            playerInput.RemoveCharacterAttackListener();
            playerBaseAttack.SetPlayerAttackListener();
            playerBaseAttack.GetSkillData();
        }

        void GameStateCallback(GameState state)
        {
            switch (state)
            {
                case GameState.COMEINPORTAL:
                    SuddenInterruptSkill();
                    // Unlike FINISHBOSS, portal and reborn also hand attack input back to the base
                    // attack.
                    playerBaseAttack.SetPlayerAttackListener();
                    // Started after SuddenInterruptSkill, whose StopAllCoroutines would otherwise
                    // cancel it.
                    StartCoroutine(DeactiveAllSword());
                    break;
                case GameState.REBORN:
                    SuddenInterruptSkill();
                    playerBaseAttack.SetPlayerAttackListener();
                    StartCoroutine(DeactiveAllSword());
                    break;
                case GameState.FINISHBOSS:
                    SuddenInterruptSkill();
                    StartCoroutine(DeactiveAllSword());
                    break;
                default:
                    break;
            }
        }

        protected override void SuddenInterruptSkill()
        {
            base.SuddenInterruptSkill();
            playerInput.IsSkillInUse(false, skillNumber);
            playerInput.RemoveCharacterAttackListener();
            StopAllCoroutines();
            playerBaseAttack.GetSkillData();
        }

        IEnumerator DeactiveAllSword()
        {
            for (int i = 0; i < listMultiSwordBullet.Count; i++)
            {
                listMultiSwordBullet[i].gameObject.SetActive(false);
            }
            yield return new WaitForFixedUpdate();
        }

        #endregion

        bool CheckForValidToHitAttack()
        {
            if (playerBaseAttack.CheckForValidToAttack()) return true;
            return false; 
        }

        public void FireMultiSword()
        {
            if (!CheckForValidToHitAttack()) return;
            // Random.Range(1, 3) on ints yields 1 or 2, matching the two cases below; the shared
            // BladeNumber is also read by WindBladeSkill.
            StickmanController.BladeNumber = Random.Range(1, 3);
            switch (StickmanController.BladeNumber)
            {
                case 1:
                    anim.SetTrigger(fireSword1Clip);
                    break;
                case 2:                    
                    anim.SetTrigger(fireSword2Clip);
                    break;
                default:
                    break;
            }
            // The state follows whether the player is on the ground, so the attack plays as a run
            // or a jump attack.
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

        public void FireSwordCallback2()
        {
            if (triggerFlag) return;
            StickmanController.isStrikeHit = true;
            FireMultiSwords();            
            triggerFlag = true;
            MakeSFXMultiBladeSound();
        }

        void MakeSFXMultiBladeSound()
        {
            if (!SoundManager.soundOn) return;
            for (int i = 0; i < asSFXMultiBlade.Count; i++)
            {
                if (!asSFXMultiBlade[i].isPlaying)
                {
                    asSFXMultiBlade[i].Play();
                    break;
                }
            }
        }

        void FireMultiSwords()
        {
            // Each fire point takes the first inactive bullet; if the pool runs out, later points
            // get none. Example: 3 points and 2 idle bullets fire 2 swords.
            for (int i = 0; i < listPositionFireBullet.Count; i++)
            {
                for (int j = 0; j < listMultiSwordBullet.Count; j++)
                {
                    if (!listMultiSwordBullet[j].gameObject.activeSelf)
                    {
                        listMultiSwordBullet[j].SetPosition(listPositionFireBullet[i].position);
                        // Placement uses the point's world position, while SetMoveRotation is
                        // passed its local position relative to its parent.
                        listMultiSwordBullet[j].SetMoveRotation(listPositionFireBullet[i].localPosition);
                        listMultiSwordBullet[j].gameObject.SetActive(true);
                        break;
                    }
                }
            }
        }

        public void SetTriggerFlag(bool status)
        {
            triggerFlag = status;
        }

        protected override void SilentShoutCallback(float duration)
        {
            // Does nothing unless this skill is the one in use; unlike SuddenInterruptSkill it
            // leaves coroutines and active bullets running.
            if (!playerInput.IsUsingSpecificSkill(skillNumber)) return;
            durationSkillManager.KillCharacterDurationSkill();
            playerInput.IsSkillInUse(false, skillNumber);
            playerInput.RemoveCharacterAttackListener();
            playerBaseAttack.SetPlayerAttackListener();
            playerBaseAttack.GetSkillData();
        }
    }
}
