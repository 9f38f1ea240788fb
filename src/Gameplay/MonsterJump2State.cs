/*
 * Double-jump state of monster form. Both jumps are spent, so a jump press is ignored, while an
 * attack press starts a jump attack. Each frame, downward velocity moves the state to fall when
 * airborne, or to run when grounded, and landing clears both jump flags.
 */
using UnityEngine;

namespace Gameplay
{
    public class MonsterJump2State : IMonsterState
    {
        private MonsterController monster;
        private PlayerMovement playerMovement;
        private Rigidbody2D playerRigid2D;
        private Animator anim;
        private StickmanController stickmanController;


        public MonsterJump2State(MonsterController monsterController, PlayerMovement playerMovement, 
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
            if (!playerMovement.isGrounded)
            {
                // Upward or zero velocity keeps this state, so the rise of the second jump
                // completes here.
                if (playerRigid2D.velocity.y < 0f)
                    ToFallState();
            }
            else
            {
                if (playerRigid2D.velocity.y < 0f)
                    ToRunState();
            }

        }

        public void PointerDownAttack()
        {
            monster.ToJumpAttackState();
        }

        /// <summary>
        /// Does nothing, because both jumps are already used in this state.
        /// </summary>
        public void PointerDownJump()
        {

        }

        public void ToFallState()
        {
            anim.Play(HashAnim.fallHashAnim);
            monster.currentState = monster.fallState;

        }

        public void ToRunState()
        {
            stickmanController.jumped1 = false;
            stickmanController.jumped2 = false;

            anim.Play(HashAnim.runHashAnim);
            monster.currentState = monster.runState;
        }

        public void PointerEndDrag()
        {
            
        }

        public void FinishAnimationAttack()
        {

        }
    }
}
