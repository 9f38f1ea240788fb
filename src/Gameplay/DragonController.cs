/*
 * Flies a dragon around points near the camera. ActivateDragon runs a scripted entry with Update
 * disabled, then re-enables the component so Update roams between random points. DeactivateDragon
 * runs an exit path and finally deactivates the object. Both coroutines and Update share target
 * and currentSpeed, and each coroutine cancels the other so that only one drives them. Init must
 * run first, because every move reads the transforms it caches.
 */
using System.Collections;
using UnityEngine;

namespace Gameplay
{
	public class DragonController : MonoBehaviour
	{
		private float currentSpeed;
		private Transform trans;
		private Vector3 target;
		private Transform camTrans;
		private IEnumerator appearCoroutine;
		private IEnumerator disappearCoroutine;

		[SerializeField] private float disapearY;
		[SerializeField] private float flySpeed = 3f;
		[SerializeField] private float currentRotateSpeed = 10f;
		[SerializeField] private float timeToReachTarget = 0.5f;

		public void Init()
		{
			trans = transform;
			camTrans = ComponentCacher.CameraTrans;
			// Detaching lets the dragon move in world space, independent of its owner.
			trans.parent = null;
			GetComponentInChildren<TrailRenderer>().sortingLayerName = "Main";
			GetComponentInChildren<TrailRenderer>().sortingOrder = 2;
		}

		public void ActivateDragon()
		{
			if (disappearCoroutine != null)
				StopCoroutine(disappearCoroutine);
			
			gameObject.SetActive(true);
			appearCoroutine = DoDragonAppearCoroutine();
			StartCoroutine(appearCoroutine);
		}

		IEnumerator DoDragonAppearCoroutine()
		{
			// Disabling the component stops Update, so only this coroutine moves the dragon.
			enabled = false;
			// flySpeed is replaced on every activation with 45% of the player's current speed.
			flySpeed = ComponentCacher.Instance.PlayerMovement.currentSpeed * 0.45f;
			
			trans.position = new Vector3(camTrans.position.x - 7f, disapearY / 1.3f, 0f);
			target = new Vector3(camTrans.position.x + 10f, -disapearY / 4f, 0f);
			currentSpeed = 30f;

			while (RangeToTarget() > 0.5f)
			{
				MoveToTarget();
				yield return null;
			}

			FindTarget();
			enabled = true;
			appearCoroutine = null;
		}

		public void DeactivateDragon()
		{
			// Unity cannot start a coroutine on an inactive object, and a hidden dragon has no
			// exit to play.
			if (!gameObject.activeSelf)
				return;

			if (appearCoroutine != null)
				StopCoroutine(appearCoroutine);
			
			disappearCoroutine = DoDragonDisapearCoroutine();
			StartCoroutine(disappearCoroutine);
		}

		IEnumerator DoDragonDisapearCoroutine()
		{
			enabled = false;
			target = new Vector3(camTrans.position.x, -disapearY / 4f, 0f);
			// Speed scales with distance, so MoveTowards closes any gap in about 1/flySpeed
			// seconds; with flySpeed 3, that is about 0.33 s.
			currentSpeed = flySpeed * RangeToTarget();

			while (RangeToTarget() > 0.3f)
			{
				MoveToTarget();
				yield return null;
			}

			target = new Vector3(camTrans.position.x+20f, disapearY, 0f);
			currentSpeed = 25f;

			while (RangeToTarget() > 0.3f)
			{
				MoveToTarget();
				yield return null;
			}

			yield return new WaitForSeconds(1f);
			enabled = true;
			gameObject.SetActive(false);
			disappearCoroutine = null;
		}

		void Update()
		{
			LookAtPos();

			// Translate moves along local right, which is the facing that LookAtPos sets; rotation
			// eases in through Slerp, so the path curves toward the target.
			trans.Translate(Vector3.right * currentSpeed * Time.deltaTime);

			if (RangeToTarget() < 0.5f)
			{
				FindTarget(); return;
			}

			timeToReachTarget -= Time.deltaTime;
			// If the target is not reached within 0.5 s, a new one is chosen rather than circling
			// the old point.
			if (timeToReachTarget < 0)
				FindTarget();
		}

		void MoveToTarget()
		{
			trans.position = Vector3.MoveTowards(trans.position, target, currentSpeed * Time.deltaTime);
		}

		float RangeToTarget()
		{
			return new Vector3(target.x - trans.position.x, target.y - trans.position.y, 0f).magnitude;
		}

		void FindTarget()
		{
			target = new Vector3(camTrans.position.x+Random.Range(-2f,12f), camTrans.position.y+Random.Range(-3f, 4f), 0f);
			currentSpeed = flySpeed * RangeToTarget();
			timeToReachTarget = .5f;
		}

		void LookAtPos()
		{
			var diff = new Vector3(target.x - trans.position.x, target.y - trans.position.y, 0f);
			// Atan2 gives the heading in degrees about the z axis; a target straight above gives
			// 90.
			var angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
			var angleQuaternion = Quaternion.AngleAxis(angle, Vector3.forward);
			trans.rotation = Quaternion.Slerp(trans.rotation, angleQuaternion, Time.deltaTime * currentRotateSpeed);
		}
	}
}
