/*
 * Air attack state of monster form, entered from the fall, jump1 and jump2 states. Update does
 * nothing, so the state is left only by a jump press or at the end of the attack animation. A jump
 * press uses the first unused jump and applies jumpForce directly to the rigidbody. The end of the
 * animation picks run, fall or jump2 from the vertical velocity and the grounded flag.
 */
using UnityEngine;

namespace Gameplay
{
    public class MonsterJumpAttackState : IMonsterState
    {
        private MonsterController monster;
        private PlayerMovement playerMovement;
        private Rigidbody2D playerRigid2D;
        private Animator anim;
        private StickmanController stickmanController;


        public MonsterJumpAttackState(MonsterController monsterController, PlayerMovement playerMovement, 
                Rigidbody2D playerRigid2D, Animator anim,StickmanController stickmanController)
        {
            monster = monsterController;
            this.playerMovement = playerMovement;
            this.playerRigid2D = playerRigid2D;
            this.anim = anim;
            this.stickmanController = stickmanController;
        }

        public void Update()
        {
        
        }

        public void PointerDownAttack()
        {
           
            monster.AirAttack();      
                      
        }

        public void PointerDownJump()
        {
            if(!stickmanController.jumped1)
            {
                // When jumped1 is false, no jump has been used yet, so this press counts as the
                // first jump and leads to jump1State.
                playerRigid2D.isKinematic = true;
                playerRigid2D.isKinematic = false;
                playerRigid2D.AddForce(playerMovement.jumpForce);         
                ToJump1State();
                return;
            }
            // Reached only when the first jump is already used; with both flags set, the press
            // does nothing.
            if (!stickmanController.jumped2)
            {
                playerRigid2D.isKinematic = true;
                playerRigid2D.isKinematic = false;
                playerRigid2D.AddForce(playerMovement.jumpForce);
                ToJump2State();
                
            }
        }

        public void ToJump1State()
        {
            stickmanController.jumped1 = true;
            stickmanController.jumped2 = false;

            anim.Play(HashAnim.jumpHashAnim);
            monster.currentState = monster.jump1State;
            SoundManager.Instance.MakeSFXPlayerSound((int)ESound.JUMP_DOUBLE);
        }

        public void ToJump2State()
        {
            stickmanController.jumped1 = true;
            stickmanController.jumped2 = true;

            monster.currentState = monster.jump2State;
            anim.Play(HashAnim.jumpHashAnim);
            SoundManager.Instance.MakeSFXPlayerSound((int)ESound.JUMP_DOUBLE);
        }

        public void ToFallState()
        {
            // Uses SetTrigger rather than Play, so the fall clip starts through the animator's
            // transitions; MonsterFallState clears this same trigger when it starts an attack.
            anim.SetTrigger(HashAnim.fallHashAnim);
            monster.currentState = monster.fallState;

        }


        public void PointerEndDrag()
        {
            monster.MakeFlash();
        }

        public void FinishAnimationAttack()
        {
            // For example: velocity -2 while grounded goes to run, and -2 while airborne goes to
            // fall. Exactly 0 goes to run. A velocity of +3, still rising, goes to jump2.
            if(playerMovement.VerticleVelocity() < 0f)
            {
                if (playerMovement.isGrounded)
                    ToRunState();
                else
                    ToFallState();
            }          
            else if(playerMovement.VerticleVelocity() == 0f)
            {
                ToRunState();
            }
            else
            {
                // Rising after the attack is treated as the second jump even if only one jump was
                // used, so no further jump is allowed.
                ToJump2State();
            }
                     
        }

        public void ToRunState()
        {
            stickmanController.jumped1 = false;
            stickmanController.jumped2 = false;

            anim.SetTrigger(HashAnim.runHashAnim);
            monster.currentState = monster.runState;
        }

    }
}
