/*
 * Runs the jetpack power-up. Once armed, it waits for the game state to become START, then locks
 * player control, stops hits from registering, raises game speed by speedFactor, and switches the
 * stickman into a fly state until the player's x position reaches PowerUpValue. SetActiveTheSkill
 * starts caching player components and subscribes to state changes. Activate launches DoJetpack,
 * which finishes through StopFlying and then Deactivate. Deactivate and SuddenInterrupt both
 * restore speed factor 1, hand back control and end flight. Only Deactivate also restores hit
 * listening and destroys the effect and this object.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Gameplay
{
	public class ActivePowerUpJetpack : ActivePowerUp, IActivePowerUpSkill
	{
		private Transform playerTransform;
		private GameStateManager gameStateManager;
		private PlayerHealth playerHealth;
		private PlayerInput playerInput;
		private StickmanController stickmanController;

		public Transform jetpackEffect;
		public float speedFactor;
		private AudioSource asSFXJetpack;

		public override void SetActiveTheSkill(PowerUpManager powerUpManager)
		{
			base.SetActiveTheSkill(powerUpManager);
			// The references this caches are read by DoJetpack and Deactivate without null checks,
			// so caching must finish before those run.
			StartCoroutine(CacheComponent());
			GameStateManager.gameStateChanged += GameStateCallback;
			asSFXJetpack = GetComponent<AudioSource>();
		}

		public override void Activate()
		{
			base.Activate();
			StartCoroutine(DoJetpack());
		}

		private void ShowJetpackEffect()
		{
			jetpackEffect.parent = playerTransform;
			// Heroes 2 and 5 get their own anchor offsets for the effect relative to the player.
			// Every other hero shares the default.
			if (ScriptableObjectData.GameplayConstructor.HeroID == 2)
			{
				jetpackEffect.localPosition = new Vector3(1.409f, 0.159f, 0);
			}
			else if (ScriptableObjectData.GameplayConstructor.HeroID == 5)
			{
				jetpackEffect.localPosition = new Vector3(1f, 0.6f, 0);
			}
			else
			{
				jetpackEffect.localPosition = new Vector3(1f, 0.75f, 0);
			}
			jetpackEffect.gameObject.SetActive(true);
			if (SoundManager.soundOn)
			{
				asSFXJetpack.Play();
			}
		}

		public override void Deactivate()
		{
			base.Deactivate();
			stickmanController.EndFlyState();
			GameStateManager.gameStateChanged -= GameStateCallback;
			playerHealth.SetPlayerHitListener();
			gameStateManager.InvokeSpeedyEvent(1f, false);
			// Passes true, the opposite of the false that LockPlayerController passes, to give
			// control back.
			playerInput.SetLockControl(true);
			UnityEngine.Object.Destroy(jetpackEffect.gameObject);
			UnityEngine.Object.Destroy(gameObject);
		}

		public override void SuddenInterrupt()
		{
			base.SuddenInterrupt();
			playerInput.SetLockControl(true);
			gameStateManager.InvokeSpeedyEvent(1f, false);
			GameStateManager.gameStateChanged -= GameStateCallback;
			stickmanController.EndFlyState();
		}

		public override void OnSceneDestroy()
		{
			base.OnSceneDestroy();
			GameStateManager.gameStateChanged -= GameStateCallback;
		}

		private IEnumerator CacheComponent()
		{
			// Polls every half second until the stickman controller exists. The other references
			// are taken only after that, so they stay null until then.
			while (stickmanController == null)
			{
				yield return new WaitForSeconds(0.5f);
				stickmanController = ComponentCacher.Instance.StickmanController;
			}
			gameStateManager = ComponentCacher.Instance.GameStateManager;
			playerHealth = ComponentCacher.Instance.PlayerHealth;
			playerTransform = ComponentCacher.PlayerTrans;
			playerInput = ComponentCacher.Instance.PlayerInput;
		}

		public void GameStateCallback(GameState state)
		{
			if (state == GameState.START)
			{
				Activate();
			}
		}

		private IEnumerator DoJetpack()
		{
			yield return new WaitForFixedUpdate();
			LockPlayerController();
			yield return new WaitForSeconds(0.5f);
			playerHealth.UnsetPlayerHitListener();
			StickmanController.BladeNumber = 1;
			gameStateManager.InvokeSpeedyEvent(speedFactor, false);
			MakePlayerFly();
			// Flight ends by distance, not time: it stops once the player's world x reaches
			// PowerUpValue, checked every physics step.
			while (playerTransform.position.x < PowerUpValue)
			{
				yield return new WaitForFixedUpdate();
			}
			StopFlying();
		}

		private void LockPlayerController()
		{
			stickmanController.CurrentState = stickmanController.noneState;
			playerInput.SetLockControl(false);
		}

		private void MakePlayerFly()
		{
			ShowJetpackEffect();
			stickmanController.ToFlyState();
			PlayerGoldManager.InvokeMagetAbility(ComponentCacher.PlayerTrans);
		}

		private void StopFlying()
		{
			Deactivate();
			asSFXJetpack.Stop();
			stickmanController.ExploseOnEndSkill();
			PlayerGoldManager.InvokeMagetAbility(null);
		}
	}
}
