/*
 * Teleport strike. The boss fades out, is parked off screen, reappears beside the player and plays
 * the flash attack. It then fades out again and reappears at a random point in its idle area
 * before returning to idleState. The soft body is switched off before each fade-out and back on
 * after each fade-in, and the state stays noneState throughout.
 */
using System.Collections;
using UnityEngine;

namespace Gameplay
{
    public class FlashAttack : BossAttack
    {
        public Vector2 offsetMelee = new Vector2(-2f, 0);
        public float delayToIdle = 2f;
        public float fadeTime = .1f, disappearTime = .5f;

        public override IEnumerator MakeAttack()
        {
            bossController.isAttacking = true;
            bossController.currentState = bossController.noneState;
            bossController.Body.EnableSoftBody(false);
            bossController.anim.SetTrigger(HashAnim.fadeOutHashAnim);
            yield return new WaitForSeconds(fadeTime);
            trans.localPosition = new Vector3(0, -100, 10);
            yield return new WaitForSeconds(disappearTime);
            // World position, not local: the boss lands offsetMelee from the player, two units to
            // its left by default, at z 0.
            trans.position = new Vector3(bossController.playerTrans.position.x + offsetMelee.x, bossController.playerTrans.position.y + offsetMelee.y, 0);
            bossController.anim.SetTrigger(HashAnim.fadeInHashAnim);
            yield return new WaitForSeconds(fadeTime);
            bossController.Body.EnableSoftBody(true);
            bossController.anim.SetTrigger(HashAnim.flashAtkHashAnim);
            // With the defaults fadeTime 0.1, disappearTime 0.5 and delayToIdle 2, the strike
            // trigger fires 0.7 s in and the boss is back in idle after 3.4 s, plus the cooldown.
            yield return new WaitForSeconds(delayToIdle);
            bossController.Body.EnableSoftBody(false);
            bossController.anim.SetTrigger(HashAnim.fadeOutHashAnim);

            yield return new WaitForSeconds(fadeTime);
            trans.localPosition = new Vector3(0, -30, 0);

            yield return new WaitForSeconds(disappearTime);

            bossController.anim.SetTrigger(HashAnim.fadeInHashAnim);
            // idleXArea and idleYArea each hold a min and a max; Random.Range on floats includes
            // both ends.
            trans.localPosition = new Vector3(Random.Range(bossController.idleXArea.x, bossController.idleXArea.y), Random.Range(bossController.idleYArea.x, bossController.idleYArea.y), 10);
            yield return new WaitForSeconds(fadeTime);
            bossController.Body.EnableSoftBody(true);
            bossController.SetNewIdlePosition();
            bossController.currentState = bossController.idleState;
            yield return new WaitForSeconds(Random.Range(delayToTheNextAttack.x, delayToTheNextAttack.y));
            bossController.isAttacking = false;
        }
    }
}
