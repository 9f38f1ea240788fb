/*
 * Sweeps a trigger collider forward from the player and sends a shadow clone to attack each
 * character it touches. Triggering resets the collider to the local origin, enables it and tweens
 * it 10 units along local x over 0.3 s. OnTriggerEnter2D then spawns or reuses a
 * TheShadowController for each hit. Deactivation, interruption and silent shout all turn the
 * collider off, which ends further hits.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Gameplay.Combat;

namespace Gameplay
{
    public class ShadowSkill : CharacterSkill
    {
        [SerializeField]
        private GameObject shadowClone;

        /// <summary>
        /// The BoxCollider2D on this object; its transform is the one moved by the sweep.
        /// </summary>
        BoxCollider2D detecter;

        float durationLeft;
        private List<TheShadowController> clonePool = new List<TheShadowController>();

        protected override void Awake()
        {
            base.Awake();
            GameStateManager.gameStateChanged += GameStateCallback;
            detecter = GetComponent<BoxCollider2D>();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GameStateManager.gameStateChanged -= GameStateCallback;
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
                    SuddenInterruptSkill();
                    break;
                default:
                    break;
            }
        }

        #region CharacterSkill Implement Methods
        protected override void OnTriggerSkill()
        {
            if (IsAvailable())
            {
                base.OnTriggerSkill();
                StartShadowSweep();
            }
        }

        void StartShadowSweep()
        {
            // Reset before enabling, so each sweep starts at the player rather than where the last
            // tween stopped.
            detecter.transform.localPosition = Vector3.zero;
            detecter.enabled = true;
            detecter.transform.DOLocalMoveX(10f, .3f);
        }

        protected override void DeactiveSkill()
        {
            base.DeactiveSkill();
            detecter.enabled = false;
        }

        protected override void SuddenInterruptSkill()
        {
            base.SuddenInterruptSkill();
            playerInput.IsSkillInUse(false, skillNumber);
            detecter.enabled = false;
        }
        #endregion

        protected override void SilentShoutCallback(float duration)
        {
            if (!playerInput.IsUsingSpecificSkill(skillNumber)) return;
            durationSkillManager.KillCharacterDurationSkill();
            playerInput.IsSkillInUse(false, skillNumber);
            durationLeft = 0f;
            detecter.enabled = false;
        }

        void OnTriggerEnter2D(Collider2D col)
        {
            IImpactableObject impactableObject = DefinedImpactableObject.GetImpactableObject(col);
            // Only colliders that resolve to an impactable object with character components get a
            // clone.
            if (impactableObject != null && impactableObject.CharacterComponents != null)
            {
                GetClone().ShadowAttack(impactableObject.Body.BodyPivot);
            }
        }

        /// <summary>
        /// Returns the first inactive clone. When all clones are busy it instantiates a new one and
        /// adds it to the pool, so the pool grows to the largest number of clones active at once
        /// and never shrinks.
        /// </summary>
        TheShadowController GetClone()
        {
            for (int i = 0; i < clonePool.Count; i++)
            {
                if (!clonePool[i].IsActive())
                {
                    return clonePool[i];
                }    
            }
            TheShadowController newClone = Instantiate(shadowClone).GetComponent<TheShadowController>();
            clonePool.Add(newClone);
            return newClone;
        }
    }
}
