/*
 * Shows and drives a boss's health bar. It places a UI bar over the boss every frame, sets
 * starting health from a per-stage table when enabled, and applies damage with hit effects. When
 * the boss is finished it plays flash and explosion effects. The hiding CurrentHealth property
 * sends every write made through this type into the bar's text and fill. CacheComponent must run
 * before Update or GenerateExplosionEffect, because bossTrans is only set there.
 */
using System.Collections.Generic;
using DG.Tweening;
using Gameplay.Character;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
    public class BossHealth : Stat
    {
        protected BossController bossController;
        private Transform bossTrans;

        public Transform healBarTrans;
        public Image valueBar;
        public Text valueText;
        public Image flashScreen;

        public List<GameObject> listBlood;
        public float offsetYPosition;

        /// <summary>
        /// Starting health per stage, indexed by stage number minus one. Stage 1 reads entry 0, so
        /// the list needs at least as many entries as the highest stage.
        /// </summary>
        [SerializeField] private List<int> maxHealthStage = new List<int>(10);

        #region Awake,Update

        private void Update()
        {
            // Scales the boss's local position by 90 to place the bar. A boss at (2, 1) with
            // offsetYPosition 0.5 puts the bar at (180, 135).
            healBarTrans.localPosition = new Vector3(bossTrans.localPosition.x * 90.0f,
                (bossTrans.localPosition.y + offsetYPosition) * 90.0f,
                0);
        }

        #endregion

        public override void OnAwakeComponent()
        {
            bossController = GetComponent<BossController>();
        }

        public void CacheComponent()
        {
            bossTrans = GetComponent<Transform>();
        }

        public override void OnEnableComponent()
        {
            base.OnEnableComponent();
            SetHealthOnAppear();
        }

        #region Others


        private void MakeBloodOnHitEffect()
        {
            SoundManager.Vibrate();
            // Turns on the first inactive blood object. If all are already active, no extra blood
            // is shown for this hit.
            for (var i = 0; i < listBlood.Count; i++)
            {
                if (listBlood[i].activeSelf == false)
                {
                    listBlood[i].SetActive(true);
                    return;
                }
            }
        }

        public override void OnGameStateChanged(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.REBORN:
                    // Goes through base.CurrentHealth, so this step changes health without running
                    // the bar-updating setter below.
                    ++base.CurrentHealth;
                    break;
                default:
                    break;
            }
        }

        public void SetHealthOnAppear()
        {
            {
                originHealth = maxHealthStage[ComponentCacher.Instance.StageManager.CurrentStageData-1];
                // Assigning through the hiding property sets health and also refreshes the bar
                // text and fill.
                CurrentHealth = originHealth;
            }
            
        }
        
        

        public void SetBeginHealthBarValue(int beginValue)
        {
            {
                // Changes only the denominator the bar shows. Current health and visuals stay as
                // they are until the next CurrentHealth write.
                originHealth = beginValue;
            }
        }

        #endregion

        #region OVERRIDES

        /// <summary>
        /// Hides Stat.CurrentHealth with new, so only writes made through a BossHealth-typed
        /// reference update the bar. Writes through a Stat reference skip it.
        /// </summary>
        public new int CurrentHealth
        {
            get { return base.CurrentHealth; }
            set
            {
                base.CurrentHealth = value;
                SetVisualCurrentHealth(value);
            }
        }

        private void SetVisualCurrentHealth(int value)
        {
            valueText.text = value + "/" + originHealth;
            // The float cast keeps the ratio fractional: 30 of 120 gives 0.25.
            valueBar.fillAmount = value / (float) originHealth;
        }

        public override void GetDamaged(int damage)
        {
            MakeBloodOnHitEffect();
            onGetDamaged.Invoke();
            // Hit effects and onGetDamaged fire on every call, but damage only applies while
            // health is above zero. Health can drop below zero: 3 minus 5 leaves -2.
            // onRunOutOfHealth then fires once, because later hits fail this check.
            if (base.CurrentHealth > 0)
            {
                CurrentHealth -= damage;
                SoundManager.Instance.MakeSFXEnemySound(1);
                if (base.CurrentHealth <= 0)
                {
                    onRunOutOfHealth.Invoke();
                    healBarTrans.gameObject.SetActive(false);
                }
            }
        }

        #endregion

        public void HideTheHealthBar()
        {
            healBarTrans.gameObject.SetActive(false);
        }

        public void GenerateExplosionEffect()
        {
            MakeFlashScreenEffect(0.5f);
            ComponentCacher.Instance.StuffGenerater.DoBossExploseEffect(bossTrans.position);
            // The clear effect plays only when the stage's boss count has reached zero.
            if (ComponentCacher.Instance.StageManager.numberOfBoss == 0)
            {
                ComponentCacher.Instance.StuffGenerater.DoBossClearEffect(bossTrans.position);
            }
            SoundManager.Vibrate();
        }

        public void MakeFlashScreenEffect(float duration)
        {
            flashScreen.enabled = true;
            // Sets the overlay to full alpha with a zero-length fade. It then fades out over
            // duration after a 0.15 s delay and is disabled when done.
            flashScreen.DOFade(1f, 0);
            flashScreen.DOFade(0f, duration).SetDelay(0.15f).OnComplete(() => { flashScreen.enabled = false; });
        }

        public void SetActiveHealthBar()
        {
            healBarTrans.gameObject.SetActive(true);
        }
    }
}
