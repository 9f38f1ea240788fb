/*
 * Spear throw attack. MakeAttack only triggers the throw animation and holds isAttacking through
 * the cooldown. ThrowSpear, called separately, aims the spear at the ground just left of the
 * player and starts DoThrowSpearCoroutine. When the spear reaches groundY, the coroutine plays the
 * ground effect at its x, vibrates, shakes the camera and plays the hit sound if sound is on.
 */
using System.Collections;
using UnityEngine;

namespace Gameplay
{
    public class SpearThrower : BossAttack
    {
        public Transform transSpear, throwPos;
        Vector3 throwTarget;
        public float speed;
        public ParticleSystem hitGroundFX;
        public AudioSource asHitGround;
        public float groundY = -2.9f;

        protected override void Awake()
        {
            base.Awake();
            // Detached to the scene root so the spear and its effect move in world space, not with
            // the boss.
            transSpear.parent = null;
            hitGroundFX.transform.parent = null;
        }

        public override IEnumerator MakeAttack()
        {
            bossController.isAttacking = true;
            bossController.anim.SetTrigger(HashAnim.throwHashAnim);
            yield return new WaitForSeconds(Random.Range(delayToTheNextAttack.x, delayToTheNextAttack.y));
            bossController.isAttacking = false;
        }

        public void ThrowSpear()
        {
            // Stopping the last flight and deactivating first restart a spear still in flight.
            StopAllCoroutines();
            transSpear.gameObject.SetActive(false);
            transSpear.position = throwPos.position;
            throwTarget = new Vector3(ComponentCacher.PlayerTrans.position.x - .6f, groundY, 0f);
            Vector3 vDirection = new Vector3(
            throwTarget.x - transSpear.position.x,
            throwTarget.y - transSpear.position.y,
            0);
            // LookRotation turns the 2D direction into a pitch: for a direction of (-3, -4) it
            // faces (3, 4), whose pitch is about -53 degrees.
            transSpear.rotation = Quaternion.LookRotation(-vDirection);

            // Moves the pitch onto z so the sprite tilts in the 2D plane. The -53 example reads
            // back as x 306.87, giving z -306.87, the same rotation as 53.13.
            transSpear.eulerAngles = new Vector3(0, 0, -transSpear.eulerAngles.x);
            transSpear.gameObject.SetActive(true);
            StartCoroutine(DoThrowSpearCoroutine());
        }

        IEnumerator DoThrowSpearCoroutine()
        {
            // MoveTowards stops exactly at throwTarget, and its y is groundY, so the loop ends.
            while (transSpear.position.y > groundY)
            {
                transSpear.position = Vector3.MoveTowards(transSpear.position, throwTarget, speed * Time.deltaTime);
                yield return null;
            }
            hitGroundFX.transform.position = new Vector3(transSpear.position.x, groundY, 0);
            hitGroundFX.Play();
            SoundManager.Vibrate();
            ComponentCacher.Instance.CamFollow.ShakeOnHit();
            if (SoundManager.soundOn)
            {
                asHitGround.Play();
            }
        }
    }
}
