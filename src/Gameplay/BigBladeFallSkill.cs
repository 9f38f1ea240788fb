/*
 * Runs a timed skill that drops pooled blades from above the camera at a fixed interval. It also
 * spawns a ground effect and a sound where each blade lands. Triggering starts a coroutine that
 * activates one idle FallBlade per tick; each blade moves itself and, on reaching the ground,
 * calls GenerateDirEffect back on this skill. Game-state changes and the silent-shout callback end
 * the skill early. Blades and effects are reused from inspector-filled pools rather than created.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Gameplay.Combat;

namespace Gameplay
{
    public class BigBladeFallSkill : CharacterSkill
    {
        /// <summary>
        /// Filled in the inspector; its size caps how many blades can be falling at once.
        /// </summary>
        [SerializeField]
        private List<FallBlade> fallBladePool = new List<FallBlade>();
        public float delayFall;
        /// <summary>
        /// Seconds of dropping left in the current run, shared with SilentShoutCallback, which
        /// zeroes it to end the loop.
        /// </summary>
        private float fallBladeDurationLeft;
        public List<Transform> listDirEffect;
        /// <summary>
        /// Kept so the LOSE state can stop this one coroutine without touching any others.
        /// </summary>
        IEnumerator fallBladeCoroutine;
        public List<AudioSource> asSFXMuaKiem;

        protected override void Awake()
        {
            base.Awake();
            GenerateBlade();
            InitDirEffect();
            GameStateManager.gameStateChanged += GameStateCallback;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GameStateManager.gameStateChanged -= GameStateCallback;
        }

        void GenerateBlade()
        {
            for(int i=0;i< fallBladePool.Count; i++)
            {
                fallBladePool[i].CacheComponent(this);
            }
        }

        void InitDirEffect()
        {
            for(int i = 0; i < listDirEffect.Count; i++)
            {
                listDirEffect[i].parent = null;
            }
        }
        #region Override Skill Implement Methods
        protected override void OnTriggerSkill()
        {
            if (IsAvailable())
            {
                base.OnTriggerSkill();
                fallBladeCoroutine = FallBladeCoroutine();
                StartCoroutine(fallBladeCoroutine);
            }
        }

        IEnumerator FallBladeCoroutine()
        {
            fallBladeDurationLeft = duration;
            // Drops one blade per delayFall seconds: with duration 3 and delayFall 0.5 the loop
            // runs six times, so up to six blades fall. If every pooled blade is active on a tick,
            // that tick drops nothing.
            while(fallBladeDurationLeft > 0f)
            {
                for (int i = 0; i < fallBladePool.Count; i++)
                {
                    if (!fallBladePool[i].gameObject.activeSelf)
                    {
                        fallBladePool[i].FallDown();
                        break;
                    }
                }
                yield return new WaitForSeconds(delayFall);
                fallBladeDurationLeft -= delayFall;
                
            }
        }
        
        void GameStateCallback(GameState state)
        {
            switch (state)
            {
                case GameState.COMEINPORTAL:
                    SuddenInterruptSkill();
                    // Started after SuddenInterruptSkill, since its StopAllCoroutines would
                    // otherwise cancel this coroutine too.
                    StartCoroutine(DeactiveAllBlade());
                    break;
                case GameState.LOSE:
                    // LOSE only halts further drops; blades already falling keep going.
                    if(fallBladeCoroutine!=null)
                    {
                        StopCoroutine(fallBladeCoroutine);
                    }
                    break;
                case GameState.REBORN:
                    SuddenInterruptSkill();
                    StartCoroutine(DeactiveAllBlade());
                    break;
                case GameState.FINISHBOSS:
                    SuddenInterruptSkill();
                    break;
                default:
                    break;
            }
        }

        protected override void SuddenInterruptSkill()
        {
            base.SuddenInterruptSkill();
            playerInput.IsSkillInUse(false, skillNumber);
            StopAllCoroutines();
        }

        IEnumerator DeactiveAllBlade()
        {
            for(int i = 0;i < fallBladePool.Count; i++)
            {
                fallBladePool[i].gameObject.SetActive(false);
            }
            yield return new WaitForFixedUpdate();
        }
        #endregion

        public void GenerateDirEffect(float x)
        {
            MakeSFXMuaKiem();
            for (int i = 0; i < listDirEffect.Count; i++)
            {
                if (!listDirEffect[i].gameObject.activeSelf)
                {
                    // The effect takes the blade's landing x, while y is a fixed ground height. If
                    // every effect is active, the sound still plays but no effect appears.
                    listDirEffect[i].position = new Vector3(x, -2.8f, 0f);
                    listDirEffect[i].gameObject.SetActive(true);
                    return;
                }
            }
        }

        void MakeSFXMuaKiem()
        {
            // Plays on the first idle source only, so overlapping landings use separate sources;
            // with all sources busy, no sound plays.
            if (!SoundManager.soundOn) return;
            for(int i = 0; i < asSFXMuaKiem.Count; i++)
            {
                if (!asSFXMuaKiem[i].isPlaying)
                {
                    asSFXMuaKiem[i].Play();
                    break;
                }
            }
        }

        protected override void SilentShoutCallback(float duration)
        {
            if (!playerInput.IsUsingSpecificSkill(skillNumber)) return;
            durationSkillManager.KillCharacterDurationSkill();
            playerInput.IsSkillInUse(false, skillNumber);
            // Zeroing the counter makes the drop loop exit after its current wait instead of
            // stopping the coroutine outright.
            fallBladeDurationLeft = 0f;
        }
    }
}
