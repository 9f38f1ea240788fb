/*
 * Inert state that ignores every update and input and keeps no reference to the controller. A
 * character stays in it until other code assigns a different state.
 */
using UnityEngine;

namespace Gameplay
{
    public class StickmanNoneState : IStickmanState
    {
        public StickmanNoneState(StickmanController stickmanController)
        {
        }
        public void Update()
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

        public void ToRunState()
        {
            
        }

        public void FinishAttackAnimation()
        {
            
        }
    }
}
