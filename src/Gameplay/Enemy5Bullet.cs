/*
 * An enemy bullet with two ways to move. FireOnPlayer sets a rigidbody velocity toward the player.
 * Update also translates it each frame along playerDirection, which stays zero until LookAtPlayer
 * sets it. A break or impact stops the rigidbody and swaps in the explosion visuals, and the
 * bullet deactivates once it falls behind the camera.
 */
using UnityEngine;
using Common.Pooling;

namespace Gameplay
{
	public class Enemy5Bullet : Trap
	{
		Transform trans;
		Rigidbody2D rigid2D;

		private Transform playerTrans;

		/// <summary>
		/// Direction flying from current position to player
		/// </summary>
		private Vector3 playerDirection;

		[SerializeField] private float speed;
		public Vector3 offsetLocal;
		public Vector3 offsetPlayerTarget = new Vector2( 3.5f, 0.7f);
		private const float offsetX = 10.0f;
		[SerializeField] private GameObject visualProjectile;
		[SerializeField] private GameObject explose;
		// Awake is called when the script instance is being loaded
		protected override void Awake()
		{
			base.Awake();
			trans = transform;
			rigid2D = GetComponent<Rigidbody2D>();
			playerTrans = ComponentCacher.PlayerTrans;
		}
		
		// Update is called once per frame
		void Update()
		{
			MoveToPlayer();
			DeActiveOnPassScreen();
		}

		/// <summary>
		/// Call once.
		/// </summary>
		public void LookAtPlayer()
		{
			// Shifts by offsetLocal first, so the aim is measured from the shifted point.
			trans.position = new Vector3(trans.position.x + offsetLocal.x, trans.position.y + offsetLocal.y,
				trans.position.z);
			trans.eulerAngles = Vector3.zero;
			playerDirection = new Vector3(playerTrans.position.x - trans.position.x + offsetPlayerTarget.x
				, playerTrans.position.y - trans.position.y + offsetPlayerTarget.y,
				0);
			// Fixes the length at 5, so travel per second is 5 times speed whatever the distance;
			// speed 2 gives 10 units per second.
			playerDirection = playerDirection.normalized*5f;
			
			gameObject.SetActive(true);
			enabled = true;
		}

		private void MoveToPlayer()
		{
			trans.Translate(playerDirection*speed*Time.deltaTime);
		}

		private void DeActiveOnPassScreen()
		{
			if (trans.position.x < ComponentCacher.CameraTrans.position.x - offsetX)
			{
				gameObject.SetActive(false);
			}
		}

		public void FireOnPlayer(Vector3 firePos)
		{
			gameObject.SetActive(true);
			// These references are used without null checks, so each of them must be assigned.
			trapBody.EnableSoftBody(true);
			impacter.SetActive(true);
			visualProjectile.SetActive(true);
			explose.SetActive(false);
			trans.position = firePos;
			Vector3 playerDistantionFromEnemy = ComponentCacher.PlayerTrans.position - firePos + offsetPlayerTarget;
			// Velocity grows with distance because the offset is not normalized.
			rigid2D.velocity = playerDistantionFromEnemy * speed;
		}
		
		protected override void OnBroke()
		{
			base.OnBroke();
			BrokeOnImpact();
		}

		protected override void OnImpact()
		{
			BrokeOnImpact();
		}

		private void BrokeOnImpact()
		{
			rigid2D.velocity = Vector2.zero;
			// The bullet itself stays active until the off-screen check deactivates it.
			trapBody.EnableSoftBody(false);
			impacter.SetActive(false);
			visualProjectile.SetActive(false);
			explose.SetActive(true);
		}


	}
}
