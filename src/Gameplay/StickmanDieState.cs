/*
 * State the stickman enters on death. It ignores all input and waits for the character to touch
 * the ground, then stops movement and opens the save-me canvas.
 */
using UnityEngine;

namespace Gameplay
{
    public class StickmanDieState : IStickmanState
    {
        StickmanController character;
        public StickmanDieState(StickmanController stickmanController)
        {
            character = stickmanController;
        }
        public void Update()
        {
            // This is checked every frame, so the death sequence finishes only after the body has
            // landed; a hero who dies in the air keeps falling first.
            if (character.playerMovement.isGrounded)
            {
                HitGroundOnDie();
            }
        }
        public void OnTriggerEnter2D(Collider2D col)
        {

        }
        public void PointerDownAttack()
        {
            
        }

        public void PointerDownJump()
        {
           
        }

        public void PointerDownSkill(int skill)
        {
            
        }

        public void PointerEndDrag()
        {
            
        }

        private void HitGroundOnDie()
        {
            character.playerMovement.enabled = false;
            // Clearing isGrounded stops the next Update from calling HitGroundOnDie again and
            // opening the canvas a second time.
            character.playerMovement.isGrounded = false;
            character.canvasController.InvokeSpecifyCanvas(EGameplayCanvas.SAVEME);
        }
        public void ToRunState()
        {
            
        }

        public void FinishAttackAnimation()
        {
            
        }
    }
}
