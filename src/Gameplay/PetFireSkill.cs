/*
 * Runs a loop that keeps launching a pet projectile at the first alive enemy ahead of the fire
 * point. A projectile position of exactly Vector3.zero serves as the "ready" signal: the loop
 * waits for it, flies the projectile to the target, and enables the hit collider. It then hides
 * the projectile and waits DelayActivate before resetting its position to zero. Losing or entering
 * a portal stops the loop, while reborn or leaving a portal restarts it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ScriptableObjectData;

namespace Gameplay
{
    /// <summary>
    /// Pet make a bullet to attack staff in game
    /// </summary>
    public class PetFireSkill : PetSkill
    {
        public Transform fireBullet;
        public Transform firePosition;
        public float speed;

        private Vector3 target;
        private StuffGenerator stuffGenerateor;
        public BoxCollider2D box2D;

        void Awake()
        {
            stuffGenerateor = ComponentCacher.Instance.StuffGenerater;
            GameStateManager.gameStateChanged += GameStateCallback;
            // Detached so the projectile moves in world space; placing it at zero marks it as
            // ready to fire.
            fireBullet.parent = null;
            fireBullet.position = Vector3.zero;
            ActivateSkill();
        }

        void OnDestroy()
        {
            GameStateManager.gameStateChanged -= GameStateCallback;
        }

        void GameStateCallback(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.REBORN:
                case GameState.COMEOUTPORTAL:
                    ActivateSkill();
                    break;
                case GameState.LOSE:
                case GameState.COMEINPORTAL:
                    StopAllCoroutines();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The reset to zero lets the new loop pass its first wait straight away.
        /// </summary>
        public override void ActivateSkill()
        {
            fireBullet.position = Vector3.zero;
            StartCoroutine(DoFireBullet());
        }

        IEnumerator DoFireBullet()
        {
            while (true)
            {
                yield return new WaitUntil(() => fireBullet.position == Vector3.zero);
                target = DetermineTarget();
                // With no target the position is still zero, so continue returns to the wait and
                // the target search repeats until an enemy qualifies.
                if (target == Vector3.zero)
                    continue;
                // The collider stays off during flight, then is on for 0.2 s after arrival before
                // the projectile hides.
                box2D.enabled = false;
                fireBullet.position = firePosition.position;
                fireBullet.gameObject.SetActive(true);
                // The upward drift is 20% of forward speed. Example: speed 10 adds 2 units/s along
                // the projectile's local up.
                float moveUpSpeed = speed*0.2f;
                // Arrival is judged on x distance alone, so the upward drift does not hold up the
                // hit.
                while (RangeToTarget() > 0.1f)
                {
                    fireBullet.position = Vector3.MoveTowards(fireBullet.position, target,
                        speed*Time.deltaTime);
                    fireBullet.Translate(Vector3.up*moveUpSpeed*Time.deltaTime);
                    yield return null;
                }

                StickmanController.BladeNumber = 3;

                box2D.enabled = true;

                yield return new WaitForSeconds(0.2f);
                fireBullet.gameObject.SetActive(false);
                yield return new WaitForSeconds(DelayActivate);
                fireBullet.position = Vector3.zero;
            }
        }

        //if an staff appear in the right position pet will target that staff
        Vector3 DetermineTarget()
        {
            if (stuffGenerateor.aliveEnemy.Count > 0)
            {
                for (int i = 0; i < stuffGenerateor.aliveEnemy.Count; i++)
                {
                    // Example: with the fire point at x=5, enemies with 5 < x < 13 qualify, and
                    // the aim point is 0.5 above the enemy.
                    if (stuffGenerateor.aliveEnemy[i].position.x < firePosition.position.x + 8)
                    {
                        if (stuffGenerateor.aliveEnemy[i].position.x > firePosition.position.x)
                            return new Vector3(stuffGenerateor.aliveEnemy[i].position.x,
                                stuffGenerateor.aliveEnemy[i].position.y + 0.5f, 0);
                    }
                }
            }
            // Zero doubles as "no target", the same value used as the ready position.
            return Vector3.zero;
        }

        float RangeToTarget()
        {
            return Mathf.Abs(target.x - fireBullet.position.x);
        }
    }
}
