/*
 * Base for boss attacks. Awake caches the transform, the BossController found on a parent, and an
 * animator trigger hash named Atk followed by atkNumber, so atkNumber 2 gives Atk2. Subclasses
 * override the MakeAttack coroutine; the base version just waits a frame.
 */
using System.Collections;
using UnityEngine;

namespace Gameplay
{
    public class BossAttack : MonoBehaviour
    {
        public int atkNumber;
        protected BossController bossController;
        protected Transform trans;
        public Vector2 delayToTheNextAttack = new Vector2(1.5f, 3f);
        protected int atkClip;
        protected Vector3 localPlayerPos;
        protected float currentSpeed;

        protected virtual void Awake()
        {
            atkClip = Animator.StringToHash("Atk" + atkNumber);
            trans = transform;
            bossController = GetComponentInParent<BossController>();
        }

        public virtual IEnumerator MakeAttack()
        {
            yield return null;
        }
    }
}
