/*
 * Air attack state. Attack presses chain further air attacks, skills can be used, and a jump press
 * leaves with whichever jump is still unused according to jumped1 and jumped2. When the attack
 * animation finishes, the state returns to running if the hero is grounded and not rising, and
 * goes to falling otherwise.
 */
using UnityEngine;

namespace Gameplay
{
    public class StickmanJumpAttackState : IStickmanState
    {
        StickmanController character;
        PlayerMovement playerMovement;
        Animator playerAnim;

        public StickmanJumpAttackState(StickmanController characterController)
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
            // The attack trigger is cleared first so that a queued attack cannot replace the jump
            // animation.
            character.ResetAtkTrigger();
            // After attacking out of the first jump, jumped1 is true and jumped2 is false, so the
            // air jump is taken. After attacking out of the second jump, both are true, neither
            // branch runs, and the press does nothing.
            if (!character.jumped1)
            {
                playerMovement.AddForceOnGroundJump();
                
                ToJump1State();
            }
            else if (!character.jumped2)
            {
                playerMovement.AddForceOnAirJump();
                ToJump2State();
            }
        }
        public void ToJump1State()
        {
            character.jumped1 = true;
            character.jumped2 = false;
            playerAnim.SetTrigger(HashAnim.jump1HashAnim);
            character.CurrentState = character.jump1State;
            SoundManager.Instance.MakeSFXPlayerSound((int)ESound.JUMP_DOUBLE);
        }

        public void ToJump2State()
        {
            character.jumped1 = true;
            character.jumped2 = true;
            playerAnim.SetTrigger(HashAnim.jump2HashAnim);
            character.CurrentState = character.jump2State;
            SoundManager.Instance.MakeSFXPlayerSound((int)ESound.JUMP_DOUBLE);
        }

        public void ToFallState()
        {
            playerAnim.SetTrigger(HashAnim.fallHashAnim);
            character.CurrentState = character.fallState;
        }

        public void PointerDownAttack()
        {
            // Landing during the attack switches to running first, but AirAttack is still called
            // afterwards in both cases.
            if (playerMovement.isGrounded == true)
            {
                character.ResetAtkTrigger();
                
                ToRunState();
            }
            character.AirAttack();
        }

        public void PointerEndDrag()
        {
            
        }

        public void ToRunState()
        {
            character.jumped1 = false;
            character.jumped2 = false;
            playerAnim.SetTrigger(HashAnim.runHashAnim);
            character.CurrentState = character.runState;
        }

        public void FinishAttackAnimation()
        {
            if (playerMovement.isGrounded == true)
            {
                // A hero who is grounded but still rising is sent to the fall state, which returns
                // to running once velocity drops to zero or below.
                if(playerMovement.VerticleVelocity() <= 0)
                {
                    ToRunState();
                }
                else
                {
                    ToFallState();
                }
            }
            else
            {
                ToFallState();
            }
        }
    }
}
