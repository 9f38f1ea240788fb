/*
 * Ground attack state. Each attack press calls the controller's Attack again, and a jump press
 * still performs the ground jump. When the attack animation ends, the state goes back to running
 * if grounded and to falling otherwise.
 */
using UnityEngine;

namespace Gameplay
{
    public class StickmanRunAttackState : IStickmanState
    {
        StickmanController character;
        PlayerMovement playerMovement;
        Animator playerAnim;
        public StickmanRunAttackState(StickmanController characterController)
        {
            character = characterController;
            playerMovement = character.playerMovement;
            playerAnim = character.anim;
        }
        public void Update()
        {

        }

        public void PointerDownSkill(int skill)
        {
            character.UseSkill(skill);
        }

        public void PointerDownJump()
        {
            // Jumping is allowed during the attack. jumped1 is set before the switch, so a later
            // jump attack offers only the air jump.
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
            character.jumped1 = true;
            character.jumped2 = false;
            playerAnim.SetTrigger(HashAnim.fallHashAnim);
            character.CurrentState = character.fallState;
        }

        public void PointerDownAttack()
        {
            character.Attack();
        }

        public void PointerEndDrag()
        {
            
        }

        public void ToRunState()
        {
            // On this path the jump flags are left as they are, which differs from the run
            // transitions in the airborne states.
            character.CurrentState = character.runState;
            playerAnim.SetTrigger(HashAnim.runHashAnim);
        }

        public void FinishAttackAnimation()
        {
            // Airborne, rising or not, the hero falls, with only the air jump left.
            if (playerMovement.isGrounded)
            {
                ToRunState();
            }
            else
            {
                ToFallState();
            }            
        }

    }
}
