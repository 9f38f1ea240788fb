/*
 * Falling state of monster form. It waits for landing, allows one air jump if the second jump is
 * unused, and turns an attack press into a jump attack. Landing and jumping both write the shared
 * jumped1 and jumped2 flags on the stickman controller, which the other states read to decide
 * which jumps remain.
 */
using UnityEngine;

namespace Gameplay
{
    public class MonsterFallState : IMonsterState
    {
        private MonsterController monster;
        private PlayerMovement playerMovement;
        private Rigidbody2D playerRigid2D;
        private Animator anim;
        private StickmanController stickmanController;


        public MonsterFallState(MonsterController monsterController,PlayerMovement playerMovement, Rigidbody2D playerRigid2D,
            Animator anim,StickmanController stickmanController)
        {
            monster = monsterController;
            this.playerMovement = playerMovement;
            this.playerRigid2D = playerRigid2D;
            this.anim = anim;
            this.stickmanController = stickmanController;
        }

        public void Update()
        {
            if (playerMovement.isGrounded)
            {
                // Landing needs zero or downward velocity, so a grounded frame at the start of an
                // upward jump does not count as landing.
                if(playerRigid2D.velocity.y <= 0f)
                    ToRunState();
            }
        }

        public void PointerDownAttack()
        {
            anim.ResetTrigger(HashAnim.fallHashAnim);
            // Clears any pending fall trigger so that it cannot fire after the jump attack starts.
            monster.ToJumpAttackState();
        }

        public void PointerDownJump()
        {
            // The air jump happens only if the second jump is unused; otherwise the press is
            // ignored.
            if(!stickmanController.jumped2)
            {
                playerMovement.AddForceOnAirJump();
                ToJump2State();
            }

        }

        public void ToJump2State()
        {
            stickmanController.jumped1 = true;
            stickmanController.jumped2 = true;

            anim.Play(HashAnim.jumpHashAnim);
            monster.currentState = monster.jump2State;

        }

        public void ToRunState()
        {
            stickmanController.jumped1 = false;
            stickmanController.jumped2 = false;

            anim.SetTrigger(HashAnim.runHashAnim);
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
