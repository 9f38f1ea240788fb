/*
 * Falling state. It returns to running on a landing with zero or downward vertical velocity, and
 * it still accepts skill, air-jump and attack input. The controller's jumped1 and jumped2 flags
 * are shared with the other states and decide whether the single air jump is still available.
 */
using UnityEngine;

namespace Gameplay
{
    public class StickmanFallState : IStickmanState
    {
        StickmanController character;
        PlayerMovement playerMovement;
        Animator playerAnim;
        public StickmanFallState(StickmanController characterController)
        {
            character = characterController;
            playerMovement = character.playerMovement;
            playerAnim = character.anim;
        }
        public void Update()
        {
            // Because the velocity must be <= 0, a hero who touches the ground while still moving
            // upward stays in this state until the velocity drops.
            if (playerMovement.isGrounded && playerMovement.VerticleVelocity() <= 0)
            {
                ToRunState();
            }
        }
        public void PointerDownSkill(int skill)
        {
            character.UseSkill(skill);
        }

        public void ToRunState()
        {
            playerAnim.SetTrigger(HashAnim.runHashAnim);
            character.CurrentState = character.runState;

            character.jumped1 = false;
            character.jumped2 = false;

        }

        public void PointerDownJump()
        {
            // Only jumped2 is checked. A fall that starts from running sets jumped1 and clears
            // jumped2, so one air jump remains.
            if (!character.jumped2)
            {
                playerMovement.AddForceOnAirJump();
                ToJump2State();
            }
        }

        public void ToJump2State()
        {
            character.jumped1 = true;
            character.jumped2 = true;


            playerAnim.SetTrigger(HashAnim.jump2HashAnim);

            character.CurrentState = character.jump2State;

            SoundManager.Instance.MakeSFXPlayerSound((int)ESound.JUMP_DOUBLE);
        }

        public void PointerDownAttack()
        {
            playerAnim.ResetTrigger(HashAnim.fallHashAnim);
            character.ToJumpAttackState();
        }

        public void PointerEndDrag()
        {
            
        }

        public void FinishAttackAnimation()
        {
            
        }
    }
}
