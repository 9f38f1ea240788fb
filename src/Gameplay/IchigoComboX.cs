/*
 * A player skill that suspends gravity and vertical motion while its animation plays. MakeDamage
 * enables a damage area, and LaunchProjectTileX fires one reused projectile straight right.
 * FinishCastingSkill or any interrupting game state restores normal gravity and clears the
 * skill-in-use flag; the interrupting states also stop the main sound. The handler is subscribed
 * in Awake and removed in OnDestroy, so the static event stops calling a destroyed skill.
 */
using DG.Tweening;
using Gameplay.Combat;
using Gameplay.Projectile;
using UnityEngine;

namespace Gameplay
{
    public class IchigoComboX : CharacterSkill
    {
        [SerializeField] private SkillImpacter impacter;
        [SerializeField] private Projectile.Projectile projectileX;
        [SerializeField] private Transform launchPos;
        [SerializeField] private float speed;
        [SerializeField] private float timeLife;

        protected override void Awake()
        {
            base.Awake();
            // Replaces the serialized prefab reference with a scene copy, so every launch reuses
            // this one instance.
            projectileX = Instantiate(projectileX);
            GameStateManager.gameStateChanged += GameStateManagerOnGameStateChanged;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GameStateManager.gameStateChanged -= GameStateManagerOnGameStateChanged;
        }

        private void GameStateManagerOnGameStateChanged(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.START:
                    break;
                case GameState.PAUSE:
                    break;
                case GameState.RESTART:
                    break;
                case GameState.RESUME:
                    break;
                case GameState.INVOKEBOSS:
                    break;
                case GameState.REBORN:
                    break;
                case GameState.LOSE:
                case GameState.KILLEDBOSS:
                case GameState.COMEINPORTAL:
                case GameState.COMEOUTPORTAL:
                case GameState.SWITCHSTAGE:
                case GameState.BOSSEXPLOSE:
                case GameState.FINISHBOSS:
                case GameState.CLEARSTAGE:
                    // Undoes the cast's gravity and in-use changes if the skill is cut off by one
                    // of these states.
                    playerInput.IsSkillInUse(false, skillNumber);
                    playerComponents.PlayerMovement.SetNormalGravityMultiplier(1f);
                    SoundManager.StopSound(mainSound);
                    break;
                default:
                    // Any GameState value not listed throws, so a new state needs a case here.
                    throw new System.ArgumentOutOfRangeException(nameof(gameState), gameState, null);
            }
        }

        protected override void OnTriggerSkill()
        {
            if (IsAvailable())
            {
                isReady = false;
                ShowCooldownUI();
                playerInput.IsSkillInUse(true, skillNumber);
                playerComponents.PlayerController.CurrentState = playerComponents.PlayerController.noneState;
                bcb.SetTrigger(HashAnim.skill1HashAnim);
                // A gravity multiplier of 0 plus zeroed vertical velocity holds the player at its
                // height while horizontal speed is kept.
                playerComponents.PlayerMovement.SetNormalGravityMultiplier(0f);
                playerComponents.PlayerMovement.Velocity =
                    new Vector2(playerComponents.PlayerMovement.Velocity.x, 0);

                PlayMainSound();
            }
        }
        
        public override void MakeDamage()
        {
            impacter.SetActive(true);
        }

        public void LaunchProjectTileX()
        {
            projectileX.Launch(launchPos.position, Vector2.right, speed, timeLife);
        }

        public override void FinishCastingSkill()
        {
            base.FinishCastingSkill();
            // Mirrors the interrupt path, except the main sound is left playing.
            playerComponents.PlayerMovement.SetNormalGravityMultiplier(1f);
            playerInput.IsSkillInUse(false, skillNumber);
        }
    }
}
