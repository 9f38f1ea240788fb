/*
 * Shows a row of timed icons for skills and power-ups. Each IconDurationShow slot has an icon, a
 * cover image that a DOTween fill tween takes from 0 to 1 over the duration, and the tween itself,
 * whose completion runs the caller's action and hides the icon. Slots 0 to 3 are fixed to
 * CHARACTERSKILL, MAGNET, DUALSCORE and DUALGOLD. Other items find their slot by eGameplayItem,
 * and the overload without an item takes the first hidden slot. COMEINPORTAL ends the
 * CHARACTERSKILL slot and REBORN ends them all.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

namespace Gameplay
{
    public class DurationSkillManager : MonoBehaviour
    {
        public List<IconDurationShow> listIconDuration;

        void Awake()
        {
            GameStateManager.gameStateChanged += GameStateCallback;
        }

        void OnDestroy()
        {
            GameStateManager.gameStateChanged -= GameStateCallback;
        }

        void GameStateCallback(GameState state)
        {
            switch(state)
            {
                case GameState.COMEINPORTAL:
                    {
                        KillCharacterDurationSkill();
                        break;
                    }
                case GameState.REBORN:
                    {
                        KillAllTweener();
                        break;
                    }
            }
        }

        /// <summary>
        /// Kill(false) stops each tween without completing it, so no OnComplete action runs; the
        /// icons are then hidden by hand.
        /// </summary>
        void KillAllTweener()
        {
            for(int i = 0; i < listIconDuration.Count; i++)
            {
                listIconDuration[i].durationTweener.Kill(false);
                listIconDuration[i].skillIcon.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Uses the first slot whose icon is inactive: with slots 0 and 1 showing, slot 2 is taken.
        /// If every icon is showing, nothing starts and action never runs.
        /// </summary>
        public void MakeDurationEffect(Sprite skillIcon, float duration,UnityAction action)
        {
            for(int i = 0; i < listIconDuration.Count; i++)
            {
                if(!listIconDuration[i].skillIcon.gameObject.activeSelf)
                {
                    listIconDuration[i].skillIcon.sprite = skillIcon;
                    listIconDuration[i].durationCover.fillAmount = 0;
                    listIconDuration[i].skillIcon.gameObject.SetActive(true);
                    // DOFillAmount runs on scaled time by default, so the pause menu's time scale
                    // of zero halts the countdown.
                    listIconDuration[i].durationTweener = listIconDuration[i].durationCover.DOFillAmount(1.0f, duration).OnComplete(() =>
                    {
                        action();
                        listIconDuration[i].skillIcon.gameObject.SetActive(false);
                    });
                    break;
                }
            }
        }

        public void MakeDurationEffect(EGameplayItem eItem, Sprite skillIcon, float duration, UnityAction action)
        {
            switch (eItem)
            {
                case EGameplayItem.CHARACTERSKILL:
                    {
                        // These fixed indices need listIconDuration to hold at least four slots.
                        listIconDuration[0].skillIcon.sprite = skillIcon;
                        listIconDuration[0].durationCover.fillAmount = 0;
                        listIconDuration[0].skillIcon.gameObject.SetActive(true);
                        listIconDuration[0].durationTweener = listIconDuration[0].durationCover.DOFillAmount(1.0f, duration).OnComplete(() =>
                        {
                            action();
                            listIconDuration[0].skillIcon.gameObject.SetActive(false);
                        });
                        break;
                    }
                case EGameplayItem.MAGNET:
                    {
                        // Killing the old tween first makes a repeat pickup restart the timer
                        // without running the old action: a 10 s MAGNET picked again at 6 s
                        // refills from 0 and ends 10 s later, running action once.
                        listIconDuration[1].durationTweener.Kill(false);
                        listIconDuration[1].skillIcon.sprite = skillIcon;
                        listIconDuration[1].durationCover.fillAmount = 0;
                        listIconDuration[1].skillIcon.gameObject.SetActive(true);
                        listIconDuration[1].durationTweener = listIconDuration[1].durationCover.DOFillAmount(1.0f, duration).OnComplete(() =>
                        {
                            action();
                            listIconDuration[1].skillIcon.gameObject.SetActive(false);
                        });
                        break;
                    }
                case EGameplayItem.DUALSCORE:
                    {
                        listIconDuration[2].durationTweener.Kill(false);
                        listIconDuration[2].skillIcon.sprite = skillIcon;
                        listIconDuration[2].durationCover.fillAmount = 0;
                        listIconDuration[2].skillIcon.gameObject.SetActive(true);
                        listIconDuration[2].durationTweener = listIconDuration[2].durationCover.DOFillAmount(1.0f, duration).OnComplete(() =>
                        {
                            action();
                            listIconDuration[2].skillIcon.gameObject.SetActive(false);
                        });
                        break;
                    }
                case EGameplayItem.DUALGOLD:
                    {
                        listIconDuration[3].durationTweener.Kill(false);
                        listIconDuration[3].skillIcon.sprite = skillIcon;
                        listIconDuration[3].durationCover.fillAmount = 0;
                        listIconDuration[3].skillIcon.gameObject.SetActive(true);
                        listIconDuration[3].durationTweener = listIconDuration[3].durationCover.DOFillAmount(1.0f, duration).OnComplete(() =>
                        {
                            action();
                            listIconDuration[3].skillIcon.gameObject.SetActive(false);
                        });
                        break;
                    }
                default:
                    {
                        // Only the first slot tagged with eItem is used; with no such slot nothing
                        // starts and action never runs.
                        for(int i = 0; i < listIconDuration.Count; i++)
                        {
                            if(listIconDuration[i].eGameplayItem == eItem)
                            {
                                listIconDuration[i].durationTweener.Kill(false);
                                listIconDuration[i].skillIcon.sprite = skillIcon;
                                listIconDuration[i].durationCover.fillAmount = 0;
                                listIconDuration[i].skillIcon.gameObject.SetActive(true);
                                listIconDuration[i].durationTweener = listIconDuration[i].durationCover.DOFillAmount(1.0f, duration).OnComplete(() =>
                                {
                                    action.Invoke();
                                    listIconDuration[i].skillIcon.gameObject.SetActive(false);
                                });

                                break;
                            }
                        }
                        break;
                    }
            }
        }

        public void KillCharacterDurationSkill()
        {
            // Kill(false) ends the tween without completing it, so the CHARACTERSKILL action does
            // not run here.
            listIconDuration[0].skillIcon.gameObject.SetActive(false);
            listIconDuration[0].durationTweener.Kill(false);
        }

        public void KillPowerUpDurationSKill(EGameplayItem eItem)
        {
            switch(eItem)
            {
                case EGameplayItem.MAGNET:
                    {
                        // Complete jumps the fill to 1 and fires OnComplete at once, so the MAGNET
                        // action runs and its icon hides; every other item is ignored.
                        listIconDuration[1].durationTweener.Complete();
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Serializable so the slots can be filled in the Inspector; durationTweener is assigned at
    /// runtime by MakeDurationEffect.
    /// </summary>
    [System.Serializable]
    public class IconDurationShow {
        public Image skillIcon;
        public Image durationCover;
        public Tweener durationTweener;
        public EGameplayItem eGameplayItem;
    }
}
