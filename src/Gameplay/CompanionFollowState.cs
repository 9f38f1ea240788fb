/*
 * Follow behaviour for a companion. Each Update aims moveDirection at the player plus
 * offsetWayPoint, then translates the companion along it, scaled by the controller's currentSpeed.
 */
using UnityEngine;

namespace Gameplay
{
    public class CompanionFollowState : ICompanionState
    {
        private CompanionController controller;
	
	    public CompanionFollowState(CompanionController companionController)
	    {
		    this.controller = companionController;
	    }
	    public void Update()
	    {
		    SetDirection();

		    MoveToWaypoint();
	    }

	    public void ToFollowState()
	    {
	    }

	    public void ToDisappearState()
	    {
	    }

	    public void SetWaypoint()
	    {
	    }

	    public void SetDirection()
	    {
		    if (controller.isFlyingPet)
		    {
			    // The direction is a raw offset, not normalized, so the pet moves faster the
			    // farther it lags behind.
			    controller.moveDirection.x = controller.playerTrans.position.x + controller.offsetWayPoint.x - controller.trans.position.x;
			    controller.moveDirection.y = controller.playerTrans.position.y + controller.offsetWayPoint.y - controller.trans.position.y;
		    }
		    else
		    {
			    controller.moveDirection.x = controller.playerTrans.position.x + controller.offsetWayPoint.x - controller.trans.position.x;
			    // Ground pets ignore the player's height and are pulled toward yGround instead.
			    controller.moveDirection.y = controller.yGround -  controller.trans.position.y;
		    }
		    
	    }
	    
	    public void MoveToWaypoint()
	    {
		    // Translate moves along the pet's own local axes. A gap of 2 at currentSpeed 3 with
		    // deltaTime 0.02 moves 0.12 units.
		    controller.trans.Translate(controller.moveDirection * controller.currentSpeed * Time.deltaTime);
	    }
    }
}
