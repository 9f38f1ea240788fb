/*
 * Silencing shout attack. MakeAttack plays the shout animation, shows tuneEffect and fires four
 * pooled projectiles 1.5 seconds apart, each given MakePlayerSilent as its callback.
 * MakePlayerSilent raises the static silentShout event with silentDuration and restarts the
 * PresentSilentEffect coroutine. That coroutine shows the silence effect on the player and marks
 * the SILENT skill as in use through PlayerInput for the duration. DoStopSilentCoroutine undoes
 * all of this at once.
 */
using System.Collections;
using Common.Pooling;
using Gameplay.Combat;
using UnityEngine;

namespace Gameplay
{
    public class SilentShout : BossAttack
    {
        public GameObject silentEffect, tuneEffect;
        public float tuneBulletSpeed;
        [SerializeField]
        ObjectPoolItem projectileItem;
        [SerializeField]
        Transform firePosition;
        public delegate void Silent(float duration);
        /// <summary>
        /// Static, so the handlers are shared across every SilentShout instance; each receives the
        /// silence duration.
        /// </summary>
        public static event Silent silentShout;
        public float silentDuration;
        PlayerInput playerInput;
        IEnumerator silentCoroutine;
        int shoutClip = Animator.StringToHash("Shout");

        protected override void Awake()
        {
            base.Awake();
            // Parented to the player at (0.5, 1.5, 0) so the effect moves with them.
            silentEffect.transform.parent = ComponentCacher.PlayerTrans;
            silentEffect.transform.localPosition = new Vector3(.5f, 1.5f, 0);
            playerInput = ComponentCacher.Instance.PlayerInput;
        }

        public override IEnumerator MakeAttack()
        {
            bossController.isAttacking = true;
            bossController.anim.SetTrigger(shoutClip);
            yield return new WaitForSeconds(2f);
            tuneEffect.SetActive(true);

            for (int i = 0; i < 4; i++)
            {
                FireProjectile();

                yield return new WaitForSeconds(1.5f);
            }
            tuneEffect.SetActive(false);
            yield return new WaitForSeconds(Random.Range(delayToTheNextAttack.x, delayToTheNextAttack.y));
            bossController.isAttacking = false;
        }

        public void MakePlayerSilent()
        {
            if (silentShout != null)
            {
                silentShout(silentDuration);
            }
            // Stopping the earlier coroutine makes a repeat hit restart the full silentDuration
            // instead of letting the older run clear the silence early.
            if (silentCoroutine != null)
            {
                StopCoroutine(silentCoroutine);
            }
            silentCoroutine = PresentSilentEffect();
            StartCoroutine(silentCoroutine);
        }

        IEnumerator PresentSilentEffect()
        {
            silentEffect.SetActive(true);
            yield return null;
            playerInput.IsSkillInUse(true, (int)SkillID.SILENT);
            yield return new WaitForSeconds(silentDuration);
            silentEffect.SetActive(false);
            playerInput.IsSkillInUse(false, (int)SkillID.SILENT);
        }

        public void DoStopSilentCoroutine()
        {
            tuneEffect.SetActive(false);
            silentEffect.SetActive(false);
            playerInput.IsSkillInUse(false, (int)SkillID.SILENT);
            if (silentCoroutine != null)
            {
                StopCoroutine(silentCoroutine);
            }
        }

        public void FireProjectile()
        {
            GameObject tuneObj = GetAProjectile();
            // A null from the pooler skips this shot.
            if (tuneObj != null)
            {
                Boss5Projectile tune = tuneObj.GetComponent<Boss5Projectile>();
                tune.FireOnPlayer(firePosition.position, MakePlayerSilent);
            }
        }

        GameObject GetAProjectile()
        {
            return ObjectPooler.Instance.GetPooledObject(projectileItem);
        }
    }
}
