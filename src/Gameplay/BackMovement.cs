/*
 * Scrolls a background piece left every frame at currentSpeed. Once it passes -outScreenX, it is
 * moved to the right of an anchor piece, which forms an endless strip. Game state events start it,
 * stop it or ease it to a halt. Speed-change events rescale its speed.
 */
using DG.Tweening;
using UnityEngine;

namespace Gameplay
{
	public class BackMovement : MonoBehaviour
	{
		[SerializeField]
		private Transform transAnchore;

		[SerializeField]
		private float offsetX;

		[SerializeField]
		private float outScreenX;

		[Space(10f)]
		private float baseSpeed;

		[SerializeField]
		private float normalSpeed;

		[SerializeField]
		private float currentSpeed;

		private Transform trans;

		private void Awake()
		{
			trans = base.transform;
			GameStateManager.gameStateChanged += GameStateCallback;
			GameStateManager.speedyChanged += SpeedyChangedCallback;
			// Keeps the original normalSpeed so that later base-speed factors scale from it
			// instead of compounding.
			baseSpeed = normalSpeed;
		}

		private void GameStateCallback(GameState state)
		{
			switch (state) {
			case GameState.START:
				currentSpeed = normalSpeed;
				base.enabled = true;
				break;
			case GameState.LOSE: {
				// On LOSE the speed eases to zero over one second, and only then does the
				// component disable itself.
				DOTween.To(() => {
					return currentSpeed;
				}, delegate(float x) {
					currentSpeed = x;
				}, 0f, 1f).OnComplete(delegate {
					base.enabled = false;
				});
				break;
			}
			case GameState.FINISHBOSS:
				base.enabled = false;
				break;
			case GameState.BOSSEXPLOSE:
				base.enabled = true;
				break;
			case GameState.CLEARSTAGE:
				base.enabled = false;
				break;
			case GameState.COMEOUTPORTAL:
				base.enabled = true;
				break;
			}
		}

		private void SpeedyChangedCallback(float factor, bool baseSpeed)
		{
			// A base change rescales normalSpeed from the original. Otherwise the factor applies
			// only on top of normalSpeed. Example: baseSpeed 4 with base factor 1.5 gives normal
			// 6; a temporary factor 2 then gives 12, and factor 1 returns to 6.
			if (baseSpeed) {
				normalSpeed = this.baseSpeed * factor;
				currentSpeed = normalSpeed;
			}
			else {
				currentSpeed = normalSpeed * factor;
			}
		}

		private void Update()
		{
			trans.Translate(Vector3.left * currentSpeed * Time.deltaTime);
		}

		private void LateUpdate()
		{
			if (trans.localPosition.x < -outScreenX)
			{
				// Places the piece offsetX to the right of the anchor, keeping its y and z.
				trans.localPosition = new Vector3(transAnchore.localPosition.x + offsetX, trans.localPosition.y, trans.localPosition.z);
			}
		}

		private void OnDestroy()
		{
			GameStateManager.gameStateChanged -= GameStateCallback;
			GameStateManager.speedyChanged -= SpeedyChangedCallback;
		}

		private void OnDisable()
		{
			base.enabled = false;
		}
	}
}
