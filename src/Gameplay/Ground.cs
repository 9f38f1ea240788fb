/*
 * Recycles a ground segment. When it falls offsetX behind the camera, it jumps to offsetX past its
 * anchor segment and asks the StuffGenerator to fill the new position. On START or COMEOUTPORTAL,
 * a segment already more than 16 units ahead of the camera gets a single first-generation pass.
 */
using UnityEngine;

namespace Gameplay
{
	public class Ground : MonoBehaviour
	{
		private Transform trans;

		[SerializeField]
		private float offsetX;

		private StuffGenerator stuffGenerator;

		private bool generatedStuff;

		public static float groundHeight = -2.75f;

		public Transform anchore;

		private void Awake()
		{
			trans = base.transform;
			GameStateManager.gameStateChanged += ReceiveGameStateEvent;
		}

		private void OnDestroy()
		{
			GameStateManager.gameStateChanged -= ReceiveGameStateEvent;
		}

		private void Start()
		{
			stuffGenerator = ComponentCacher.Instance.StuffGenerater;
		}

		private void Update()
		{
			if (CheckForPassScreen())
			{
				JumpToBehindCam();
			}
		}

		private bool CheckForPassScreen()
		{
			// Example: with the camera at x 20 and offsetX 30, the segment jumps once its x drops
			// below -10.
			if (trans.position.x < ComponentCacher.CameraTrans.position.x - offsetX)
			{
				return true;
			}
			return false;
		}

		private void JumpToBehindCam()
		{
			generatedStuff = false;
			trans.position = new Vector3(anchore.position.x + offsetX, trans.position.y, 0f);
			if (!generatedStuff)
			{
				StartCoroutine(stuffGenerator.GenerateStuff(trans.position.x));
				generatedStuff = true;
			}
		}

		private void ReceiveGameStateEvent(GameState state)
		{
			switch (state)
			{
			case GameState.START:
				// generatedStuff keeps a later START or COMEOUTPORTAL from running the first
				// generation again for this segment.
				if (trans.position.x > ComponentCacher.CameraTrans.position.x + 16f && !generatedStuff)
				{
					StartCoroutine(stuffGenerator.FirstGenerateStuff(trans.position.x));
					generatedStuff = true;
				}
				break;
			case GameState.COMEOUTPORTAL:
				if (trans.position.x > ComponentCacher.CameraTrans.position.x + 16f && !generatedStuff)
				{
					StartCoroutine(stuffGenerator.FirstGenerateStuff(trans.position.x));
					generatedStuff = true;
				}
				break;
			}
		}
	}
}
