/*
 * Panel that shows spin rewards in a fixed set of slots and runs a callback when the player
 * presses OK.
 */
using ScriptableObjectData;
using System;
using System.Collections.Generic;
using SpinWheel.Model;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// Shows the rewards after spinning.
    /// </summary>
    public class RewardShower : MonoBehaviour
    {
        [SerializeField]
        protected List<RewardSlotShower> slotShowers;

        /// <summary>
        /// Starts as an empty delegate; ShowReward replaces it with the caller's action, which may
        /// be null.
        /// </summary>
        protected Action onOkAction = delegate() { };

        protected virtual void OnEnable()
        {
            ApplicationHandler.AddBackPressListenner(Close, this.gameObject);
        }

        /// <summary>
        /// Logs and shows nothing when there are more rewards than slots. Otherwise it fills the
        /// slots in order, disables the leftover slots and activates the panel. For example, 2
        /// rewards with 4 slots fill slots 0 and 1 and disable 2 and 3.
        /// </summary>
        public virtual void ShowReward(List<SpinRewardItem> rewards, Action onOk)
        {
            if (rewards.Count > slotShowers.Count)
            {
                Debug.LogError("Not Enough Slots to show");
                return;
            }

            for (int i = 0; i < rewards.Count; i++)
            {
                slotShowers[i].ShowReward(ItemDatabase.GetItemIcon(rewards[i].itemType, rewards[i].itemId), rewards[i].value);
            }

            for (int j = rewards.Count; j < slotShowers.Count; j++)
            {
                slotShowers[j].Enable(false);
            }

            this.onOkAction = onOk;
            this.gameObject.SetActive(true);
        }

        /// <summary>
        /// Runs the callback and then closes. The back key calls Close directly and skips the
        /// callback.
        /// </summary>
        public virtual void OkClicked()
        {
           if (this.onOkAction != null)
            {
                this.onOkAction();
            }
            this.Close();
        }

        public virtual void Close()
        {
            this.gameObject.SetActive(false);
        }
    }
}
