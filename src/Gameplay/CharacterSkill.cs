using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
    /// <summary>
    /// Base of the hero's skills: skill number 0 is the base attack, 1-3 the skill buttons.
    /// StickmanController.UseSkill(n) reaches OnTriggerSkill of the skill numbered n; a duration
    /// skill shows icon slot 0 of DurationSkillManager and ends in DeactiveSkill when it fills.
    /// </summary>
    public class CharacterSkill : MonoBehaviour
    {
        [SerializeField] protected int skillNumber;
        [SerializeField] protected AudioSource mainSound;
        [SerializeField] protected Animator bcb;

        protected PlayerInput playerInput;
        protected PlayerComponents playerComponents;
        protected StickmanController stickmanController;
        protected DurationSkillManager durationSkillManager;

        protected float duration;
        protected float cooldown;
        protected bool isReady = true;

        protected Image imageSkill;
        protected Image imageCooldown;
        private Image imageLock;
        private Text textCooldown;
        private float readyTime;

        protected virtual void Awake()
        {
            playerComponents = GetComponentInParent<PlayerComponents>();
            playerInput = GetComponentInParent<PlayerInput>();
            stickmanController = GetComponentInParent<StickmanController>();

            ComponentCacher componentCacher = ComponentCacher.Instance;
            durationSkillManager = componentCacher.DurationSkillManager;
            imageSkill = componentCacher.ListImgSkill[skillNumber];
            imageCooldown = componentCacher.ListImgCDSkill[skillNumber];
            imageLock = componentCacher.ListImgLockSkill[skillNumber];
            textCooldown = componentCacher.ListTxtCDSkill[skillNumber];
            imageCooldown.fillAmount = 0;
            textCooldown.text = string.Empty;

            GetSkillData();

            stickmanController.skillUsed += OnSkillUsed;
            SilentShout.silentShout += SilentShoutCallback;
        }

        protected virtual void OnDestroy()
        {
            if (stickmanController != null)
            {
                stickmanController.skillUsed -= OnSkillUsed;
            }
            SilentShout.silentShout -= SilentShoutCallback;
        }

        private void Update()
        {
            // The countdown shows the whole seconds left while the cooldown cover drains (the
            // cover's tween eases, so the seconds come from the clock).
            float left = readyTime - Time.time;
            textCooldown.text = imageCooldown.fillAmount > 0 && left > 0
                ? ((int)System.Math.Ceiling(left)).ToString()
                : string.Empty;

            // Skill 0 is the base attack, which the skill lock never blocks.
            if (skillNumber != 0)
            {
                bool isLocked = playerInput.isSkillInUse && !playerInput.IsUsingSpecificSkill(skillNumber);
                if (imageLock.gameObject.activeSelf != isLocked)
                {
                    imageLock.gameObject.SetActive(isLocked);
                }
            }
        }

        private void OnSkillUsed(int number)
        {
            if (number == skillNumber)
            {
                OnTriggerSkill();
            }
        }

        public void GetSkillData()
        {
            SkillData skillData = ScriptableObjectData.MainCharacterData.ListSkill[skillNumber];
            cooldown = skillData.Cooldown;
            duration = skillData.Duration;
        }

        protected virtual bool IsAvailable()
        {
            return isReady && !playerInput.isSkillInUse;
        }

        protected virtual void OnTriggerSkill()
        {
            isReady = false;
            ShowCooldownUI();
            playerInput.IsSkillInUse(true, skillNumber);
            durationSkillManager.MakeDurationEffect(EGameplayItem.CHARACTERSKILL, imageSkill.sprite, duration, DeactiveSkill);
        }

        protected virtual void DeactiveSkill()
        {
            playerInput.IsSkillInUse(false, skillNumber);
        }

        /// <summary>
        /// Ends the running skill early: its duration icon stops without calling DeactiveSkill and
        /// the skill lock is released. A skill that is not the one in use is left alone.
        /// </summary>
        protected virtual void SuddenInterruptSkill()
        {
            if (!playerInput.IsUsingSpecificSkill(skillNumber))
                return;

            durationSkillManager.KillCharacterDurationSkill();
            playerInput.IsSkillInUse(false, skillNumber);
        }

        protected virtual void SilentShoutCallback(float duration)
        {
            SuddenInterruptSkill();
        }

        public virtual void MakeDamage()
        {
        }

        /// <summary>
        /// End of a cast animation: the stickman left in noneState by the cast gets control back
        /// through the fall state, which lands it in the run state.
        /// </summary>
        public virtual void FinishCastingSkill()
        {
            if (stickmanController.CurrentState == stickmanController.noneState)
            {
                stickmanController.CurrentState = stickmanController.fallState;
            }
        }

        /// <summary>
        /// The cooldown cover drains from 1 to 0 over cooldown seconds; the skill is ready again
        /// when it is empty.
        /// </summary>
        public virtual void ShowCooldownUI()
        {
            imageCooldown.fillAmount = 1;
            readyTime = Time.time + cooldown;
            imageCooldown.DOFillAmount(0, cooldown).OnComplete(OnSkillRefresh);
        }

        protected virtual void OnSkillRefresh()
        {
            isReady = true;
        }

        protected void PlayMainSound()
        {
            SoundManager.PlaySound(mainSound);
        }
    }
}
