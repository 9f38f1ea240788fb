/*
 * Raises a shield after a burst of hits. BeHit counts hits, and Update runs only while a burst is
 * in progress, clearing the count once more than a second passes without a hit. Reaching
 * hitToActiveShield starts DoActivateCoroutine, which shows the shield and makes the boss
 * unhittable for 2 plus shieldDuration seconds.
 */
using System.Collections;
using UnityEngine;

namespace Gameplay
{
    public class MagicShield : MonoBehaviour
    {
        public BossController bossController;
        [SerializeField]
        int hitToActiveShield = 5;
        [SerializeField]
        int hitCounter;
        float timeCounter;
        [SerializeField]
        float shieldDuration = 3f;
        bool isActivatingShield;
        public Animator shield;
        int shieldCloseClip = Animator.StringToHash("Shield Close");

        void Update()
        {
            timeCounter += Time.deltaTime;
            if (timeCounter > 1)
            {
                hitCounter = 0;
                enabled = false;
            }
        }

        public void BeHit()
        {
            hitCounter++;
            // With the defaults, five hits each less than a second apart raise the shield; a gap
            // of over a second between hits restarts the count.
            if (hitCounter >= hitToActiveShield)
            {
                if (!isActivatingShield)
                {
                    isActivatingShield = true;
                    StartCoroutine(DoActivateCoroutine());
                    hitCounter = 0;
                    enabled = false;
                }
            }
            else
            {
                timeCounter = 0;
                enabled = true;
            }
        }

        IEnumerator DoActivateCoroutine()
        {
            shield.gameObject.SetActive(true);
            bossController.SetBossCanBeHit(false);
            // With the default shieldDuration of 3, the boss is protected for five seconds in
            // total.
            yield return new WaitForSeconds(2);
            yield return new WaitForSeconds(shieldDuration);
            isActivatingShield = false;
            shield.SetTrigger(shieldCloseClip);
            bossController.SetBossCanBeHit(true);

        }
    }
}
