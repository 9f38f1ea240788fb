/*
 * Draws one inventory item as an icon with a value label.
 */
using Inventory;
using UnityEngine;
using UnityEngine.UI;

namespace Publish.Common
{
    public class ItemVisualUi : MonoBehaviour
    {
        [SerializeField]
        private Image icon;

        [SerializeField]
        private Text value;
        
        public Item itemData;

        public void SetActive(bool active)
        {
            this.gameObject.SetActive(active);
        }

        /// <summary>
        /// itemData must be set before this call. The icon is looked up by item type and id, and
        /// resizing to the sprite's native size is optional. The value is shown as plain text.
        /// </summary>
        public void Refresh(bool isSetNativeSize = true)
        {
            icon.sprite = ScriptableObjectData.ItemDatabase.GetItemIcon(itemData.itemType, itemData.GetId());

            if (isSetNativeSize)
            {
                icon.SetNativeSize();
            }
            
            value.text = itemData.value + string.Empty;
        }
    }
}
