/*
 * Reward popup that draws a list of items into slot widgets under a container, reusing existing
 * slots and adding more when the list is longer than the slots on hand.
 */
using System;
using System.Collections.Generic;
using Extensions;
using Publish.Common;
using Publish.Common.Popups;
using UnityEngine;
using Inventory;
using Object = System.Object;

namespace UI.Common.Popups
{
    public class ShowRewardPopup : BasePopup
    {
        [SerializeField]
        private RectTransform rewardContainer;
        [SerializeField]
        private List<ItemVisualUi> rewardUiList;
        [SerializeField]
        private GameObject rewardUiPrefab;
        
        private List<Item> rewardDataList = new List<Item>();

        /// <summary>
        /// Collects the slots already placed under the container when the popup wakes, and falls
        /// back to an empty list when that lookup returns null.
        /// </summary>
        protected override void Init()
        {
            this.rewardUiList = rewardContainer.GetListComponent<ItemVisualUi>();
            if (rewardUiList == null)
            {
                this.rewardUiList = new List<ItemVisualUi>();
            }
        }

        public void SetRewardData(List<Item> rewardDataList)
        {
            // Stores the caller's list itself, so changes made to it before the next Refresh are
            // shown.
            this.rewardDataList = rewardDataList;
        }

        /// <summary>
        /// Appends whatever slots TrashMan.AddMissingItem creates for the list. It then fills the
        /// first Count slots with their items and hides the rest; for example, 3 items and 5 slots
        /// fill slots 0 to 2 and hide 3 and 4.
        /// </summary>
        public void Refresh()
        {
            this.rewardUiList.AddRange(TrashMan.AddMissingItem(this.rewardDataList,this.rewardUiList,this.rewardUiPrefab,this.rewardContainer,Vector3.one));

            int validCount = this.rewardDataList.Count;

            for (int i = 0; i < this.rewardUiList.Count; i++)
            {
                this.rewardUiList[i].SetActive(i < validCount);

                if (i < validCount)
                {
                    this.rewardUiList[i].itemData = this.rewardDataList[i];
                    this.rewardUiList[i].Refresh();
                }
            }
        }
    }
}
