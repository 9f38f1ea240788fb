/*
 * Grounded running state of monster form. A jump press does a ground jump into jump1, an attack
 * press goes to the run-attack state, and leaving the ground while moving down switches to fall.
 * Entering fall this way marks the first jump as used, so from there only the air jump remains.
 */
using UnityEngine;

namespace Gameplay
{
    public class MonsterRunState : IMonsterState
    {
        private MonsterController monster;
        private PlayerMovement playerMovement;
        private Rigidbody2D playerRigid2D;
        private Animator anim;
        private StickmanController stickmanController;

        public MonsterRunState(MonsterController monsterController, PlayerMovement playerMovement, 
                               Rigidbody2D playerRigid2D, Animator anim ,StickmanController stickmanController )
        {
            monster = monsterController;
            this.playerMovement = playerMovement;
            this.playerRigid2D = playerRigid2D;
            this.anim = anim;
            this.stickmanController = stickmanController;
        }

        public void Update()
        {
            // Needs both downward velocity and a lost grounded flag, so slight downward velocity
            // while still on the ground is not treated as falling.
            if (playerRigid2D.velocity.y < 0f && !playerMovement.isGrounded)
            {
                ToFallState();
            }
            
        }

        public void PointerDownAttack()
        {
            monster.ToRunAttackState();
        }

        public void PointerDownJump()
        {
       
            playerMovement.AddForceOnGroundJump();
            stickmanController.jumped1 = true;
            stickmanController.jumped2 = false;
            ToJump1State();

        }

        public void ToJump1State()
        {
            anim.Play(HashAnim.jumpHashAnim);
            monster.currentState = monster.jump1State;
        }

        public void ToFallState()
        {
            // Marks the first jump as spent, so a fall from a ledge leaves exactly one air jump
            // through MonsterFallState.
            stickmanController.jumped1 = true;
            stickmanController.jumped2 = false;

            anim.Play(HashAnim.fallHashAnim);
            monster.currentState = monster.fallState;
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
