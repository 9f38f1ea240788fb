/*
 * First-jump state, entered after a ground jump. It switches to falling as soon as vertical
 * velocity turns negative, allows one air jump into the second-jump state, and passes skill,
 * attack and end-drag input to the controller.
 */
using UnityEngine;

namespace Gameplay
{
    public class StickmanJump1State : IStickmanState
    {
        StickmanController character;
        PlayerMovement playerMovement;
        Animator playerAnim;
        public StickmanJump1State(StickmanController characterController)
        {
            character = characterController;
            playerMovement = character.playerMovement;
            playerAnim = character.anim;
        }
        public void Update()
        {

            // Falling is chosen as soon as the hero starts to descend, so the fall state is the
            // one that detects the landing.
            if (playerMovement.VerticleVelocity() < 0)
            {
                ToFallState();
            }
            else if (playerMovement.isGrounded && playerMovement.VerticleVelocity() < 0)
            {
                ToRunState();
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

        public void ToJump2State()
        {
            playerAnim.SetTrigger(HashAnim.jump2HashAnim);
            character.CurrentState = character.jump2State;
            SoundManager.Instance.MakeSFXPlayerSound((int)ESound.JUMP_DOUBLE);
        }

        /// <summary>
        /// No flag is checked here. The press always leads to the second-jump state, which ignores
        /// further jump presses, so only one air jump can happen.
        /// </summary>
        public void PointerDownJump()
        {
            playerMovement.AddForceOnAirJump();
            character.jumped2 = true;
            ToJump2State();
        }

        public void PointerDownSkill(int skill)
        {
            character.UseSkill(skill);
        }

        public void PointerDownAttack()
        {
            // Resetting the pending fall trigger stops the animator from taking the fall
            // transition after the jump attack has started.
            playerAnim.ResetTrigger(HashAnim.fallHashAnim);
            character.ToJumpAttackState();
        }

        public void PointerEndDrag()
        {
            character.MakeFlash();
        }

        public void FinishAttackAnimation()
        {
            
        }
    }
}
