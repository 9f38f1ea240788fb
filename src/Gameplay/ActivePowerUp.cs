/*
 * Base component for a manually used power-up. SetActiveTheSkill must come first: it stores the
 * manager that Activate later uses, loads the power-up's value from ScriptableObjectData and shows
 * the object. Activate consumes one bought unit of ePowerUp and reports one use to daily quests.
 * Deactivate, SuddenInterrupt and OnSceneDestroy are empty hooks for subclasses to override.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Gameplay
{
    public class ActivePowerUp : MonoBehaviour
    {        
        public EPowerUp ePowerUp;

        [SerializeField]
        private float powerUpValue;

        [HideInInspector]
        public PowerUpManager powerUpManager;

        [SerializeField]
        protected DurationSkillManager durationSkillManager;
        public Sprite skillIcon;

        public float PowerUpValue { get => powerUpValue; set => powerUpValue = value; }

        public virtual void SetActiveTheSkill(PowerUpManager powerUpManager)
        {
            this.powerUpManager = powerUpManager;

            powerUpValue = ScriptableObjectData.ManualPowerUpData.GetPowerUpValue(ePowerUp);

            gameObject.SetActive(true);
        }

        public virtual void Activate()
        {           
            powerUpManager.RemoveSpecificBoughtPowerUp(ePowerUp);

            GameInit.Instance.DailyQuestManager.ReportData(EDailyQuest.USEPOWERUP, 1);
        }

        public virtual void Deactivate()
        {           
        }

        /// <summary>
        /// Shutdown buff if accidentally destroyed
        /// </summary>
        public virtual void SuddenInterrupt()
        {
            
        }

        public virtual void OnSceneDestroy()
        {
           
        }
    }
}
