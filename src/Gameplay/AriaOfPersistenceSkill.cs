/*
 * Makes the player invulnerable behind a shield for the skill's duration, while a loop flashes a
 * second weapon on and off to strike. Triggering shows the shield, sets CanBeHit to false and
 * starts the strike coroutine. Three paths end it: the base deactivate, the game-state interrupt
 * for REBORN, COMEINPORTAL and FINISHBOSS, and the silence callback. Each path hides the shield
 * and the weapon and stops the shield audio. The state handler is added in Awake and removed in
 * OnDestroy, so a destroyed skill gets no further state events.
 */
using System.Collections;
using UnityEngine;

namespace Gameplay
{
	public class AriaOfPersistenceSkill : CharacterSkill
	{

		[SerializeField] private PlayerHealth playerHealth;
		[SerializeField] private GameObject shieldEffect;
		[SerializeField] private GameObject dynamicWeapon;
		[SerializeField] private AudioSource sfxMusicShield;
		private IEnumerator dynamicAttackCoroutine;
		[SerializeField] private float delayDynamicAttack = .5f;

		protected override void Awake()
		{
			base.Awake();
			GameStateManager.gameStateChanged += GameStateCallback;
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
				InvokeShieldCoroutine();
			}
		}

		void InvokeShieldCoroutine()
		{
			shieldEffect.SetActive(true);
			// Invulnerability is cleared again on deactivate, on an interrupt and on silence.
			playerComponents.Stat.CanBeHit = false;
			// The handle is kept so StopCoroutine can end this exact loop later; every trigger
			// makes a fresh enumerator.
			dynamicAttackCoroutine = DoDynamicAttack();
			StartCoroutine(dynamicAttackCoroutine);

			if (SoundManager.soundOn)
				sfxMusicShield.Play();
		}

		protected override void DeactiveSkill()
		{
			base.DeactiveSkill();
			shieldEffect.SetActive(false);
			playerComponents.Stat.CanBeHit = true;
			// The stored coroutine is stopped here and on silence.
			StopCoroutine(dynamicAttackCoroutine);
			dynamicWeapon.SetActive(false);
			sfxMusicShield.Stop();
		}

		void GameStateCallback(GameState state)
		{
			switch (state)
			{
				case GameState.REBORN:
				case GameState.COMEINPORTAL:
				case GameState.FINISHBOSS:
					// An interrupt stops the strike loop and, if the shield is up, resets CanBeHit.
					StopAllCoroutines();
					SuddenInterruptSkill();
					break;
				default:
					break;
			}
		}

		protected override void SuddenInterruptSkill()
		{
			// The in-use check runs before IsSkillInUse(false, ...) below clears the flag, so
			// CanBeHit is restored only when this skill was running.
			if (playerInput.IsUsingSpecificSkill(skillNumber))
				playerComponents.Stat.CanBeHit = true;
			base.SuddenInterruptSkill();
			playerInput.IsSkillInUse(false, skillNumber);
			sfxMusicShield.Stop();
			shieldEffect.SetActive(false);
			dynamicWeapon.SetActive(false);
		}

		protected override void SilentShoutCallback(float duration)
		{
			// Silence acts only while this skill is the one in use; otherwise the shield state is
			// left alone.
			if (!playerInput.IsUsingSpecificSkill(skillNumber))
				return;

			durationSkillManager.KillCharacterDurationSkill();
			shieldEffect.SetActive(false);
			playerInput.IsSkillInUse(false, skillNumber);
			playerComponents.Stat.CanBeHit = true;
			StopCoroutine(dynamicAttackCoroutine);
			dynamicWeapon.SetActive(false);
			sfxMusicShield.Stop();
		}

		IEnumerator DoDynamicAttack()
		{
			while (true)
			{
				// The integer overload of Random.Range excludes its upper bound, so BladeNumber is
				// 1 or 2.
				StickmanController.BladeNumber = Random.Range(1, 3);
				StickmanController.isStrikeHit = true;
				dynamicWeapon.gameObject.SetActive(true);
				// Each cycle shows the weapon for 0.2 s and then waits delayDynamicAttack; with
				// the default 0.5, a strike starts every 0.7 s until the coroutine is stopped.
				yield return new WaitForSeconds(0.2f);
				dynamicWeapon.gameObject.SetActive(false);

				yield return new WaitForSeconds(delayDynamicAttack);
			}
		}
	}

}
