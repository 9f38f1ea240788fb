using System.Collections;
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// A boss living as a child of the camera (local z 10). It comes in to its idle area, runs
    /// one of its BossAttack components at a time, and on death raises KILLEDBOSS and FINISHBOSS,
    /// then BOSSEXPLOSE after delayToExplose (and CLEARSTAGE when it was the stage's last boss).
    /// </summary>
    public class BossController : Gameplay.Character.Character
    {
        public bool isAttacking;
        public Animator anim;
        [HideInInspector] public Transform playerTrans;
        [HideInInspector] public Transform transCam;

        public IBossState currentState;
        public IBossState noneState;
        public IBossState idleState;
        public IBossState accostState;
        public IBossState backwardState;

        public BossMoveSpeed moveSpeed = new BossMoveSpeed();
        public Vector2 idleXArea = new Vector2(2f, 6f);
        public Vector2 idleYArea = new Vector2(-1.5f, 1.5f);
        [SerializeField] private float backwardDistance = 1f;
        [SerializeField] private float delayToFirstAttack = 1f;
        [SerializeField] private float delayToExplose = 2f;

        private Transform trans;
        private BossHealth bossHealth;
        private BossAttack[] attacks;
        private MagicShield magicShield;
        private Vector3 appearPosition;
        private Vector3 idlePosition;
        private Vector3 backwardPosition;
        private bool canAttack;
        private bool isDead;
        private GameStateManager gameStateManager;
        int hitClip = Animator.StringToHash("Hit");
        int dieClip = Animator.StringToHash("Die");

        protected override void Awake()
        {
            trans = transform;
            appearPosition = trans.localPosition;
            base.Awake();
            bossHealth = GetComponent<BossHealth>();
            bossHealth.CacheComponent();
            attacks = GetComponents<BossAttack>();
            magicShield = GetComponentInChildren<MagicShield>();
            noneState = new BossNoneState();
            idleState = new BossIdleState(this);
            accostState = new BossAccostState(this);
            backwardState = new BossBackwardState(this);
            currentState = noneState;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            gameStateManager = ComponentCacher.Instance.GameStateManager;
            playerTrans = ComponentCacher.PlayerTrans;
            transCam = ComponentCacher.CameraTrans;
            isDead = false;
            isAttacking = false;
            canAttack = false;
            trans.localPosition = appearPosition;
            bossHealth.SetActiveHealthBar();
            StartCoroutine(Appear());
        }

        private void Update()
        {
            if (isDead)
            {
                return;
            }
            currentState.Update();
            if (canAttack && !isAttacking && attacks.Length > 0)
            {
                // Each attack sets isAttacking before its first wait and clears it when the boss
                // may attack again.
                StartCoroutine(attacks[Random.Range(0, attacks.Length)].MakeAttack());
            }
        }

        /// <summary>
        /// While the shield is up the hitbox stays off, whatever the attacks (FlashAttack,
        /// FlashIdle) switched this frame.
        /// </summary>
        private void LateUpdate()
        {
            if (!stat.CanBeHit)
            {
                body.EnableSoftBody(false);
            }
        }

        /// <summary>
        /// Comes in from where the scene placed it to its first idle spot, then starts attacking.
        /// </summary>
        IEnumerator Appear()
        {
            currentState = accostState;
            SetNewIdlePosition();
            while (!MoveTo(idlePosition, moveSpeed.accost))
            {
                yield return null;
            }
            currentState = idleState;
            yield return new WaitForSeconds(delayToFirstAttack);
            canAttack = true;
        }

        /// <summary>
        /// Moves toward target in camera-local space; true once it is reached.
        /// </summary>
        private bool MoveTo(Vector3 target, float speed)
        {
            trans.localPosition = Vector3.MoveTowards(trans.localPosition, target, speed * Time.deltaTime);
            return trans.localPosition == target;
        }

        public bool MoveToIdlePosition()
        {
            return MoveTo(idlePosition, moveSpeed.idle);
        }

        public bool MoveBackward()
        {
            return MoveTo(backwardPosition, moveSpeed.backward);
        }

        public void SetNewIdlePosition()
        {
            idlePosition = new Vector3(Random.Range(idleXArea.x, idleXArea.y), Random.Range(idleYArea.x, idleYArea.y), 10f);
        }

        /// <summary>
        /// The knock-back goes right, away from the player, no further than the idle area.
        /// </summary>
        public void SetBackwardPosition()
        {
            backwardPosition = new Vector3(Mathf.Min(trans.localPosition.x + backwardDistance, idleXArea.y), trans.localPosition.y, trans.localPosition.z);
        }

        public void MakeHitClip()
        {
            anim.SetTrigger(hitClip);
        }

        /// <summary>
        /// BossHealth takes every hit that reaches it, so the hitbox itself is switched.
        /// </summary>
        public void SetBossCanBeHit(bool canBeHit)
        {
            if (isDead)
            {
                return;
            }
            stat.CanBeHit = canBeHit;
            body.EnableSoftBody(canBeHit);
        }

        protected override void OnGetDamaged()
        {
            if (isDead)
            {
                return;
            }
            currentState.GotHit();
            // BossHealth raises this before it takes the health, so the hit counts toward the
            // shield only afterwards: the killing hit raises none.
            Invoke("CountHitTowardShield", 0);
        }

        private void CountHitTowardShield()
        {
            if (!isDead && magicShield != null)
            {
                magicShield.BeHit();
            }
        }

        protected override void OnRunOutOfHealth()
        {
            isDead = true;
            canAttack = false;
            StopAllCoroutines();
            // A silence still running would otherwise keep the player's skills locked once this
            // object is disabled.
            for (int i = 0; i < attacks.Length; i++)
            {
                SilentShout silentShout = attacks[i] as SilentShout;
                if (silentShout != null)
                {
                    silentShout.DoStopSilentCoroutine();
                }
            }
            isAttacking = false;
            currentState = noneState;
            anim.SetTrigger(dieClip);
            gameStateManager.InvokeGameStateEvent(GameState.KILLEDBOSS);
            gameStateManager.InvokeGameStateEvent(GameState.FINISHBOSS);
            StartCoroutine(Explose());
            CountBossKilled();
        }

        /// <summary>
        /// BOSSEXPLOSE lowers StageManager.numberOfBoss (StuffGenerator), which the explosion
        /// effect and the stage clear read.
        /// </summary>
        IEnumerator Explose()
        {
            yield return new WaitForSeconds(delayToExplose);
            gameStateManager.InvokeGameStateEvent(GameState.BOSSEXPLOSE);
            bossHealth.GenerateExplosionEffect();
            if (ComponentCacher.Instance.StageManager.numberOfBoss == 0)
            {
                gameStateManager.InvokeGameStateEvent(GameState.CLEARSTAGE);
            }
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Boss kills feed the KILLBOSS main and daily quests; try-character games count nothing.
        /// </summary>
        private void CountBossKilled()
        {
            if (ScriptableObjectData.GameplayConstructor.GameMode == GameMode.TRYCHARACTER)
            {
                return;
            }
            GameInit.Instance.GameDataManager.GameStatistics.BossKilled++;
            GameInit.Instance.DailyQuestManager.ReportData(EDailyQuest.KILLBOSS, 1);
        }
    }
}
