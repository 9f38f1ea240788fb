/*
 * A pooled enemy projectile built on Trap. It launches at the player with a rigidbody velocity and
 * switches to its explosion visuals when it breaks or hits. It deactivates itself once it falls
 * behind the camera. FireOnPlayer re-enables the child objects that BrokeOnImpact switched off, so
 * one instance can be fired again.
 */
using UnityEngine;
using Common.Pooling;
using Gameplay.Combat;

namespace Gameplay.Combat
{
    public class EnemyProjectile : Trap
    {
        protected Transform trans;
        protected Rigidbody2D rigid2D;

        protected const float offsetX = 10.0f;
        [SerializeField] protected GameObject visualProjectile;
        [SerializeField] protected GameObject explose;
        [SerializeField] protected bool isLookAtTarget;
        [SerializeField] protected float speed = 1.5f;

        /// <summary>
        /// Aim point offset from the player's position. Its z is 0 because it is built from a
        /// Vector2.
        /// </summary>
        public Vector3 offsetPlayerTarget = new Vector2( 3.5f, 0.7f);
        // Awake is called when the script instance is being loaded
        protected override void Awake()
        {
            base.Awake();
            trans = transform;
            rigid2D = GetComponent<Rigidbody2D>();
        }
		
        // Update is called once per frame
        void Update()
        {
            DeActiveOnPassScreen();
        }

        /// <summary>
        /// Call once.
        /// </summary>
        public void LookAtTarget(Vector3 targetPosition)
        {
            
        }

        private void DeActiveOnPassScreen()
        {
            // Deactivates once the projectile is more than offsetX (10) units left of the camera's
            // x.
            if (trans.position.x < ComponentCacher.CameraTrans.position.x - offsetX)
            {
                gameObject.SetActive(false);
            }
        }

        public void FireOnPlayer(Vector3 firePos)
        {
            gameObject.SetActive(true);
            if(trapBody != null)
                trapBody.SetActive(true);
            if(impacter != null)
                impacter.SetActive(true);
            if(visualProjectile != null)
                visualProjectile.SetActive(true);
            if(explose != null)
                explose.SetActive(false);
            trans.position = firePos;
            // The distance is not normalized, so farther targets fly faster. With the player at
            // (10, 0) and firing from (4, 1), this gives (9.5, -0.3); times speed 1.5 that is
            // (14.25, -0.45).
            Vector3 playerDistantionFromEnemy = ComponentCacher.PlayerTrans.position - firePos + offsetPlayerTarget;
            rigid2D.velocity = playerDistantionFromEnemy * speed;
            
            if(isLookAtTarget)
                LookAtTarget(ComponentCacher.PlayerTrans.position);
        }
		
        protected override void OnBroke()
        {
            base.OnBroke();
            BrokeOnImpact();
        }

        protected override void OnImpact()
        {
            // Unlike OnBroke, this does not call the base handler.
            BrokeOnImpact();
        }

        private void BrokeOnImpact()
        {
            // Only motion and visuals stop here. The object stays active until the off-screen
            // check deactivates it.
            rigid2D.velocity = Vector2.zero;
            if(trapBody != null)
                trapBody.SetActive(false);
            if(impacter != null)
                impacter.SetActive(false);
            if(visualProjectile != null)
                visualProjectile.SetActive(false);
            if(explose != null)
                explose.SetActive(true);
        }
    }
}
