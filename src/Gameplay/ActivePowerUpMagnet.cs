/*
 * Turns on the player's magnet effect and gold attraction for a timed span. The span comes from
 * the skill's PowerUpValue when activated, or from the item's value when a MAGNET item is picked
 * up. DurationSkillManager runs the timer and calls Deactivate at the end, which hides the effect
 * and clears the attraction target. A LOSE state interrupts the effect and kills the MAGNET timer.
 * playerGoldManager is set only by the player-spawned event, so that event must come before any
 * activation or pickup.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Gameplay
{
	public class ActivePowerUpMagnet : ActivePowerUp
	{
		[SerializeField]
		private Image imageCooldown;
		[SerializeField]
		private GameObject magnetButton;
		private PlayerGoldManager playerGoldManager;

		private void Awake()
		{
			// Searches the scene only when no manager was assigned in the inspector.
			if (durationSkillManager == null)
			{
				durationSkillManager = (DurationSkillManager)FindObjectOfType(typeof(DurationSkillManager));
			}
		}

		private void Start()
		{
			GameplayItem.gotItem += GotItemCallback;
			GameStateManager.gameStateChanged += GameStateCallback;
			GameStateManager.onPlayerSpawned += OnPlayerSpawned;
		}

		private void OnPlayerSpawned(PlayerComponents playerComponents)
		{
			playerGoldManager = playerComponents.PlayerGoldManager;
		}

		private void OnDestroy()
		{
			GameplayItem.gotItem -= GotItemCallback;
			GameStateManager.gameStateChanged -= GameStateCallback;
			GameStateManager.onPlayerSpawned -= OnPlayerSpawned;
		}

		private void GotItemCallback(EGameplayItem item, float value)
		{
			if (item == EGameplayItem.MAGNET)
			{
				// Same steps as Activate, but the duration is the picked-up item's value.
				playerGoldManager.magnetEffect.SetActive(value: true);
				durationSkillManager.MakeDurationEffect(EGameplayItem.MAGNET, skillIcon, value, Deactivate);
				PlayerGoldManager.InvokeMagetAbility(ComponentCacher.PlayerTrans);
			}
		}

		public override void Activate()
		{
			base.Activate();
			playerGoldManager.magnetEffect.SetActive(value: true);
			durationSkillManager.MakeDurationEffect(EGameplayItem.MAGNET, skillIcon, PowerUpValue, Deactivate);
			PlayerGoldManager.InvokeMagetAbility(ComponentCacher.PlayerTrans);
		}

		public override void Deactivate()
		{
			base.Deactivate();
			playerGoldManager.magnetEffect.SetActive(value: false);
			PlayerGoldManager.InvokeMagetAbility(null);
		}

		public override void SuddenInterrupt()
		{
			base.SuddenInterrupt();
			Deactivate();
			PlayerGoldManager.InvokeMagetAbility(null);
		}

		public override void OnSceneDestroy()
		{
			base.OnSceneDestroy();
			GameplayItem.gotItem -= GotItemCallback;
		}

		private void GameStateCallback(GameState state)
		{
			if (state == GameState.LOSE)
			{
				// SuddenInterrupt deactivates the effect right away, and the MAGNET duration
				// effect is then killed in the duration manager.
				SuddenInterrupt();
				durationSkillManager.KillPowerUpDurationSKill(EGameplayItem.MAGNET);
			}
		}
	}
}
