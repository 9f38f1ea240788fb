/*
 * Relocation move built like FlashAttack without the strike. The boss fades out, is parked at
 * local (0, -30, 10), and reappears at a random point inside idleXArea by idleYArea. It rejoins
 * idleState after SetNewIdlePosition. isAttacking stays true until the cooldown ends, as in the
 * other attacks.
 */
using System.Collections;
using UnityEngine;

namespace Gameplay
{
    public class FlashIdle : BossAttack
    {
        public float fadeTime = .1f, disappearTime = .5f;

        public override IEnumerator MakeAttack()
        {
            bossController.isAttacking = true;
            bossController.currentState = bossController.noneState;
            bossController.Body.EnableSoftBody(false);
            bossController.anim.SetTrigger(HashAnim.fadeOutHashAnim);
            yield return new WaitForSeconds(fadeTime);
            trans.localPosition = new Vector3(0, -30, 10);

            yield return new WaitForSeconds(disappearTime);

            trans.localPosition = new Vector3(Random.Range(bossController.idleXArea.x, bossController.idleXArea.y), Random.Range(bossController.idleYArea.x, bossController.idleYArea.y), 10);
            // The new spot is set before the fade-in trigger so the boss fades in there rather
            // than at the parked position.
            bossController.anim.SetTrigger(HashAnim.fadeInHashAnim);
            yield return new WaitForSeconds(fadeTime);
            bossController.Body.EnableSoftBody(true);
            bossController.SetNewIdlePosition();
            bossController.currentState = bossController.idleState;
            yield return new WaitForSeconds(Random.Range(delayToTheNextAttack.x, delayToTheNextAttack.y));
            bossController.isAttacking = false;
        }
    }
}
