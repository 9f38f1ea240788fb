/*
 * Shows popups in answer to messages published on UniRx's MessageBroker. On first use, each popup
 * kind is spawned through TrashMan from prefix_path plus its configured path. It is parented under
 * GameMainCanvas and cached in a RectTransform field, so later events reuse it. Each handler shows
 * its popup through ScreenCover and fills in the text and callbacks; reward popups also redraw
 * their item list one frame later. Subscriptions are kept in a CompositeDisposable created in
 * Awake, added to in OnEnable and cleared in OnDisable, so enabling again subscribes afresh
 * without doubling handlers.
 */
using UI.Common.Popups;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Common.Utilities;
using Extensions;
using GameEvent.Contracts;
using Publish.Common;
using Publish.Common.Popups;
using Object = UnityEngine.Object;

namespace Assets.Scripts.UI.Common.Popups
{
    public class PopupManager : Singleton<PopupManager>
    {
        [Space(10)]
        [SerializeField]
        private string messagePopupPath;
        [SerializeField]
        private string confirmPopupPath;
        [SerializeField]
        private string rewardPopupPath;
        [SerializeField]
        private string tfFirstPopupPath;
        [SerializeField]
        private string rankRewardPopup;
        
        /// <summary>
        /// Cached popup instances, one for each kind. Each is null until the first matching event.
        /// Because Unity's null check treats destroyed objects as null, a destroyed popup is
        /// spawned again on the next request.
        /// </summary>
        private RectTransform messagePopupRectTransform;
        private RectTransform confirmPopupRectTransform;
        private RectTransform rewardPopupRectTransform;
        private RectTransform tfFirstPopupRectTransform;
        private RectTransform rankRewardPopupRectTransform;

        /// <summary>
        /// Holds both the broker subscriptions and the one-frame refresh timers, so disabling the
        /// manager also cancels any refresh still pending.
        /// </summary>
        private CompositeDisposable disposable;

        /// <summary>
        /// Folder prefix joined in front of each popup path; for example, a confirmPopupPath of
        /// "Confirm" spawns "Prefabs/Popups/Confirm".
        /// </summary>
        [SerializeField]
        private string prefix_path = "Prefabs/Popups/";

        private void Awake()
        {
            disposable = new CompositeDisposable();
        }

        private void OnEnable()
        {
            MessageBroker.Default.Receive<ShowMessagePopupEvent>().Subscribe(OnShowMessagePopup).AddTo(disposable);
            MessageBroker.Default.Receive<ShowConfirmPopupEvent>().Subscribe(OnShowConfirmPopup).AddTo(disposable);
            MessageBroker.Default.Receive<ShowRewardPopupEvent>().Subscribe(OnShowRewardPopup).AddTo(disposable);
            MessageBroker.Default.Receive<ShowRankRewardPopupEvent>().Subscribe(OnShowRankRewardPopupEvent).AddTo(disposable);
            MessageBroker.Default.Receive<ShowTowerFortuneFirstPopup>().Subscribe(OnShowTFFirstPopup).AddTo(disposable);
        }

        /// <summary>
        /// Sets the reward list and the content text but no callbacks, so the rank popup's confirm
        /// and cancel actions stay as they were.
        /// </summary>
        private void OnShowRankRewardPopupEvent(ShowRankRewardPopupEvent @event)
        {
            if (this.rankRewardPopupRectTransform == null)
            {
                this.rankRewardPopupRectTransform = TrashMan.spawn(this.prefix_path + this.rankRewardPopup).GetComponent<RectTransform>();
                this.rankRewardPopupRectTransform.SetParentAndResetTransform(GameMainCanvas.Instance);
                // Places the popup at the canvas centre after it is reparented.
                this.rankRewardPopupRectTransform.localPosition = new Vector3(0, 0);
            }
            var rewardPopup = this.rankRewardPopupRectTransform.GetComponent<ShowRewardPopup>();

            // The popup is shown before its data is set; the item list itself is drawn only by the
            // deferred Refresh below.
            ScreenCover.ShowUiElement(new UiElementShowUp(this.rankRewardPopupRectTransform, true, true, 230));
            rewardPopup.SetRewardData(@event.rewardList);

            // The item list is rebuilt one frame later. The timer belongs to disposable, so
            // disabling the manager within that frame cancels the rebuild.
            rewardPopup.SetContent(@event.message);
            //Refresh
            Observable.TimerFrame(1).Subscribe(l => { rewardPopup.Refresh(); }).AddTo(disposable);
        }

