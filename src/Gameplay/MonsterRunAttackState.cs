/*
 * Ground attack state of monster form, entered from the run state. Further attack presses replay
 * the attack without changing state, a jump press performs a ground jump into jump1, and the end
 * of a drag triggers the flash. Update does nothing, so leaving after the attack depends on the
 * animation event that calls FinishAnimationAttack.
 */
using UnityEngine;

namespace Gameplay
{
    public class MonsterRunAttackState : IMonsterState
    {
        private MonsterController monster;
        private PlayerMovement playerMovement;
        private Rigidbody2D playerRigid2D;
        private Animator anim;
        private StickmanController stickmanController;


        public MonsterRunAttackState(MonsterController monsterController, PlayerMovement playerMovement, 
            Rigidbody2D playerRigid2D, Animator anim , StickmanController stickmanController)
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
           
            monster.Attack();
            
        }

        public void PointerDownJump()
        {
            playerMovement.AddForceOnGroundJump();
            // Only jumped1 is set here; jumped2 keeps whatever value it already had.
            stickmanController.jumped1 = true;
            ToJump1State();
        }

        public void ToJump1State()
        {
            anim.Play(HashAnim.jumpHashAnim);
            monster.currentState = monster.jump1State;
            SoundManager.Instance.MakeSFXPlayerSound((int)ESound.JUMP_DOUBLE);
        }

        public void ToFallState()
        {
            stickmanController.jumped1 = true;
            stickmanController.jumped2 = false;
            anim.Play(HashAnim.fallHashAnim);
            monster.currentState = monster.fallState;
        }


        public void PointerEndDrag()
        {
            monster.MakeFlash();
        }

        private void ToRunState()
        {
            monster.currentState = monster.runState;
            anim.Play(HashAnim.runHashAnim);
        }

        public void FinishAnimationAttack()
        {
            // When the player is airborne with zero or upward velocity, neither branch applies,
            // and the state stays until the next event.
            if (!playerMovement.isGrounded)
            {        
                if (playerRigid2D.velocity.y < 0f)
                    ToFallState();
            }
            else
            {
                ToRunState();
            }
        }
    }
}
