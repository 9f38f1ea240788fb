/*
 * Holds hit and death event arrays. Die does nothing unless a subclass overrides it.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Gameplay
{
    public class EnemyHealth : MonoBehaviour
    {
        public UnityEvent[] ueHitEnemy;
        public UnityEvent[] ueEnemyDie;

        public virtual void Die()
        
        {
        }
    }
}
