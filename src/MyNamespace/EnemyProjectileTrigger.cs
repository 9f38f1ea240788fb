/*
 * Fires a pooled EnemyProjectile from firePosition toward the player when called. If the pool
 * returns null, nothing happens.
 */
using Common.Pooling;
using Gameplay.Combat;
using UnityEngine;

namespace MyNamespace
{
    public class EnemyProjectileTrigger : MonoBehaviour
    {
        [SerializeField] private ObjectPoolItem projectileItem;
        [SerializeField] private Transform firePosition;

        public void FireProjectile()
        {
            GameObject bulletObj = GetAProjectile();
            if (bulletObj != null)
            {
                // The pooled object must carry an EnemyProjectile component.
                EnemyProjectile bullet = bulletObj.GetComponent<EnemyProjectile>();
                bullet.FireOnPlayer(firePosition.position);
            }
        }

        private GameObject GetAProjectile()
        {
            return ObjectPooler.Instance.GetPooledObject(projectileItem);
        }
    }
}
