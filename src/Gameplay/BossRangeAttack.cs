/*
 * Ranged attack coroutine that fires the atkNumber animation trigger a random number of times
 * between attackTimeMin and attackTimeMax inclusive, delayEachAttack seconds apart. It then waits
 * the cooldown before clearing isAttacking. With the defaults 1, 2 and 1, that is one or two
 * triggers over one or two seconds.
 */
using System.Collections;
using UnityEngine;

namespace Gameplay
{
    public class BossRangeAttack : BossAttack
    {
        public int attackTimeMin = 1;
        public int attackTimeMax = 2;
        public float delayEachAttack = 1f;

        protected override void Awake()
        {
            base.Awake();
        }

        public override IEnumerator MakeAttack()
        {
            bossController.isAttacking = true;
            int attackTime = Random.Range(attackTimeMin, attackTimeMax + 1);
            while (attackTime > 0)
            {
                bossController.anim.SetTrigger(atkClip);
                attackTime--;
                yield return new WaitForSeconds(delayEachAttack);
            }
            yield return new WaitForSeconds(Random.Range(delayToTheNextAttack.x, delayToTheNextAttack.y));
            bossController.isAttacking = false;
        }
    }
}
