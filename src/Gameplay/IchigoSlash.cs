/*
 * A player skill that hides the character, shows a slash object centered on the main camera,
 * suspends gravity and vertical motion and makes the player unhittable while it runs.
 * FinishCastingSkill and the interrupting game states undo each of these changes. Both paths must
 * stay in step when OnTriggerSkill gains a change. The state handler is subscribed in Awake and
 * removed in OnDestroy.
 */
using UnityEngine;

namespace Gameplay
{
    public class IchigoSlash : CharacterSkill
    {
        [SerializeField] private GameObject slasher;
        [SerializeField] private MeshRenderer characterRenderer;

        protected override void Awake()
        {
            base.Awake();
            // Parenting to the main camera keeps the slash fixed to the view.
            slasher.transform.SetParent(Camera.main.transform);
            // Zeroes x and y to center it on the camera while keeping the slash's own z depth.
            slasher.transform.localPosition = new Vector3(0, 0, slasher.transform.localPosition.z);
            GameStateManager.gameStateChanged += GameStateManagerOnGameStateChanged;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GameStateManager.gameStateChanged -= GameStateManagerOnGameStateChanged;
        }

        /// <summary>
        /// Interrupting states undo what the cast changed; CanBeHit is restored when the slash is
        /// being cast.
        /// </summary>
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
                    // CanBeHit is restored only when the input reports this skill number in use;
                    // otherwise it is left unchanged.
                    if (playerInput.IsUsingSpecificSkill(skillNumber))
                        playerComponents.PlayerHealth.CanBeHit = true;
                    slasher.SetActive(false);
                    playerInput.IsSkillInUse(false, skillNumber);
                    characterRenderer.enabled = true;
                    playerComponents.PlayerMovement.SetNormalGravityMultiplier(1f);
                    break;
                default:
                    // Unlisted GameState values throw, so new states need a case here.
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
                slasher.SetActive(true);
                // Invulnerability lasts until FinishCastingSkill or an interrupting state sets
                // CanBeHit back to true.
                playerComponents.PlayerHealth.CanBeHit = false;
                // The hidden renderer is shown again by FinishCastingSkill and by the interrupting
                // states.
                characterRenderer.enabled = false;
                // A gravity multiplier of 0 plus zeroed vertical velocity holds the player at its
                // height during the slash.
                playerComponents.PlayerMovement.SetNormalGravityMultiplier(0f);
                playerComponents.PlayerMovement.Velocity =
                    new Vector2(playerComponents.PlayerMovement.Velocity.x, 0);
                PlayMainSound();
            }
        }

        public override void FinishCastingSkill()
        {
            base.FinishCastingSkill();
            slasher.SetActive(false);
            playerInput.IsSkillInUse(false, skillNumber);
            // Ends the invulnerability that OnTriggerSkill started.
            playerComponents.PlayerHealth.CanBeHit = true;
            playerComponents.PlayerMovement.SetNormalGravityMultiplier(1f);
            characterRenderer.enabled = true;
        }
    }
}
