/*
 * Makes the player jump automatically on reaching this entrance, and fades a full-screen cover
 * around stage changes. On COMEINPORTAL the cover fades to opaque over 0.15 s. On SWITCHSTAGE the
 * cover is set opaque, the background switch is requested, and the cover fades out once the
 * background manager reports its resources loaded. Update disables the component after its single
 * jump.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
    public class Entrance : MonoBehaviour
    {
        public float distanceToJump;
        public Image screenCover;
        private StickmanController stickmanController;
        private Transform playerTrans;
        private Transform trans;

        private void Awake()
        {
            stickmanController = ComponentCacher.Instance.StickmanController;
            playerTrans = ComponentCacher.PlayerTrans;
            trans = transform;
            GameStateManager.gameStateChanged += GameStateManager_gameStateChanged;
        }

        private void OnDestroy()
        {
            GameStateManager.gameStateChanged -= GameStateManager_gameStateChanged;
        }

        void GameStateManager_gameStateChanged (GameState gameState)
        {
            switch (gameState)
            {
                case GameState.COMEINPORTAL:
                    if(screenCover != null)
                    {
                        screenCover.color = new Color(1,1,1,0);
                        // The parent must be active for the cover to show, and both fade-out paths
                        // hide that parent again when they finish.
                        screenCover.rectTransform.parent.gameObject.SetActive(true);
                        screenCover.DOFade(1, 0.15f);
                    }
                    break;
                case GameState.SWITCHSTAGE:
                    if (screenCover != null)
                    {
                        screenCover.color = new Color(1, 1, 1, 1);
                        StartCoroutine(DoFadeOutWhenFinishLoadResource());
                    }
                    break;
                default:
                    break;
            }
        }

        private void Update()
        {
            // Example: entrance at x=20 with distanceToJump=5 triggers the jump once the player's
            // x passes 15; disabling the component stops any repeat.
            if (playerTrans.position.x > trans.position.x - distanceToJump)
            {
                stickmanController.PointerDownJump();
                enabled = false;
            }
        }

        /// <summary>
        /// Fades the cover in over 0.1 s and switches the background when it is opaque. It then
        /// waits for loading plus 0.5 s, fades out over 0.5 s and hides the parent.
        /// </summary>
        IEnumerator DoFadeInOnComeIntoPortal()
        {
            screenCover.DOFade(0, 0);
            screenCover.rectTransform.parent.gameObject.SetActive(true);
            GameInit.Instance.BackgroundManager.isDoneLoadResource = false;

            screenCover.DOFade(1, 0.1f).OnComplete(() =>
                {
                    GameInit.Instance.BackgroundManager.SwitchBackgroundOnStageChange();
                });
            yield return new WaitUntil(() => GameInit.Instance.BackgroundManager.isDoneLoadResource);
            yield return new WaitForSeconds(0.5f);
            screenCover.DOFade(0, 0.5f).OnComplete(() =>
            {
                screenCover.rectTransform.parent.gameObject.SetActive(false);
            });
        }

        IEnumerator DoFadeOutWhenFinishLoadResource()
        {
            // The flag is cleared before the switch request so the wait below cannot pass on a
            // value left over from an earlier load.
            GameInit.Instance.BackgroundManager.isDoneLoadResource = false;
            GameInit.Instance.BackgroundManager.SwitchBackgroundOnStageChange();
            yield return new WaitUntil(() => GameInit.Instance.BackgroundManager.isDoneLoadResource);
            // One extra frame passes after loading finishes before the 1 s fade-out begins.
            yield return null;
            screenCover.DOFade(0, 1f).OnComplete(() =>
            {
                screenCover.rectTransform.parent.gameObject.SetActive(false);
            });
        }
    }
}
