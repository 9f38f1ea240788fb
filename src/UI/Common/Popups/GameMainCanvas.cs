/*
 * Publishes the main canvas RectTransform through a static property so that popups can be parented
 * under it. It also defines the message structs that PopupManager receives through MessageBroker.
 * Instance is set in Awake and cleared on destroy, so it is null before the canvas wakes.
 */
using UnityEngine;

namespace UI.Common.Popups
{
    public class GameMainCanvas : MonoBehaviour
    {
        public static RectTransform Instance { get; private set; }

        private void Awake()
        {
            Instance = GetComponent<RectTransform>();

            if (Instance == null)
                Debug.LogError("Cannot get Canvas Component");
        }

        private void OnDestroy()
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Asks for a one-button message popup; confirmAction may be null when no callback is wanted.
    /// </summary>
    public struct ShowMessagePopupEvent
    {
        public string message;
        public UnityEngine.Events.UnityAction confirmAction;
        public ShowMessagePopupEvent(string message, UnityEngine.Events.UnityAction confirmAction)
        {
            this.message = message;
            this.confirmAction = confirmAction;
        }
    }

    /// <summary>
    /// Asks for a popup with confirm and cancel callbacks, either of which may be null.
    /// </summary>
    public struct ShowConfirmPopupEvent
    {
        public string message;
        public UnityEngine.Events.UnityAction confirmAction;
        public UnityEngine.Events.UnityAction cancelAction;
        public ShowConfirmPopupEvent(string message, UnityEngine.Events.UnityAction confirmAction, UnityEngine.Events.UnityAction cancelAction)
        {
            this.message = message;
            this.confirmAction = confirmAction;
            this.cancelAction = cancelAction;
        }
    }

    /// <summary>
    /// Asks for a reward popup listing rewardList. The popup keeps this list itself and draws it
    /// one frame after it is shown.
    /// </summary>
    public struct ShowRewardPopupEvent
    {
        public string message;
        public System.Collections.Generic.List<Inventory.Item> rewardList;
        public UnityEngine.Events.UnityAction confirmAction;
        public ShowRewardPopupEvent(string message, System.Collections.Generic.List<Inventory.Item> rewardList, UnityEngine.Events.UnityAction confirmAction)
        {
            this.message = message;
            this.rewardList = rewardList;
            this.confirmAction = confirmAction;
        }
    }
    
    /// <summary>
    /// Like the reward request but with no confirm callback.
    /// </summary>
    public struct ShowRankRewardPopupEvent
    {
        public string message;
        public System.Collections.Generic.List<Inventory.Item> rewardList;
        
        public ShowRankRewardPopupEvent(string message, System.Collections.Generic.List<Inventory.Item> rewardList)
        {
            this.message = message;
            this.rewardList = rewardList;
        }
    }
}
