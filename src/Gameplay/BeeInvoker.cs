/*
 * Summons waves of LittleBee attackers for a boss. MakeAttack runs as a coroutine: it plays the
 * attack animation, then activates idle bees from listBee one by one at stepped heights, and
 * repeats this for a random number of rounds before a cooldown. Awake first calls SetParent on
 * each bee, which LittleBee.Attack relies on for its cached transform. bossController.isAttacking
 * stays true from the first step until the cooldown ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    public class BeeInvoker : BossAttack
    {
        public List<LittleBee> listBee;
        public int numberOfInvokedBee;

        public int attackTimeMin = 1;
        public int attackTimeMax = 2;
        public float delayEachAttack = 1f, delayInvokeBee = .25f;

        protected override void Awake()
        {
            base.Awake();
            for (int i = 0; i < listBee.Count; i++)
            {
                listBee[i].SetParent();
            }
        }

        public override IEnumerator MakeAttack()
        {
            bossController.isAttacking = true;
            // Random.Range with ints excludes the upper bound, so the +1 makes attackTimeMax
            // reachable: 1 and 2 give one or two rounds.
            int attackTime = Random.Range(attackTimeMin, attackTimeMax + 1);
            while (attackTime > 0)
            {
                bossController.anim.SetTrigger(atkClip);
                yield return new WaitForSeconds(1);
                for (int i = 0; i < numberOfInvokedBee; i++)
                {
                    yield return new WaitForSeconds(delayInvokeBee);
                    for (int j = 0; j < listBee.Count; j++)
                    {
                        // Takes the first inactive bee. Bees deactivate themselves after flying
                        // off screen, and if every bee is busy this summon spawns nothing.
                        if (!listBee[j].gameObject.activeSelf)
                        {
                            // Heights step up by one unit per summon: i = 0, 1, 2 give -2.1, -1.1
                            // and -0.1 in camera-local space.
                            listBee[j].Attack(-2.1f + i);
                            break;
                        }
                    }
                }
                attackTime--;
                yield return new WaitForSeconds(delayEachAttack);
            }

            yield return new WaitForSeconds(Random.Range(delayToTheNextAttack.x, delayToTheNextAttack.y));
            bossController.isAttacking = false;
        }
    }
}
