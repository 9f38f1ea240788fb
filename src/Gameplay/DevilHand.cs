/*
 * Summons the devil hand object. Awake moves the hand under the camera at local (-3.5, -2.7, 10)
 * so it appears at a fixed spot on screen. MakeAttack plays the summon animation, activates the
 * hand one second later, and then holds isAttacking for the cooldown.
 */
using System.Collections;
using UnityEngine;

namespace Gameplay
{
    public class DevilHand : BossAttack
    {
        public GameObject devilHand;
        int devilHandInvokeClip = Animator.StringToHash("Devil Hand");

        protected override void Awake()
        {
            base.Awake();
            devilHand.transform.parent = ComponentCacher.CameraTrans;
            devilHand.transform.localPosition = new Vector3(-3.5f, -2.7f, 10f);
        }
        public override IEnumerator MakeAttack()
        {
            bossController.isAttacking = true;
            bossController.anim.SetTrigger(devilHandInvokeClip);
            yield return new WaitForSeconds(1);
            devilHand.SetActive(true);
            yield return new WaitForSeconds(Random.Range(delayToTheNextAttack.x, delayToTheNextAttack.y));
            bossController.isAttacking = false;
        }


    }
}
