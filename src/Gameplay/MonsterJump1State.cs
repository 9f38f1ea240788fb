/*
 * First-jump state of monster form. The player rises after a ground jump and moves to the fall
 * state once vertical velocity turns negative. A jump press performs the second, air jump, an
 * attack press becomes an air attack, and the end of a drag triggers the flash. The rigidbody
 * argument is accepted but not stored.
 */
using UnityEngine;

namespace Gameplay
{
    public class MonsterJump1State : IMonsterState
    {

        private MonsterController monster;
        private PlayerMovement playerMovement;
        private Animator anim;
        private StickmanController stickmanController;


        public MonsterJump1State(MonsterController monsterController,PlayerMovement playerMovement, 
                Rigidbody2D playerRigid2D, Animator anim ,StickmanController stickmanController)
        {
            monster = monsterController;
            this.playerMovement = playerMovement;
            this.anim = anim;
            this.stickmanController = stickmanController;
        }

        public void Update()
        {
            // Switches to fall as soon as the rise ends; for example, a velocity of -0.1 moves the
            // state to fallState.
            if (playerMovement.VerticleVelocity() < 0f)
            {
                ToFallState();
                
            }
            else if(playerMovement.isGrounded && playerMovement.VerticleVelocity() < 0f)
            {
                ToRunState();
            }
            
        }

        public void PointerDownAttack()
        {
            monster.AirAttack();         
        }

        public void PointerDownJump()
        {
          
            // Being in this state means only the first jump has been used, so a press always
            // performs the double jump and marks both jumps as spent.
            playerMovement.AddForceOnAirJump();
            stickmanController.jumped1 = true;
            stickmanController.jumped2 = true;
            ToJump2State();
        }

        public void ToJump2State()
        {
            anim.Play(HashAnim.jumpHashAnim);
            monster.currentState = monster.jump2State;
            SoundManager.Instance.MakeSFXPlayerSound((int)ESound.JUMP_DOUBLE);
        }

        public void ToFallState()
        {
            anim.Play(HashAnim.fallHashAnim);
            monster.currentState = monster.fallState;

        }

        public void ToRunState()
        {
            // Clears both flags on landing so that the next ground jump starts a fresh pair.
            stickmanController.jumped1 = false;
            stickmanController.jumped2 = false;

            anim.Play(HashAnim.runHashAnim);
            monster.currentState = monster.runState;
        }

        public void PointerEndDrag()
        {
            monster.MakeFlash();
        }

        public void FinishAnimationAttack()
        {

        }
    }
}
