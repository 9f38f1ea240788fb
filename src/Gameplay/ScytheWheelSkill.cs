/*
 * While the skill is active, melee damage is swapped for thrown scythe wheels. Activation disables
 * the weapon collider and adds fireBladeEvent to the animation's damage events, so each attack
 * animation's damage moment calls FireScytheWheel instead of hitting with the blade. Each wheel
 * taken from the pool flies right until it is 8 units past the camera and pauses 0.5 s. It then
 * homes back toward the player and returns to the pool by deactivating. Every exit path undoes the
 * swap and restores attack data; the game-state paths also hide every wheel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Gameplay
{
	public class ScytheWheelSkill : CharacterSkill
	{
		public float bladeSpeed;
		private Transform playerTrans;
		private Transform transCam;
		public BoxCollider2D weaponBox2D;
		public AnimationEventTrigger animModelStickEvent;
		[SerializeField] private List<Transform> wheelPool;

		[SerializeField] private AudioSource asSFXWheel;

		public UnityEvent fireBladeEvent;
		private Vector3 moveTarget;

		[Header("Override Attack Cooldown")]
		[SerializeField] private float overrideBaseAttackCooldown = 0.2f;

		protected override void Awake()
		{
			base.Awake();
			GetComponents();
			fireBladeEvent.AddListener(FireScytheWheel);
			GenerateScytheBullet();
			GameStateManager.gameStateChanged += GameStateCallback;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			GameStateManager.gameStateChanged -= GameStateCallback;
		}

		void GetComponents()
		{
			playerTrans = stickmanController.transform;
			transCam = Camera.main.transform;
		}

		void GenerateScytheBullet()
		{
			// Wheels are detached so they fly in world space; this also makes their localPosition
			// equal to their world position later on.
			for (int i = 0; i < wheelPool.Count; i++)
				wheelPool[i].parent = null;
		}

		protected override void OnTriggerSkill()
		{
			if (IsAvailable())
			{
				base.OnTriggerSkill();
				ActivateScytheWheel();
			}
		}

		void ActivateScytheWheel()
		{
			InactiveNornalAttackEvent();
			ComponentCacher.Instance.PlayerBaseAttack.OverrideAttackCooldown(overrideBaseAttackCooldown);
		}

		protected override void DeactiveSkill()
		{
			base.DeactiveSkill();
			ComponentCacher.Instance.PlayerBaseAttack.GetSkillData();
			ReactiveNormalAttackEvent();
			StickmanController.isStrikeHit = false;
		}

		void GameStateCallback(GameState state)
		{
			switch (state)
			{
				case GameState.COMEINPORTAL:
					SuddenInterruptSkill();
					DeactiveAllBlade();
					break;
				case GameState.FINISHBOSS:
					SuddenInterruptSkill();
					DeactiveAllBlade();
					break;
				case GameState.REBORN:
					SuddenInterruptSkill();
					DeactiveAllBlade();
					break;
				default:
					break;
			}
		}

		void InactiveNornalAttackEvent()
		{
			weaponBox2D.enabled = false;
			// Paired with the Remove in ReactiveNormalAttackEvent, which the deactivate, interrupt
			// and silence paths all call.
			animModelStickEvent.makeDamageEvents.Add(fireBladeEvent);
		}

		void ReactiveNormalAttackEvent()
		{
			weaponBox2D.enabled = true;
			animModelStickEvent.makeDamageEvents.Remove(fireBladeEvent);
		}

		protected override void SuddenInterruptSkill()
		{
			base.SuddenInterruptSkill();
			// Stops the flight coroutine of every wheel; the game-state handler then hides wheels
			// left mid-air through DeactiveAllBlade.
			StopAllCoroutines();
			ReactiveNormalAttackEvent();
			playerInput.IsSkillInUse(false, skillNumber);
			ComponentCacher.Instance.PlayerBaseAttack.GetSkillData();
		}

		void DeactiveAllBlade()
		{
			for (int i = 0; i < wheelPool.Count; i++)
				wheelPool[i].gameObject.SetActive(false);

		}

		public void FireScytheWheel()
		{
			// Takes the first inactive wheel; if all wheels are in flight, none is thrown, but the
			// sound still plays.
			for (int i = 0; i < wheelPool.Count; i++)
			{
				if (!wheelPool[i].gameObject.activeSelf)
				{
					wheelPool[i].position = new Vector3(playerTrans.position.x + 1f, playerTrans.position.y + 1f, 0f);
					wheelPool[i].gameObject.SetActive(true);
					StartCoroutine(HorizontalMoveBlade(wheelPool[i]));
					StickmanController.BladeNumber = Random.Range(1, 3);
					StickmanController.isStrikeHit = true;
					break;
				}
			}

			if (SoundManager.soundOn)
				asSFXWheel.Play();

		}

		IEnumerator HorizontalMoveBlade(Transform blade)
		{
			// With the camera at x 20, the wheel travels right at bladeSpeed units per second
			// until its x reaches 28.
			while (blade.position.x < transCam.position.x + 8f)
			{
				blade.Translate(Vector3.right * bladeSpeed * Time.deltaTime);
				yield return null;
			}
			yield return new WaitForSeconds(0.5f);
			moveTarget = new Vector3(playerTrans.localPosition.x, playerTrans.localPosition.y + 1f, 10f);
			// The target is re-read each frame, so the wheel follows a moving player. It returns
			// at half bladeSpeed while drifting down one unit per second, and the loop ends only
			// once its x is within 0.2 of the target.
			while (Mathf.Abs(moveTarget.x - blade.localPosition.x) > 0.2f)
			{
				blade.localPosition = Vector3.MoveTowards(blade.localPosition, moveTarget, bladeSpeed * 0.5f * Time.deltaTime);
				blade.Translate(Vector3.down * Time.deltaTime);

				moveTarget = new Vector3(playerTrans.localPosition.x, playerTrans.localPosition.y + 1f, 10f);

				yield return null;
			}
			blade.gameObject.SetActive(false);
		}

		protected override void SilentShoutCallback(float duration)
		{
			if (!playerInput.IsUsingSpecificSkill(skillNumber))
				return;

			// Wheels in flight are not stopped here; they finish their path and deactivate
			// themselves.
			durationSkillManager.KillCharacterDurationSkill();
			playerInput.IsSkillInUse(false, skillNumber);
			ComponentCacher.Instance.PlayerBaseAttack.GetSkillData();
			ReactiveNormalAttackEvent();
		}
	}
}
