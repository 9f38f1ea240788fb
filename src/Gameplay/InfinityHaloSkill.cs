/*
 * While the skill lasts, a halo placed ahead of the player fires pooled light bullets to the
 * right, and the base attack cooldown is shortened. HaloFireCoroutine owns the timing. Every
 * delayFire seconds it launches the first inactive bullet, shows the fire effect with the same
 * index and plays a free audio source. haloDurationLeft is shared with the silence callback, which
 * ends the loop by setting it to zero. Each exit path calls GetSkillData to restore the base
 * attack settings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
	public class InfinityHaloSkill : CharacterSkill
	{
		[SerializeField] private float delayFire;
		[SerializeField] private float offsetFire;
		[SerializeField] private Transform haloEffect;
		[SerializeField] private AudioSource sfxActivateSound;
		[SerializeField] private List<AudioSource> asSFXFire;

		[Header("Override Attack Cooldown")]
		[SerializeField] private float overrideBaseAttackCooldown = 0.2f;

		[SerializeField] private List<MultiSwordBullet> lightBulletPool = new List<MultiSwordBullet>();
		/// <summary>
		/// Indexed in step with lightBulletPool, so it needs at least as many entries as the bullet
		/// pool.
		/// </summary>
		[SerializeField] private List<Transform> listFireEffect = new List<Transform>();

		private float haloDurationLeft;
		private IEnumerator haloCoroutine;

		protected override void Awake()
		{
			base.Awake();
			InitHaloLightBullet();
			GameStateManager.gameStateChanged += GameStateCallback;
			// Detached so the halo stays where it is placed instead of following this object.
			haloEffect.parent = null;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			GameStateManager.gameStateChanged -= GameStateCallback;
		}

		void InitHaloLightBullet()
		{
			for (int i = 0; i < lightBulletPool.Count; i++)
				lightBulletPool[i].InitBullet();
		}

		protected override void OnTriggerSkill()
		{
			if (IsAvailable())
			{
				base.OnTriggerSkill();
				haloCoroutine = HaloFireCoroutine();
				StartCoroutine(haloCoroutine);
				if (SoundManager.soundOn)
					sfxActivateSound.Play();
			}

		}

		IEnumerator HaloFireCoroutine()
		{
			ComponentCacher.Instance.PlayerBaseAttack.OverrideAttackCooldown(overrideBaseAttackCooldown);

			Vector3 playerPos = ComponentCacher.PlayerTrans.position;
			haloEffect.position = new Vector3(playerPos.x + 2f, playerPos.y + 1f, 0f);
			haloEffect.gameObject.SetActive(true);

			haloDurationLeft = duration;

			// With duration 3 and delayFire 0.5, shots are tried at 3, 2.5, 2, 1.5, 1 and 0.5
			// remaining, six in all, and the loop ends when the counter reaches 0.
			while (haloDurationLeft > 0f)
			{
				// If every bullet is still active, this tick fires nothing and only the wait runs.
				for (int i = 0; i < lightBulletPool.Count; i++)
				{
					if (!lightBulletPool[i].gameObject.activeSelf)
					{
						Vector3 movePos = new Vector3(haloEffect.position.x, haloEffect.position.y + Random.Range(-offsetFire, offsetFire), 0f);
						lightBulletPool[i].SetPosition(movePos + Vector3.right);
						lightBulletPool[i].SetMoveRotation(Vector3.right);
						lightBulletPool[i].ActivateGameObject();

						listFireEffect[i].position = movePos;
						listFireEffect[i].gameObject.SetActive(true);
						StickmanController.BladeNumber = Random.Range(1, 3);
						StickmanController.isStrikeHit = true;
						MakeSFXFire();
						break;
					}
				}
				yield return new WaitForSeconds(delayFire);
				// The counter drops by delayFire, not by the real time that passed.
				haloDurationLeft -= delayFire;
			}

			haloEffect.gameObject.SetActive(false);
		}

		protected override void DeactiveSkill()
		{
			base.DeactiveSkill();
			ComponentCacher.Instance.PlayerBaseAttack.GetSkillData();
		}

		void GameStateCallback(GameState state)
		{
			switch (state)
			{
				// LOSE and COMEINPORTAL also hide every bullet; FINISHBOSS leaves bullets that are
				// already in flight.
				case GameState.LOSE:
				case GameState.COMEINPORTAL:
					SuddenInterruptSkill();
					StartCoroutine(DeactivateAllBlade());
					break;
				case GameState.FINISHBOSS:
					SuddenInterruptSkill();
					break;
				default:
					break;
			}
		}

		protected override void SuddenInterruptSkill()
		{
			base.SuddenInterruptSkill();
			playerInput.IsSkillInUse(false, skillNumber);
			if (haloCoroutine != null)
				StopCoroutine(haloCoroutine);

			haloEffect.gameObject.SetActive(false);
			ComponentCacher.Instance.PlayerBaseAttack.GetSkillData();
		}

		IEnumerator DeactivateAllBlade()
		{
			for (int i = 0; i < lightBulletPool.Count; i++)
				lightBulletPool[i].gameObject.SetActive(false);

			yield return new WaitForFixedUpdate();
		}

		void MakeSFXFire()
		{
			if (!SoundManager.soundOn)
				return;

			// Plays the first idle source; if all of them are busy, the shot makes no sound.
			for (int i = 0; i < asSFXFire.Count; i++)
			{
				if (!asSFXFire[i].isPlaying)
				{
					asSFXFire[i].Play(); break;
				}
			}
		}

		protected override void SilentShoutCallback(float duration)
		{
			if (!playerInput.IsUsingSpecificSkill(skillNumber))
				return;

			durationSkillManager.KillCharacterDurationSkill();
			playerInput.IsSkillInUse(false, skillNumber);
			// The coroutine is not stopped here; after its current wait, the loop sees zero, exits
			// and hides the halo.
			haloDurationLeft = 0f;
			ComponentCacher.Instance.PlayerBaseAttack.GetSkillData();
		}
	}
}
