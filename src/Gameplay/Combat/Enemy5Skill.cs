/*
 * Fires an Enemy5Bullet from a pooled object at firePosition toward the player. When the pool
 * returns null, nothing is fired.
 */
using Common.Pooling;
using Gameplay;
using UnityEngine;

namespace Gameplay.Combat
{
    public class Enemy5Skill : MonoBehaviour
    {
        [SerializeField] private ObjectPoolItem projectileItem;
        [SerializeField] private Transform firePosition;

        public void FireProjectile()
        {
            GameObject bulletObj = GetAProjectile();
            if (bulletObj != null)
            {
                // The pooled object must carry an Enemy5Bullet component.
                var bullet = bulletObj.GetComponent<Enemy5Bullet>();
                bullet.FireOnPlayer(firePosition.position);
            }
        }

        private GameObject GetAProjectile()
        {
            return ObjectPooler.Instance.GetPooledObject(projectileItem);
        }
    }
}
