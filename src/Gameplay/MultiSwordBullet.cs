/*
 * A sword bullet that flies along its local direction and deactivates once it is 8 units ahead of
 * the main camera on x. InitBullet must run before the setters or Update, because it caches the
 * transform and the camera and detaches the bullet from its parent.
 */
using UnityEngine;

namespace Gameplay
{
	public class MultiSwordBullet : MoveRotation
	{
		private Transform cameraTrans;

		public void InitBullet()
		{
			base.Awake();
			cameraTrans = Camera.main.transform;
			trans.parent = null;
		}

		protected override void Update()
		{
			base.Update();
			if (trans.position.x > cameraTrans.position.x + 8)
			{
				gameObject.SetActive(false);
			}
		}

		public void SetMoveRotation(Vector3 direction)
		{
			trans.rotation = Quaternion.LookRotation(direction);
			// Turns the look rotation's pitch into a z rotation so the bullet points along the
			// direction in the 2D plane.
			trans.eulerAngles = new Vector3(0, 0, -trans.eulerAngles.x);
		}

        public void SetMoveFrom(Vector3 sourcePosition)
        {
            Vector3 direction = new Vector3(trans.position.x - sourcePosition.x, trans.position.y - sourcePosition.y, 0);
            trans.rotation = Quaternion.LookRotation(direction.normalized);
            trans.eulerAngles = new Vector3(0, 0, -trans.eulerAngles.x);
        }

		public void SetPosition(Vector3 pos)
		{
			trans.position = pos;
		}

		public bool IsObjectActive()
		{
			return gameObject.activeSelf;
		}

		public void ActivateGameObject()
		{
			gameObject.SetActive(true);
		}
	}
}
