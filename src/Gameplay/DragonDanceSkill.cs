/*
 * Sends two dragons flying while the skill lasts and marks the player's strike as hitting. Awake
 * calls Init on both dragons, so their cached transforms exist before any activation. The base
 * deactivate, the LOSE, COMEINPORTAL and FINISHBOSS states, and the silence callback each clear
 * isStrikeHit and send both dragons away through DeactivateDragon.
 */
using UnityEngine;

namespace Gameplay
{
	public class DragonDanceSkill : CharacterSkill
	{
		public PlayerHealth playerHealth;

		[SerializeField] private DragonController dragon1;
		[SerializeField] private DragonController dragon2;
		[SerializeField] private AudioSource asSFXDragon;

		protected override void Awake()
		{
			base.Awake();
			GameStateManager.gameStateChanged += GameStateCallback;
			dragon1.Init();
			dragon2.Init();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			GameStateManager.gameStateChanged -= GameStateCallback;
		}

		protected override void OnTriggerSkill()
		{
			if (IsAvailable())
			{
				base.OnTriggerSkill();
				InvokeDragons();

				if (SoundManager.soundOn)
					asSFXDragon.Play();

			}
		}

		void InvokeDragons()
		{
			StickmanController.isStrikeHit = true;
			dragon1.ActivateDragon();
			dragon2.ActivateDragon();
		}

		protected override void DeactiveSkill()
		{
			base.DeactiveSkill();
			dragon1.DeactivateDragon();
			dragon2.DeactivateDragon();
			StickmanController.isStrikeHit = false;
		}

		void GameStateCallback(GameState state)
		{
			switch (state)
			{
				case GameState.LOSE:
				case GameState.COMEINPORTAL:
				case GameState.FINISHBOSS:
					StopAllCoroutines();
					SuddenInterruptSkill();
					// DeactivateDragon returns at once for a dragon that is already inactive, so
					// this can run even when the skill was not in use.
					dragon1.DeactivateDragon();
					dragon2.DeactivateDragon();
					break;
				default:
					break;
			}
		}

		protected override void SuddenInterruptSkill()
		{
			base.SuddenInterruptSkill();
			StickmanController.isStrikeHit = false;
		}

		protected override void SilentShoutCallback(float duration)
		{
			if (!playerInput.IsUsingSpecificSkill(skillNumber))
				return;

			durationSkillManager.KillCharacterDurationSkill();
			dragon1.DeactivateDragon();
			dragon2.DeactivateDragon();
			playerInput.IsSkillInUse(false, skillNumber);
			StickmanController.isStrikeHit = false;
		}
	}
}
