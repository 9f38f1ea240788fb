/*
 * Base popup with title and content text, close and confirm buttons, and optional callbacks. The
 * buttons are wired in Awake, and then subclasses set themselves up in Init. Each enable registers
 * the back key with ApplicationHandler so that it acts as close. Close and confirm both hide the
 * popup through ScreenCover and then run the matching callback if one is set.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Publish.Common.Popups
{
    public class BasePopup : MonoBehaviour
    {
        [SerializeField]
        protected Text textTitle;
        [SerializeField]
        protected Text textContent;
        [SerializeField]
        protected Button btnClose;
        [SerializeField]
        protected Button btnConfirm;

        /// <summary>
        /// Public and never reset by a click, so whoever shows the popup must set or clear these
        /// before reuse.
        /// </summary>
        public UnityAction OnConfirmAction;
        public UnityAction OnCancelAction;

        public Button BtnClose
        {
            get { return btnClose; }
        }

        public Button BtnConfirm
        {
            get { return btnConfirm; }
        }

        protected virtual void Awake()
        {
            if (btnClose != null)
                btnClose.onClick.AddListener(OnCloseClick);
            if (btnConfirm != null)
                btnConfirm.onClick.AddListener(OnConfirmClicked);
            Init();
        }

        /// <summary>
        /// Empty hook run at the end of Awake, after the button listeners are added, for subclasses
        /// that need their own setup.
        /// </summary>
        protected virtual void Init()
        {
            
        }

        private void OnEnable()
        {
            ApplicationHandler.AddBackPressListenner(OnCloseClick, this.gameObject);
        }

        #region ===== CALLBACK ACTION ==========

        /// <summary>
        /// Hides first, then runs the cancel callback. The callback stays assigned, so it runs
        /// again on the next close unless it is replaced or cleared.
        /// </summary>
        protected virtual void OnCloseClick()
        {
            ScreenCover.ShowUiElement(new UiElementShowUp(this.transform.rectTransform(), false, true, 230));
            if (OnCancelAction != null)
            {
                OnCancelAction();
            }  
        }

        /// <summary>
        /// Hides first, then runs the confirm callback, which stays assigned for later confirms.
        /// </summary>
        protected virtual void OnConfirmClicked()
        {
            ScreenCover.ShowUiElement(new UiElementShowUp(this.transform.rectTransform(), false, true, 230));
            if (OnConfirmAction != null)
            {
                OnConfirmAction();
            }
        }
        #endregion
        
        public void SetTitle(string title)
        {
            if (this.textTitle != null)
            {
                textTitle.text = title;
            }
        }

        public void SetContent(string content)
        {
            if (this.textContent != null)
            {
                textContent.text = content;
            }
        }

        /// <summary>
        /// Sets both callbacks to null, so a reused popup carries no actions from an earlier
        /// caller.
        /// </summary>
        public void ClearAction()
        {
            this.OnCancelAction = null;
            this.OnConfirmAction = null;
        }
    }
}