        private void OnShowTFFirstPopup(ShowTowerFortuneFirstPopup @event)
        {
            if (this.tfFirstPopupRectTransform == null)
            {
                this.tfFirstPopupRectTransform = TrashMan.spawn(this.prefix_path + this.tfFirstPopupPath).GetComponent<RectTransform>();
                this.tfFirstPopupRectTransform.SetParentAndResetTransform(GameMainCanvas.Instance);
                this.tfFirstPopupRectTransform.localPosition = new Vector3(0, 0);
            }
            ScreenCover.ShowUiElement(new UiElementShowUp(this.tfFirstPopupRectTransform, true, true, 230));
        }

        private void OnShowRewardPopup(ShowRewardPopupEvent @event)
        {
            if (this.rewardPopupRectTransform == null)
            {
                this.rewardPopupRectTransform = TrashMan.spawn(this.prefix_path + this.rewardPopupPath).GetComponent<RectTransform>();
                this.rewardPopupRectTransform.SetParentAndResetTransform(GameMainCanvas.Instance);
                this.rewardPopupRectTransform.localPosition = new Vector3(0, 0);
            }
            var rewardPopup = this.rewardPopupRectTransform.GetComponent<ShowRewardPopup>();

            ScreenCover.ShowUiElement(new UiElementShowUp(this.rewardPopupRectTransform, true, true, 230));
            rewardPopup.SetRewardData(@event.rewardList);

            rewardPopup.SetContent(@event.message);
            // Replaced on every event, so a null confirmAction removes the callback left by an
            // earlier caller.
            rewardPopup.OnConfirmAction = @event.confirmAction;
            //Refresh
            Observable.TimerFrame(1).Subscribe(l => { rewardPopup.Refresh(); }).AddTo(disposable);
        }

        private void OnShowConfirmPopup(ShowConfirmPopupEvent @event)
        {
            if (this.confirmPopupRectTransform == null)
            {
                this.confirmPopupRectTransform = TrashMan.spawn(this.prefix_path + this.confirmPopupPath).GetComponent<RectTransform>();
                this.confirmPopupRectTransform.SetParentAndResetTransform(GameMainCanvas.Instance);
                this.confirmPopupRectTransform.localPosition = new Vector3(0, 0);
            }
            // Confirm and message popups need only the BasePopup component, because they carry
            // text and callbacks but no item list.
            var popup = this.confirmPopupRectTransform.GetComponent<BasePopup>();

            ScreenCover.ShowUiElement(new UiElementShowUp(this.confirmPopupRectTransform, true, true, 230));

            popup.SetContent(@event.message);
            popup.OnConfirmAction = @event.confirmAction;
            // Both callbacks are overwritten on each request, so passing null for either one
            // clears what an earlier request left behind.
            popup.OnCancelAction = @event.cancelAction;
        }

        private void OnShowMessagePopup(ShowMessagePopupEvent @event)
        {
            if (this.messagePopupRectTransform == null)
            {
                this.messagePopupRectTransform = TrashMan.spawn(this.prefix_path + this.messagePopupPath).GetComponent<RectTransform>();
                this.messagePopupRectTransform.SetParentAndResetTransform(GameMainCanvas.Instance);
                this.messagePopupRectTransform.localPosition = new Vector3(0, 0);
            }
            var popup = this.messagePopupRectTransform.GetComponent<BasePopup>();

            ScreenCover.ShowUiElement(new UiElementShowUp(this.messagePopupRectTransform, true, true, 230));

            popup.SetContent(@event.message);
            // Clears any cancel callback left on this reused instance before confirm is assigned,
            // so closing the message popup runs no earlier caller's action.
            popup.ClearAction();
            popup.OnConfirmAction = @event.confirmAction;
        }

        /// <summary>
        /// Clear disposes every subscription and timer but leaves the container usable, so the next
        /// OnEnable can add to it again.
        /// </summary>
        private void OnDisable()
        {
            this.disposable.Clear();
        }
    }
}
