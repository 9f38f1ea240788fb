/*
 * Default grounded state. A jump press performs the ground jump into the first-jump state, an
 * attack press hands over to the run attack state, and the end of a drag triggers the controller's
 * flash. Moving off the ground while descending switches to falling.
 */
using UnityEngine;

namespace Gameplay
{
    public class StickmanRunState : IStickmanState
    {
        StickmanController character;
        PlayerMovement playerMovement;
        Animator playerAnim;

        public StickmanRunState(StickmanController characterController)
        {
            character = characterController;
            playerMovement = character.playerMovement;
            playerAnim = character.anim;
        }
        public void Update()
        {
            // Only a descent while off the ground counts, so grounded frames and upward movement
            // never start a fall.
            if (playerMovement.VerticleVelocity() < 0 && playerMovement.isGrounded == false)
            {
                ToFallState();
            }
        }

        public void PointerDownSkill(int skill)
        {
            character.UseSkill(skill);
        }

        public void PointerDownJump()
        {
            playerMovement.AddForceOnGroundJump();
            character.jumped1 = true;
            ToJump1State();
        }
        public void ToJump1State()
        {
            playerAnim.SetTrigger(HashAnim.jump1HashAnim);
            character.CurrentState = character.jump1State;
            SoundManager.Instance.MakeSFXPlayerSound((int)ESound.JUMP_DOUBLE);
        }

        public void ToFallState()
        {
            // Falling without having jumped still marks the first jump as used, which leaves
            // exactly one air jump in the fall state.
            character.jumped1 = true;
            character.jumped2 = false;
            playerAnim.SetTrigger(HashAnim.fallHashAnim);
            character.CurrentState = character.fallState;
        }

        public void PointerDownAttack()
        {
            character.ToRunAttackState();
        }

        public void PointerEndDrag()
        {
            character.MakeFlash();
        }
        public void ToRunState()
        {
            
        }

        public void FinishAttackAnimation()
        {
            
        }
    }
    
}
