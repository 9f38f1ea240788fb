/*
 * Raises the static hitPlayer event with this attacker's damage. All instances share the one
 * event, and nothing happens when it has no subscribers.
 */
using UnityEngine;

namespace Gameplay
{
    public class EnemyAttacker : MonoBehaviour
    {
        [SerializeField] private int eDamage = 1;
        
        public delegate void HitPlayer(int eDamage);
        public static event HitPlayer hitPlayer;

        public void MakeDamage()
        {
            if (hitPlayer != null)
            {
                hitPlayer(eDamage);
            }
        }

    }
}
