/*
 * Runs a flight skill: on trigger the player becomes immune to hits, loses gravity and is tweened
 * up to height 0, after which a weapon appears, a demo hand shows the swipe, and a trail follows
 * the finger. Each MakeAriaWave call, throttled by delayWave, plays a particle effect and sends
 * the first idle collider in colliderWave along local x. DeactiveSkill, the game-state interrupt
 * and SilentShoutCallback restore hits, gravity and swipe input, and hide the skill objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Gameplay.Helper;

namespace Gameplay
{
    public class CrescendoSkill : CharacterSkill
    {
        [SerializeField]
        private PlayerHealth playerHealth;
        [SerializeField]
        private Transform trail;
        [SerializeField]
        private Transform weapon;
        [SerializeField]
        private List<Transform> colliderWave;
        [SerializeField]
        private Transform demoHand;
        [SerializeField]
        private Animator playerAnim;
        [SerializeField]
        private ParticleSystem waveEffect;
        [SerializeField]
        private float delayWave = 0.2f;

        private Vector3 fingerPosition;
        private int flyClip = Animator.StringToHash("Play Fly");
        private bool isAbleToSwipe = true;
        private Tween riseTween;


        protected override void Awake()
        {
            base.Awake();
            // Subscribed here and removed in OnDestroy, so the callback lasts exactly as long as
            // this component.
            GameStateManager.gameStateChanged += GameStateCallback;
            // Detaching the trail lets On_Swipe place it straight at the finger's world point
            // without it also following the player's transform.
            trail.parent = null;
            TrailRenderer trailRenderer = trail.GetComponent<TrailRenderer>();
            trailRenderer.sortingLayerName = "Main";
            trailRenderer.sortingOrder = 3;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GameStateManager.gameStateChanged -= GameStateCallback;
        }

        protected override void OnTriggerSkill()
        {
            if (IsAvailable())
            {
                base.OnTriggerSkill();
                stickmanController.CurrentState = stickmanController.noneState;
                StartFlight();
            }
        }

        private void StartFlight()
        {
            // Hit immunity and swipe input begin at trigger time, before the rise tween finishes.
            playerComponents.Stat.CanBeHit = false;
            SubscribeSwipeEvent();

            playerAnim.ResetTrigger(HashAnim.runHashAnim);
            playerAnim.SetTrigger(flyClip);

            // A zero gravity multiplier plus zeroed velocity keep physics from pulling the player
            // while the tween moves it; DeactiveSkill puts the multiplier back to 1.
            playerComponents.PlayerMovement.SetNormalGravityMultiplier(0);
            playerComponents.PlayerMovement.Velocity = Vector2.zero;
            // Moves the player to world y 0 over one second without snapping. The weapon, demo and
            // sound wait for completion, and the tween is kept so interrupts can Kill it;
            // DOTween's default Kill does not fire OnComplete.
            riseTween = ComponentCacher.PlayerTrans.DOMoveY(0, 1, false).OnComplete(() =>
            {
                weapon.gameObject.SetActive(true);
                StartCoroutine(DoSwipeDemoCoroutine());
                SoundManager.PlaySound(mainSound);
            });
        }

        /// <summary>
        /// Each leg covers 3 local units at 20 units per second, about 0.15 s, going right, left,
        /// right, then the hand stays 0.5 s before hiding.
        /// </summary>
        private IEnumerator DoSwipeDemoCoroutine()
        {
            demoHand.localPosition = new Vector3(-1.5f, 0, 0);
            demoHand.gameObject.SetActive(true);

            // Each loop exits only after passing its bound, so the hand can overshoot by one
            // frame's step.
            while (demoHand.localPosition.x < 1.5f)
            {
                demoHand.Translate(new Vector3(1, 0, 0) * 20 * Time.deltaTime);
                yield return null;
            }

            while (demoHand.localPosition.x > -1.5f)
            {
                demoHand.Translate(new Vector3(-1, 0, 0) * 20 * Time.deltaTime);
                yield return null;
            }

            while (demoHand.localPosition.x < 1.5f)
            {
                demoHand.Translate(new Vector3(1, 0, 0) * 20 * Time.deltaTime);
                yield return null;
            }

            yield return new WaitForSeconds(0.5f);
            demoHand.gameObject.SetActive(false);
        }


        /// <summary>
        /// Undoes StartFlight: immunity off, strike flag cleared, fly state ended, weapon and trail
        /// hidden, gravity restored.
        /// </summary>
        protected override void DeactiveSkill()
        {
            base.DeactiveSkill();
            playerComponents.Stat.CanBeHit = true;
            StickmanController.isStrikeHit = false;
            stickmanController.EndFlyState();

            weapon.gameObject.SetActive(false);

            UnsubscribeSwipeEvent();

            SoundManager.StopSound(mainSound);
            playerComponents.PlayerMovement.SetNormalGravityMultiplier(1f);
        }

        private void GameStateCallback(GameState state)
        {
            switch (state)
            {
                case GameState.REBORN:
                case GameState.COMEINPORTAL:
                case GameState.FINISHBOSS:
                    // Stops the demo hand and any moving colliders so their coroutines can't
                    // reactivate objects after DeactivateSkillComponent hides them.
                    StopAllCoroutines();
                    SuddenInterruptSkill();
                    break;
                default:
                    break;
            }
        }

        protected override void SuddenInterruptSkill()
        {
            // Duration, tween and deactivation cleanup run only while this skill is the one in
            // use; the steps after the block run regardless.
            if (playerInput.IsUsingSpecificSkill(skillNumber))
            {
                durationSkillManager.KillCharacterDurationSkill();
                riseTween.Kill();
                DeactiveSkill();
            }
            base.SuddenInterruptSkill();
            playerInput.IsSkillInUse(isUsing: false, skillNumber);
            DeactivateSkillComponent();

            SoundManager.StopSound(mainSound);
        }

        protected override void SilentShoutCallback(float duration)
        {
            if(!playerInput.IsUsingSpecificSkill(skillNumber)) return;
            durationSkillManager.KillCharacterDurationSkill();
            riseTween.Kill();
            DeactiveSkill();
            playerInput.IsSkillInUse(isUsing: false, skillNumber);
            playerComponents.Stat.CanBeHit = true;

            SoundManager.StopSound(mainSound);
            DeactivateSkillComponent();
        }


        // When swipe, emit wave from player
        public void MakeAriaWave()
        {
            // With delayWave 0.2, a swipe at t=0 fires, later swipes are ignored until
            // RefreshWave, called by name through Invoke, reopens the gate at t=0.2.
            if (isAbleToSwipe)
            {
                waveEffect.Play();
                MakeDamageColliderWave();
                isAbleToSwipe = false;
                Invoke("RefreshWave", delayWave);
            }
        }

        public void MakeDamageColliderWave()
        {
            // Integer Random.Range excludes the upper bound, so BladeNumber is 1 or 2.
            StickmanController.BladeNumber = Random.Range(1, 3);
            StickmanController.isStrikeHit = true;
            for (int i = 0; i < colliderWave.Count; i++)
            {
                // Uses the first inactive collider; when every collider is active no collider is
                // launched, though the particle effect in MakeAriaWave has already played.
                if (!colliderWave[i].gameObject.activeSelf) 
                {
                    StartCoroutine(DoMoveDamageCollider(i));
                    return;
                }
            }
        }

        private IEnumerator DoMoveDamageCollider(int colNUmber)
        {
            colliderWave[colNUmber].localPosition = Vector3.zero;
            colliderWave[colNUmber].gameObject.SetActive(true);

            // At 30 units per second, reaching local x 12 takes about 0.4 s; hiding the collider
            // afterwards makes it free for reuse.
            while (colliderWave[colNUmber].localPosition.x < 12)
            {
                colliderWave[colNUmber].Translate(Vector3.right * 30 * Time.deltaTime);
                yield return null;
            }
            colliderWave[colNUmber].gameObject.SetActive(false);
        }

        private void DeactivateSkillComponent()
        {
            for(int i = 0; i < colliderWave.Count; i++)
            {
                colliderWave[i].gameObject.SetActive(false);
            }
            weapon.gameObject.SetActive(false);
            trail.gameObject.SetActive(false);
            demoHand.gameObject.SetActive(false);
        }

        
        #region Finger Position

        private void SubscribeSwipeEvent()
        {
            EasyTouch.On_SwipeStart += On_SwipeStart;

            EasyTouch.On_Swipe += On_Swipe;

            trail.gameObject.SetActive(true);
        }

        private void UnsubscribeSwipeEvent()
        {
            EasyTouch.On_SwipeStart -= On_SwipeStart;

            EasyTouch.On_Swipe -= On_Swipe;

            trail.gameObject.SetActive(false);
        }

        private void On_Swipe(Gesture gesture)
        {
            // The touch is turned into a world point with the argument 5f, and the detached trail
            // is placed there each swipe update.
            fingerPosition = gesture.GetTouchToWorldPoint(5f);
            trail.position = fingerPosition;
        }

        private void On_SwipeStart(Gesture gesture)
        {

        }

        private void RefreshWave()
        {
            isAbleToSwipe = true;
        }

        #endregion
    }
}
