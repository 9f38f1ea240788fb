/*
 * Runs the pause menu. It subscribes to the controller's canvas broadcast in CacheComponent. On
 * PAUSE it saves and zeroes the time scale, activates itself with the current distance, and after
 * delayShow real seconds plays its show animation and takes over the back button. Any other
 * broadcast, or back, hides it and returns the back button to the controller's Pause. Resume
 * restores the saved time scale.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Gameplay
{
    public class CanvasPause : GameplayCanvas
    {
        public Text textCurrentDistance;

        /// <summary>
        /// Time scale saved by Pause and restored by Resume, so a run at 1.5 resumes at 1.5, not 1.
        /// </summary>
        float currentTimeScale;

        public override void CacheComponent(CanvasController cc)
        {
            base.CacheComponent(cc);
            textCurrentDistance = transform.Find("Panel/Current Distance").GetComponent<Text>();
            CanvasController.invokeGameplayCanvasEvent += InvokeCanvasCallback;
        }

        private void OnEnable()
        {
            isShowing = true;
        }

        private void OnDisable()
        {
            isShowing = false;
        }

        public void Home()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
            // Time.timeScale is global and survives a scene load, so it must be reset here from
            // zero.
            Time.timeScale = 1;
        }

        public void Pause()
        {
            currentTimeScale = Time.timeScale;
            Time.timeScale = 0;
            gameObject.SetActive( true );
            // A distance of 120 shows as "120 m".
            textCurrentDistance.text = ComponentCacher.Instance.PlayerScoreManager.DistanceRun + " m";
        }

        public override void ShowCanvas()
        {
            base.ShowCanvas();
            ApplicationHandler.AddBackPressListenner(HideCanvas, this.gameObject);
        }

        public override void HideCanvas()
        {
            if (isShowing)
            {
                anim.Play(HashAnim.hashHideCanvas);
                isShowing = false;
                ComponentCacher.Instance.CanvasController.ContinueGame();               
            }
        }

        public void Resume()
        {
            Time.timeScale = currentTimeScale;
            gameObject.SetActive( false );
        }

        protected override void InvokeCanvasCallback(EGameplayCanvas canvas)
        {
            switch (canvas)
            {
                case EGameplayCanvas.PAUSE:
                    {
                        // isShowing is set before Pause, so a second PAUSE while open neither
                        // overwrites the saved time scale with zero nor restarts the delay.
                        if (!isShowing)
                        {
                            isShowing = true;
                            Pause();
                            // Opens after delayShow seconds of real time, since Pause has just set
                            // the time scale to zero.
                            StartCoroutine(ShowCanvasAfterDelay());
                        }
                        break;
                    }
                default:
                    {
                        if(isShowing)
                        {
                            HideCanvas();
                        }
                        break;
                    }
            }
        }

        private IEnumerator ShowCanvasAfterDelay()
        {
            yield return new WaitForSecondsRealtime(delayShow);
            ShowCanvas();
        }
    }

    
}
