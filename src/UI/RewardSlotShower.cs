/*
 * One reward slot showing an icon and a number. ShowReward fills the slot and activates it, and
 * Enable shows or hides it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class RewardSlotShower : MonoBehaviour
    {
        [SerializeField]
        private Image rewardImage;
        [SerializeField]
        private Text rewardValue;

        #region Public Methods
        public void ShowReward(Sprite image, int value)
        {
            rewardImage.sprite = image;
            rewardValue.text = value.ToString();

            this.Enable(true);
        }

        public void Enable(bool isEnable)
        {
            this.gameObject.SetActive(isEnable);
        }
        #endregion

    }

}
