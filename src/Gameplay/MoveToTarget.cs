/*
 * Moves this object toward target at speed units per second, one MoveTowards step per frame, until
 * their positions match exactly. The target's position is read each frame, so a moving target is
 * followed and the coroutine ends only once it catches up.
 */
using System.Collections;
using UnityEngine;

namespace Gameplay
{
    public class MoveToTarget : MonoBehaviour
    {
        public Transform target;
        public float speed;
        Transform trans;
        void Awake()
        {
            trans = transform;
        }

        public void DoMove()
        {
            StartCoroutine(MoveCoroutine());
        }

        IEnumerator MoveCoroutine()
        {
            while (trans.position != target.position)
            {
                trans.position = Vector3.MoveTowards(trans.position, target.position, speed * Time.deltaTime);
                yield return null;
            }
        }
    }
}
