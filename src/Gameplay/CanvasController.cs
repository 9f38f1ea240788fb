/*
 * Shows and hides the in-game canvas through its Animator in response to game states, and
 * broadcasts which gameplay canvas should be active through a static event that this controller
 * and canvases such as CanvasPause subscribe to. Start hands every listed canvas a reference to
 * this controller, and the back button opens the pause canvas via Pause. Each broadcast blocks the
 * back button for half a second. isShowing mirrors the last show or hide animation played, so each
 * animation plays only on a real transition.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Gameplay
{
    public class CanvasController : MonoBehaviour
    {
        public delegate void InvokeMenuCanvas(EGameplayCanvas canvas);
        /// <summary>
        /// Static, so any code can broadcast or subscribe without a reference; OnDestroy clears all
        /// of its subscribers at once.
        /// </summary>
        public static event InvokeMenuCanvas invokeGameplayCanvasEvent;

        /// <summary>
        /// Canvases handed this controller in Start through CacheComponent, which is where
        /// CanvasPause subscribes to the broadcast.
        /// </summary>
        public List<GameplayCanvas> listCanvas = new List<GameplayCanvas>();
        Animator anim;
        /// <summary>
        /// Starts false, so the first START state plays the show animation.
        /// </summary>
        bool isShowing;

        public UnityEvent onComeInPortal;
        public UnityEvent onComeOutPortal;

        void Awake()
        {
            // Both subscriptions are removed in OnDestroy.
            GameStateManager.gameStateChanged += GameStateCallback;
            invokeGameplayCanvasEvent += GameplayCanvasCallback;
            anim = GetComponent<Animator>();
        }

        void Start ()
        {
            for (int i = 0; i < listCanvas.Count; i++)
            {
                listCanvas[i].CacheComponent(this);
            }            
            // Pause runs when back is pressed; ContinueGame registers the same handler again after
            // the pause canvas closes.
            ApplicationHandler.AddBackPressListenner(() => 
            {
                Pause();
            }, this.gameObject);
        }

        private void OnDestroy()
        {
            // Assigning null drops every subscriber, including canvases that subscribed in
            // CacheComponent, not just this controller's own callback.
            invokeGameplayCanvasEvent = null;
            GameStateManager.gameStateChanged -= GameStateCallback;
            // A pending EnableApplicationBack dies with this object (or waits on a stopped timeScale).
            ApplicationHandler.IsAllowBack = true;
        }

        public void InvokeSpecifyCanvas(EGameplayCanvas canvas)
        {
            // With no subscribers nothing is shown and back stays enabled, but the LOSE analytics
            // below still run.
            if (invokeGameplayCanvasEvent != null)
            {
                invokeGameplayCanvasEvent(canvas);
                ApplicationHandler.IsAllowBack = false;
                // CancelInvoke drops a pending re-enable so the half second restarts from the
                // latest broadcast: broadcasts at 0 s and 0.3 s re-enable back at 0.8 s. Invoke
                // counts scaled time, so while the time scale is zero it keeps waiting.
                CancelInvoke();
                Invoke("EnableApplicationBack", 0.5f);
            }
            if (canvas == EGameplayCanvas.LOSE)
            {
                AnalyticsManager.LogTimeEndGame(GameStateManager.TimeElapse);
            }
        }

        void EnableApplicationBack()
        {
            ApplicationHandler.IsAllowBack = true;
        }

        /// <summary>
        /// Hides the in-game canvas when INGAME is broadcast; every other value is left to the
        /// canvases themselves.
        /// </summary>
        void GameplayCanvasCallback(EGameplayCanvas canvas)
        {
            switch (canvas)
            {
                case EGameplayCanvas.INGAME:
                    {
                        if (isShowing)
                        {
                            anim.Play(HashAnim.hashHideCanvas);
                            isShowing = false;
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// START, REBORN and COMEOUTPORTAL show the canvas; BOSSEXPLOSE, FINISHBOSS, CLEARSTAGE and
        /// COMEINPORTAL hide it; any other state is ignored.
        /// </summary>
        void GameStateCallback(GameState state)
        {
            switch (state)
            {
                case GameState.START :
                    {
                        if (!isShowing)
                        {
                            anim.Play(HashAnim.hashShowCanvas);
                            isShowing = true;
                        }
                        break;
                    }

                case GameState.REBORN:
                    {
                        if (!isShowing)
                        {
                            anim.Play(HashAnim.hashShowCanvas);
                            isShowing = true;
                        }
                        break;
                    }

                case GameState.BOSSEXPLOSE:
                    {
                        if (isShowing)
                        {
                            anim.Play(HashAnim.hashHideCanvas);
                            isShowing = false;
                        }
                        break;
                    }

                case GameState.FINISHBOSS:
                    {
                        if (isShowing)
                        {
                            anim.Play(HashAnim.hashHideCanvas);
                            isShowing = false;
                        }
                        break;
                    }

                case GameState.CLEARSTAGE:
                    {
                        if (isShowing)
                        {
                            anim.Play(HashAnim.hashHideCanvas);
                            isShowing = false;
                        }
                        break;
                    }

                case GameState.COMEINPORTAL:
                    {
                        // The portal events fire on every such state, even when the canvas is
                        // already hidden.
                        onComeInPortal.Invoke();
                        if (isShowing)
                        {
                            anim.Play(HashAnim.hashHideCanvas);
                            isShowing = false;
                        }
                        break;
                    }

                case GameState.COMEOUTPORTAL:
                    {
                        onComeOutPortal.Invoke();

                        if (!isShowing)
                        {
                            anim.Play(HashAnim.hashShowCanvas);
                            isShowing = true;
                        }
                        break;
                    }
            }
        }

        public void Pause()
        {
            // Broadcasts PAUSE, which CanvasPause turns into frozen time and the pause menu.
            InvokeSpecifyCanvas(EGameplayCanvas.PAUSE);         
        }

        /// <summary>
        /// Called by CanvasPause.HideCanvas, which had registered its own HideCanvas as the
        /// back-press handler; this registers Pause again.
        /// </summary>
        public void ContinueGame()
        {
            ApplicationHandler.AddBackPressListenner(()=>
            {
                Pause();
            },this.gameObject);
        }
    } 
}
