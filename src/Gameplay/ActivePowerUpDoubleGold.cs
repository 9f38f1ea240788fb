/*
 * Double-gold power-up: activating it sets PlayerGoldManager's RuntimeBonusFactor to 2 and starts
 * a timed effect whose end calls Deactivate, which sets the factor back to 1. It also listens for
 * DUALGOLD pickups and starts the same timed effect with the pickup's value. The gold manager is
 * cached by a polling coroutine started in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


namespace Gameplay
{
    public class ActivePowerUpDoubleGold : ActivePowerUp
    {
        [SerializeField]
        private Image imageCooldown;

        [SerializeField]
        private GameObject doubleGoldButton;

        private PlayerGoldManager playerGoldManager;

        private void Awake()
        {
            // Subscribes to a static event, so OnDestroy must unsubscribe or the static delegate
            // would keep calling this destroyed component.
            GameplayItem.gotItem += GotItemCallback;

            if (durationSkillManager == null)
            {
                // Falls back to a scene search when no manager was assigned in the inspector.
                durationSkillManager = (DurationSkillManager)FindObjectOfType(typeof(DurationSkillManager));
            }

            StartCoroutine(CacheComponent());
        }

        private void OnDestroy()
        {
            GameplayItem.gotItem -= GotItemCallback;
        }

        private void GotItemCallback(EGameplayItem item, float value)
        {
            switch (item)
            {
                case EGameplayItem.DUALGOLD:
                    // Passes the pickup's value and Deactivate to the duration manager, the same
                    // call Activate makes with PowerUpValue.
                    durationSkillManager.MakeDurationEffect(EGameplayItem.DUALGOLD, skillIcon, value, Deactivate);
                    break;

            }
        }

        public override void SetActiveTheSkill(PowerUpManager powerUpManager)
        {
            base.SetActiveTheSkill(powerUpManager);
        }

        IEnumerator CacheComponent()
        {
            // Polls every half second until ComponentCacher provides the gold manager; the first
            // check happens only after the first wait.
            while (playerGoldManager == null)
            {
                yield return new WaitForSeconds(0.5f);

                playerGoldManager = ComponentCacher.Instance.PlayerGoldManager;
            }
        }

        public override void Activate()
        {
            base.Activate();

            durationSkillManager.MakeDurationEffect(EGameplayItem.DUALGOLD, skillIcon, PowerUpValue, Deactivate);
            playerGoldManager.RuntimeBonusFactor = 2;
        }

        public override void Deactivate()
        {
            base.Deactivate();

            playerGoldManager.RuntimeBonusFactor = 1;
        }

        public override void SuddenInterrupt()
        {
            base.SuddenInterrupt();
            // Sets the gold factor back to 1 at once instead of waiting for the timed effect to
            // end.
            this.Deactivate();
        }

        public override void OnSceneDestroy()
        {
            base.OnSceneDestroy();
        }
    }
}
