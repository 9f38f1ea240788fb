/*
 * While the skill is active, the player's normal attack input is replaced with a long blade
 * strike, and the base attack cooldown is shortened. Triggering removes the current attack
 * listener and registers HitLongAttack in its place. Each press checks PlayerBaseAttack's validity
 * test, sets the strike flags, fires the long blade animation and picks the run or jump attack
 * state. The deactivate and silence paths remove the listener and restore the normal one through
 * SetPlayerAttackListener and GetSkillData. The interrupt override removes the listener and
 * restores data but does not re-add the normal listener. COMEINPORTAL and REBORN re-add it
 * afterwards; FINISHBOSS does not.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Gameplay
{
	public class LongBladeSkill : CharacterSkill
	{
		private PlayerBaseAttack playerBaseAttack;
		private PlayerMovement playerMovement;
		private CamFollow camFollow;
		private AudioSource aSFX;

		[Header("Override Attack Cooldown")]
		[SerializeField] private float overrideBaseAttackCooldown = 0.2f;

		public GameObject longWeapon;
		public AnimationEventTrigger animModelStickEvent;
		public List<ParticleSystem> listEffectDir;
		public UnityEvent fireBladeEvent;

		/// <summary>
		/// Hashed once so that SetTrigger and ResetTrigger use the same id.
		/// </summary>
		int longBladeRunAtkClip = Animator.StringToHash("Long Blade Run Atk");
		protected override void Awake()
		{
			base.Awake();
			GetComponents();
			fireBladeEvent.AddListener(FireBlade);
			GameStateManager.gameStateChanged += GameStateCallback;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			GameStateManager.gameStateChanged -= GameStateCallback;
		}

		void GetComponents()
		{
			aSFX = GetComponent<AudioSource>();
			// FindObjectOfType returns the first active loaded instance of the type, so only one
			// PlayerBaseAttack and one PlayerMovement are picked up.
			playerBaseAttack = (PlayerBaseAttack)FindObjectOfType(typeof(PlayerBaseAttack));
			playerMovement = (PlayerMovement)FindObjectOfType(typeof(PlayerMovement));
			camFollow = ComponentCacher.Instance.CamFollow;
		}

		void InitEffectDirt()
		{
			for (int i = 0; i < listEffectDir.Count; i++)
			{
				listEffectDir[i].transform.parent = null;
			}
		}

		protected override void OnTriggerSkill()
		{

			if (IsAvailable())
			{
				base.OnTriggerSkill();
				playerInput.RemoveCharacterAttackListener();
				playerInput.AddCharacterAttackListener(HitLongAttack);
				playerBaseAttack.OverrideAttackCooldown(overrideBaseAttackCooldown);
			}
		}

		void HitLongAttack()
		{
			if (!CheckForValidToHitAttack())
				return;

			StickmanController.BladeNumber = 1;
			StickmanController.isStrikeHit = true;

			stickmanController.anim.SetTrigger(longBladeRunAtkClip);
			if (playerMovement.isGrounded)
				stickmanController.CurrentState = stickmanController.runAttackState;
			else
				stickmanController.CurrentState = stickmanController.jumpAttackState;


			playerBaseAttack.ShowCooldownUI();

			if (SoundManager.soundOn)
				aSFX.Play();
		}

		public void GenerateEffectOnHit()
		{
			// Shake and dirt effects happen only on the ground; airborne hits produce neither.
			if (!playerMovement.isGrounded)
				return;

			
			camFollow.ShakeOnHit();

			// Plays the first particle system that is not already playing; if all of them are
			// busy, no dirt shows.
			for (int i = 0; i < listEffectDir.Count; i++)
			{
				if (!listEffectDir[i].isPlaying)
				{
					listEffectDir[i].Play();
					break;
				}
			}
		}

		bool CheckForValidToHitAttack()
		{
			if (playerBaseAttack.CheckForValidToAttack())
				return true;
			else
				return false;
		}

		protected override void DeactiveSkill()
		{
			base.DeactiveSkill();
			playerInput.RemoveCharacterAttackListener();
			playerBaseAttack.SetPlayerAttackListener();
			playerBaseAttack.GetSkillData();
		}

		void GameStateCallback(GameState state)
		{
			switch (state)
			{
				case GameState.COMEINPORTAL:
					SuddenInterruptSkill();
					playerBaseAttack.SetPlayerAttackListener();
					break;
				case GameState.REBORN:
					SuddenInterruptSkill();
					playerBaseAttack.SetPlayerAttackListener();
					break;
				case GameState.FINISHBOSS:
					SuddenInterruptSkill();
					break;
				case GameState.LOSE:
					// LOSE only clears a pending long blade trigger so the animation does not
					// fire; the skill itself is not interrupted here.
					stickmanController.anim.ResetTrigger(longBladeRunAtkClip);
					break;
				default:
					break;
			}
		}

		protected override void SuddenInterruptSkill()
		{
			base.SuddenInterruptSkill();
			playerInput.IsSkillInUse(false, skillNumber);
			playerInput.RemoveCharacterAttackListener();
			StopAllCoroutines();

			playerBaseAttack.GetSkillData();
		}

		public void FireBlade()
		{
			longWeapon.SetActive(true);
		}

		protected override void SilentShoutCallback(float duration)
		{
			if (!playerInput.IsUsingSpecificSkill(skillNumber))
				return;

			durationSkillManager.KillCharacterDurationSkill();
			playerInput.IsSkillInUse(false, skillNumber);
			playerInput.RemoveCharacterAttackListener();
			playerBaseAttack.SetPlayerAttackListener();
			playerBaseAttack.GetSkillData();
		}
	}
}
