/*
 * Melee attack coroutine. The boss leaves its state machine by switching to noneState and chases a
 * point beside the player in camera-relative coordinates. It then triggers its attack animation,
 * and after delayToIdle picks a new idle position and returns to idleState before the cooldown
 * clears isAttacking.
 */
using System.Collections;
using UnityEngine;

namespace Gameplay
{
    public class BossMeleeAttack : BossAttack
    {
        public Vector2 offsetMelee = new Vector2(-2, 0);
        public float delayToIdle = 2f;
        public float maxChaseDistance = 3;

        public override IEnumerator MakeAttack()
        {
            bossController.isAttacking = true;
            bossController.currentState = bossController.noneState;
            // The target is player position plus offsetMelee minus camera position: player x 5,
            // camera x 2 and offset -2 give local x 1.
            localPlayerPos = new Vector3(bossController.playerTrans.position.x + offsetMelee.x - bossController.transCam.position.x,
            bossController.playerTrans.position.y + offsetMelee.y - bossController.transCam.position.y,
            trans.localPosition.z);
            // Exact equality ends the loop because MoveTowards lands exactly on the target once it
            // is within one step.
            while (trans.localPosition != localPlayerPos)
            {
                trans.localPosition = Vector3.MoveTowards(trans.localPosition, localPlayerPos, bossController.moveSpeed.accost * Time.deltaTime);
                yield return null;
                // The target is refreshed, with y clamped to -2.5..1.5, only while the boss is
                // more than maxChaseDistance from it. Closer than that, the point stays fixed so
                // the boss can arrive.
                if (Vector3.Magnitude(new Vector3(trans.localPosition.x - localPlayerPos.x, trans.localPosition.y - localPlayerPos.y, 0)) > maxChaseDistance)
                {
                    localPlayerPos = new Vector3(bossController.playerTrans.position.x + offsetMelee.x - bossController.transCam.position.x,
                    Mathf.Clamp(bossController.playerTrans.position.y + offsetMelee.y - bossController.transCam.position.y, -2.5f, 1.5f),
                    trans.localPosition.z);
                }
            }

            bossController.anim.SetTrigger(atkClip);
            yield return new WaitForSeconds(delayToIdle);
            bossController.SetNewIdlePosition();
            bossController.currentState = bossController.idleState;
            yield return new WaitForSeconds(Random.Range(delayToTheNextAttack.x, delayToTheNextAttack.y));
            bossController.isAttacking = false;
        }


    }
}
