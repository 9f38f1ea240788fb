/*
 * Every frame, moves the object in its own local space along moveRotation scaled by moveSpeed;
 * subclasses reuse the cached transform.
 */
using UnityEngine;

namespace Gameplay
{
	public class MoveRotation : MonoBehaviour
	{
		public float moveSpeed;
		public Vector3 moveRotation;

		protected Transform trans;

		protected virtual void Awake()
		{
			trans = transform;
		}

		protected virtual void Update()
		{
			trans.Translate(moveRotation * moveSpeed * Time.deltaTime);
		}
	}
}
