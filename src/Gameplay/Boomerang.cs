/*
 * Throws a boomerang that lives in camera space. MakeAttack only triggers the throw animation and
 * waits the cooldown; ThrowTheBoomerang, called separately, places and shows the boomerang and
 * starts MoveTheBoomerang. That coroutine flies it left to x -8 at the player's height, pauses,
 * then homes back to just above this object before hiding it. bossController.isAttacking is set by
 * MakeAttack and cleared only when the return flight ends.
 */
using System.Collections;
using UnityEngine;

namespace Gameplay
{
    public class Boomerang : BossAttack
    {
        public Transform transBoomerang;
        public float throwSpeed;
        public Vector2 offsetThrow;
        public float boomerangIdleDuration;
        Vector3 moveTarget;

        protected override void Awake()
        {
            base.Awake();
            // Parenting to the main camera makes every localPosition below camera-relative, so the
            // flight stays on screen as the camera moves.
            transBoomerang.parent = Camera.main.transform;
        }

        public override IEnumerator MakeAttack()
        {
            bossController.isAttacking = true;
            bossController.anim.SetTrigger(HashAnim.throwHashAnim);
            yield return new WaitForSeconds(Random.Range(delayToTheNextAttack.x, delayToTheNextAttack.y));
        }

        public void ThrowTheBoomerang()
        {
            transBoomerang.localPosition = new Vector3(trans.localPosition.x + offsetThrow.x, trans.localPosition.y + offsetThrow.y, 0);
            transBoomerang.gameObject.SetActive(true);
            StartCoroutine(MoveTheBoomerang());
        }

        IEnumerator MoveTheBoomerang()
        {
            // The target y is the player's height minus the camera's, which puts it in
            // camera-local space; z 10 keeps it in front of the camera.
            moveTarget = new Vector3(-8, bossController.playerTrans.position.y - bossController.transCam.position.y, 10);
            float verticalSpeed = throwSpeed * .15f;
            // Only x distance is checked, so the upward drift from Translate never keeps the loop
            // from ending. At throwSpeed 10 the drift is 1.5 units per second.
            while (RangeToTarget() > .3f)
            {
                transBoomerang.localPosition = Vector3.MoveTowards(transBoomerang.localPosition, moveTarget, throwSpeed * Time.deltaTime);
                transBoomerang.Translate(Vector3.up * verticalSpeed * Time.deltaTime);
                yield return null;
            }
            yield return new WaitForSeconds(boomerangIdleDuration);
            moveTarget = new Vector3(trans.localPosition.x, trans.localPosition.y + 1f, 10);
            verticalSpeed = throwSpeed * .15f;
            while (RangeToTarget() > .2f)
            {
                transBoomerang.localPosition = Vector3.MoveTowards(transBoomerang.localPosition, moveTarget, throwSpeed * Time.deltaTime);
                transBoomerang.Translate(Vector3.down * verticalSpeed * Time.deltaTime);
                // Refreshed every frame so the boomerang follows this object if it moves during
                // the return.
                moveTarget = new Vector3(trans.localPosition.x, trans.localPosition.y + 1f, 10);
                yield return null;
            }
            transBoomerang.gameObject.SetActive(false);
            bossController.isAttacking = false;
        }

        float RangeToTarget()
        {
            return Mathf.Abs(moveTarget.x - transBoomerang.localPosition.x);
        }
    }
}
