/*
 * Win popup for a Tower Fortune floor. It draws the reward item each time it is enabled. On
 * confirm it hides through the base popup, deactivates itself, and tells TFManager to move on to
 * the next floor.
 */
using UnityEngine;

namespace TowerFortune.Ui
{
    using Common.Utilities;
    using Inventory;
    using Publish.Common;
    using Publish.Common.Popups;
    

    public class TFWinPanel : BasePopup
    {
        [SerializeField]
        private ItemVisualUi itemVisualUi;
        public Item reward;

        private void OnEnable()
        {
            this.Refresh();
        }

        /// <summary>
        /// reward must be assigned before the panel is enabled, because this runs from OnEnable and
        /// passes the item on for drawing.
        /// </summary>
        private void Refresh()
        {
            this.itemVisualUi.SetActive(true);
            this.itemVisualUi.itemData = this.reward;
            this.itemVisualUi.Refresh();
        }

        private void NextFloor()
        {
            this.gameObject.SetActive(false);
            Singleton<TFManager>.Instance.OnNextFloor();
        }

        protected override void OnConfirmClicked()
        {
            base.OnConfirmClicked();
            this.NextFloor();
        }
    }
}
