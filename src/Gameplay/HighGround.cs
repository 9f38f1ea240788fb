/*
 * A raised platform that persists across scene loads and makes its collider solid only while the
 * player is above it. Each frame it compares the player's y plus 0.1 against a band of ±0.3 around
 * the platform's y, recorded on enable. Above the band the collider is on, below it the collider
 * is off, and inside it nothing changes. The platform deactivates when it falls behind the camera,
 * on portal entry, or in any scene other than Gameplay. LOSE stops its updates with the collider
 * off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Gameplay
{
	public class HighGround : MonoBehaviour
	{
		private Transform stickTransform;
		private Transform transCam;
		private Transform trans;

		[SerializeField]
		private BoxCollider2D box2D;

		private float heroY;
		private float maxPosY;
		private float minPosY;

		private void Awake()
		{
			Object.DontDestroyOnLoad(base.gameObject);
			trans = base.transform;
			SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;
			GameStateManager.gameStateChanged += GameStateCallback;
		}

		private void SceneManagerOnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
		{
			if (string.Equals(scene.name, "Gameplay"))
			{
				// Taken off first, so the handler Awake added in this load is not doubled.
				GameStateManager.gameStateChanged -= GameStateCallback;
				GameStateManager.gameStateChanged += GameStateCallback;
				return;
			}
			GameStateManager.gameStateChanged -= GameStateCallback;
			if (base.gameObject.activeInHierarchy)
			{
				base.gameObject.SetActive(value: false);
			}
		}

		private void OnEnable()
		{
			// The band is recorded at enable time, so a platform moved afterwards keeps its old
			// band.
			maxPosY = trans.position.y + 0.3f;
			minPosY = trans.position.y - 0.3f;
		}

		private void GameStateCallback(GameState gameState)
		{
			switch (gameState)
			{
			case GameState.START:
				base.enabled = true;
				break;
			case GameState.LOSE:
				base.enabled = false;
				box2D.enabled = false;
				break;
			case GameState.COMEINPORTAL:
				base.gameObject.SetActive(value: false);
				break;
			}
		}

		private void Update()
		{
			heroY = ComponentCacher.PlayerTrans.position.y + 0.1f;
			// Example: a platform at y 1 gives a band of 0.7 to 1.3. Player y 1.25 becomes 1.35
			// and turns the collider on; player y 0.5 becomes 0.6 and turns it off.
			if (heroY > maxPosY)
			{
				box2D.enabled = true;
			}
			else if (heroY < minPosY)
			{
				box2D.enabled = false;
			}
			DeactiveOnPassScreen();
		}

		private void DeactiveOnPassScreen()
		{
			if (trans.position.x < ComponentCacher.CameraTrans.position.x - ComponentCacher.outScreenOffset)
			{
				base.gameObject.SetActive(value: false);
			}
		}
	}
}
