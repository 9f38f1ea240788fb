/*
 * Runs the state machine that drives the player in monster form. Each frame, and each jump or
 * attack press, is forwarded to the current IMonsterState, and the states switch currentState on
 * this controller themselves. Awake builds one instance of each state, all sharing the same
 * movement, rigidbody, animator and stickman references. When enabled, the controller binds the
 * attack and jump buttons, takes swipe listening from the stickman controller and starts with an
 * air jump. Disabling hands swipe listening back.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Gameplay
{
    public class MonsterController : MonoBehaviour
    {
        /// <summary>
        /// Records whether On_SwipeEnd is currently subscribed to EasyTouch, so that
        /// DoListenToTheSwipeEvent adds or removes the handler at most once.
        /// </summary>
        private bool enableSwipeControl = false;

        public PlayerBaseAttack playerBaseAttack;
        public StickmanController stickmanController;
        public PlayerMovement playerMovement;
        public Rigidbody2D playerRigid2D;
        public PlayerInput playerInput;

        public Animator anim;

        //FSM
        public IMonsterState currentState;
        /// <summary>
        /// Each state is created once in Awake and then reused; a state switch only assigns one of
        /// these fields to currentState.
        /// </summary>
        public MonsterRunState runState;
        public MonsterJump1State jump1State;
        public MonsterJump2State jump2State;
        public MonsterFallState fallState;
        public MonsterRunAttackState runAttackState;
        public MonsterJumpAttackState jumpAttackState;

        public UnityEvent attackEvent;

        private void Awake()
        {
            //State Initialize
            runState = new MonsterRunState(this, playerMovement, playerRigid2D, anim, stickmanController);
            // Every state gets the inspector references as they are at Awake, so these must
            // already be assigned in the scene.
            fallState = new MonsterFallState(this, playerMovement, playerRigid2D, anim, stickmanController);
            jump1State = new MonsterJump1State(this, playerMovement, playerRigid2D, anim, stickmanController);
            jump2State = new MonsterJump2State(this, playerMovement, playerRigid2D, anim, stickmanController);
            runAttackState = new MonsterRunAttackState(this, playerMovement, playerRigid2D, anim, stickmanController);
            jumpAttackState = new MonsterJumpAttackState(this, playerMovement, playerRigid2D, anim, stickmanController);
          
        }

        private void Update()
        {
            // OnEnable always assigns currentState before the first Update, because Unity calls
            // Update only on an enabled component.
            currentState.Update();
        }

        public void PointerDownJump()
        {
            currentState.PointerDownJump();
        }

        public void PointerDownAttack()
        {
            // The press reaches the current state only when the base attack reports that an attack
            // is valid; otherwise it is dropped.
            if(playerBaseAttack.CheckForValidToAttack() )
                currentState.PointerDownAttack();
        }

        /// <summary>
        /// Used for repeated presses in the run-attack state: it fires the same trigger and
        /// cooldown UI as ToRunAttackState but leaves currentState unchanged.
        /// </summary>
        public void Attack()
        {
            // Random.Range with int arguments excludes the maximum, so BladeNumber is either 3 or
            // 4.
            StickmanController.BladeNumber = Random.Range(3, 5);
            anim.SetTrigger(HashAnim.atkHashAnim);
            playerBaseAttack.ShowCooldownUI();
        }

        public void ToRunAttackState()
        {
            StickmanController.BladeNumber = Random.Range(3, 5);
            anim.SetTrigger(HashAnim.atkHashAnim);
            playerBaseAttack.ShowCooldownUI();
            currentState = runAttackState;       
        }



        /// <summary>
        /// Same effect as ToJumpAttackState; the jump1 and jump-attack states call this one.
        /// </summary>
        public void AirAttack()
        {
            StickmanController.BladeNumber = Random.Range(3, 5);
            anim.SetTrigger(HashAnim.jumpAtkHashAnim);
            playerBaseAttack.ShowCooldownUI();
            currentState = jumpAttackState;
        }

        public void ToJumpAttackState()
        {
            StickmanController.BladeNumber = Random.Range(3, 5);
            anim.SetTrigger(HashAnim.jumpAtkHashAnim);
            playerBaseAttack.ShowCooldownUI();
            currentState = jumpAttackState;
        }

        public void MakeFlash()
        {
            // The flash coroutine is started on this component rather than on playerMovement.
            StartCoroutine(playerMovement.MakeFlash());
        }




        private void OnEnable()
        {

            GetMonsterControlButton();
            SetStateOnEnable();

            DoListenToTheSwipeEvent(true);
            // Swipe handling moves from the stickman controller to this one while monster form is
            // active; OnDisable reverses both calls.
            stickmanController.DoListenToTheSwipeEvent(false);

            // This overrides the state chosen just above. The controller always starts in
            // jump1State, and the next call performs an air jump, which moves it to jump2State
            // with both jump flags set. SetStateOnEnable therefore only decides which clip plays
            // first.
            currentState = jump1State;
            PointerDownJump();
 
        }

        private void OnDisable()
        {

            DoListenToTheSwipeEvent(false);
            stickmanController.DoListenToTheSwipeEvent(true);

       
        }

        private void On_SwipeEnd(Gesture gesture)
        {
                
        }

        private void SetStateOnEnable()
        {
            if (playerMovement.isGrounded) //Idle or Running
            {
              
                anim.Play(HashAnim.runHashAnim);
                currentState = runState;

            }
            else                          //Falling
            {
                anim.Play(HashAnim.fallHashAnim);
                currentState = fallState;

            }
        }

        public void FinishAttackAnimation()
        {
            // Each state decides the follow-up after an attack clip; states that have no attack
            // leave this empty.
            currentState.FinishAnimationAttack();        //Anim evnet
        }

        public void GetMonsterControlButton()
        {
            playerInput.AddCharacterAttackListener(PointerDownAttack);
            playerInput.AddCharacterJumpListener(PointerDownJump);
        }

        public void DoListenToTheSwipeEvent(bool doListen)
        {
            // Because of the flag check, repeated calls with the same value neither subscribe
            // twice nor remove a handler that is not there.
            if (doListen && !enableSwipeControl)
            {
                EasyTouch.On_SwipeEnd += On_SwipeEnd;
                enableSwipeControl = true;
            }
            else if (!doListen && enableSwipeControl)
            {
                EasyTouch.On_SwipeEnd -= On_SwipeEnd;
                enableSwipeControl = false;
            }
        }

        private void OnDestroy()
        {
            // Removes the handler from the static EasyTouch event so that it no longer calls into
            // a destroyed object.
            DoListenToTheSwipeEvent(false);
         
        }
    }

}
