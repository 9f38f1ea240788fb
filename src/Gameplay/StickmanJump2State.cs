/*
 * Second-jump state, entered after the air jump. Further jump presses do nothing. A descent in the
 * air hands over to the fall state, and touching the ground while descending returns to running
 * and clears both jump flags; skill and attack input still go to the controller.
 */
using UnityEngine;

namespace Gameplay
{
    public class StickmanJump2State : IStickmanState
    {
        StickmanController character;
        PlayerMovement playerMovement;
        Animator playerAnim;
        public StickmanJump2State(StickmanController characterController)
        {
            character = characterController;
            playerMovement = character.playerMovement;
            playerAnim = character.anim;
        }
        public void Update()
        {
            // When grounded with upward or zero velocity, neither branch fires, and the state
            // waits for the next frame.
            if (playerMovement.isGrounded == true)
            {
                if (playerMovement.VerticleVelocity() < 0)
                {
                    ToRunState();
                }
            }
            else if (playerMovement.VerticleVelocity() < 0)
            {
                ToFallState();
            }
        }

        public void ToRunState()
        {
            playerAnim.SetTrigger(HashAnim.runHashAnim);
            character.CurrentState = character.runState;

            character.jumped1 = false;
            character.jumped2 = false;
        }

        public void ToFallState()
        {
            playerAnim.SetTrigger(HashAnim.fallHashAnim);
            character.CurrentState = character.fallState;
        }

        public void PointerDownJump()
        {
  
        }

        public void PointerDownSkill(int skill)
        {
            character.UseSkill(skill);
        }

        public void PointerDownAttack()
        {
            // As in the other airborne states, the fall trigger is reset before the jump attack so
            // that a pending fall transition cannot override it.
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
