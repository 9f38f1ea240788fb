/*
 * Controls one pooled shadow clone: ShadowAttack places it 3 units left of the target at the
 * target's height and plays one of two attack animations picked at random.
 */
using UnityEngine;

namespace Gameplay
{
    public class TheShadowController : MonoBehaviour
    {
        private Animator anim;
        private Transform trans;

        public bool IsActive()
        {
            return gameObject.activeInHierarchy;
        }

        public void SetActive(bool isEnable)
        {
            gameObject.SetActive(isEnable);
        }

        void Awake()
        {
            anim = GetComponent<Animator>();
            trans = transform;
        }

        public void DeactiveClone()
        {
            gameObject.SetActive(false);
        }

        public void ShadowAttack(Transform enemyTrans)
        {
            // Activation comes first so that Awake has cached the animator before
            // CorountineShadowAttack uses it.
            SetActive(true);
            trans.position = new Vector3(enemyTrans.position.x - 3f, enemyTrans.position.y, 0f);
            CorountineShadowAttack();
        }

        public void CorountineShadowAttack()
        {
            // Range(1, 3) gives 1 or 2; the value is also written to the shared
            // StickmanController.BladeNumber.
            StickmanController.BladeNumber = Random.Range(1, 3);
            switch (StickmanController.BladeNumber)
            {
                case 1:
                    anim.SetTrigger(HashAnim.atk1HashAnim);
                    break;
                case 2:
                    anim.SetTrigger(HashAnim.atk2HashAnim);
                    break;
                default:
                    break;
            }
        }
    }
}
