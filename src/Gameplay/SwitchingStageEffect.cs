/*
 * Plays the portal stage-switch effect on this object's own camera. COMEINPORTAL fades and
 * stretches two background sprites in over 0.2 seconds and starts flickering between them. When
 * that tween completes, it turns off the background and UI cameras, turns on the lights and raises
 * SWITCHSTAGE. COMEOUTPORTAL restores those cameras and shrinks and fades the sprites out. It then
 * hides the sprites, disables itself and its camera, turns the lights off and stops the flicker
 * that MakeFadeIn stored in switchingCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Gameplay
{
	public class SwitchingStageEffect : MonoBehaviour
	{
		private Camera cam = new Camera();

		public float switchingTime = 0.1f;

		public Transform back1Trans;

		public Transform back2Trans;

		public float speed;

		public float outScreen;

		public float offset;

		private SpriteRenderer sprite1;

		private SpriteRenderer sprite2;

		private GameStateManager gameStateManager;

		public List<GameObject> listLight;

		public Camera camUI;

		private IEnumerator switchingCoroutine;

		private void Awake()
		{
			sprite1 = back1Trans.GetComponent<SpriteRenderer>();
			sprite2 = back2Trans.GetComponent<SpriteRenderer>();
			cam = GetComponent<Camera>();
			GameStateManager.gameStateChanged += GameStateCallback;
		}

		private void OnDestroy()
		{
			GameStateManager.gameStateChanged -= GameStateCallback;
		}

		private void Start()
		{
			gameStateManager = ComponentCacher.Instance.GameStateManager;
		}

		private void GameStateCallback(GameState state)
		{
			switch (state) {
			case GameState.COMEINPORTAL:
				MakeFadeIn();
				break;
			case GameState.COMEOUTPORTAL:
				MakeFadeOut();
				break;
			}
		}

		private void MakeFadeIn()
		{
			cam.enabled = true;
			// Zero-duration tweens set alpha and y scale to 0 at once, so the 0.2-second tweens
			// below grow from nothing.
			sprite1.DOFade(0f, 0f);
			sprite2.DOFade(0f, 0f);
			back1Trans.DOScaleY(0f, 0f);
			back2Trans.DOScaleY(0f, 0f);
			back1Trans.gameObject.SetActive(value: true);
			back2Trans.gameObject.SetActive(value: true);
			base.enabled = true;
			sprite1.DOFade(1f, 0.2f);
			sprite2.DOFade(1f, 0.2f);
			back1Trans.DOScaleY(1f, 0.2f);
			back2Trans.DOScaleY(1f, 0.2f).OnComplete(delegate
			{
				// Any exception from the camera and light switch is swallowed, so SWITCHSTAGE is
				// raised either way.
				try
				{
					GameInit.Instance.BackgroundManager.SetActivitiveCameraComponent(value: false);
					camUI.enabled = false;
					for (int i = 0; i < listLight.Count; i++)
					{
						listLight[i].SetActive(value: true);
					}
				}
				catch
				{
				}
				gameStateManager.InvokeGameStateEvent(GameState.SWITCHSTAGE);
			});
			switchingCoroutine = SwitchSprite();
			StartCoroutine(switchingCoroutine);
		}

		private IEnumerator SwitchSprite()
		{
			// Alternates the two backgrounds every switchingTime seconds until MakeFadeOut stops
			// the coroutine.
			while (true)
			{
				back1Trans.gameObject.SetActive(value: true);
				back2Trans.gameObject.SetActive(value: false);
				yield return new WaitForSeconds(switchingTime);
				back2Trans.gameObject.SetActive(value: true);
				back1Trans.gameObject.SetActive(value: false);
				yield return new WaitForSeconds(switchingTime);
			}
		}

		private void MakeFadeOut()
		{
			GameInit.Instance.BackgroundManager.SetActivitiveCameraComponent(value: true);
			camUI.enabled = true;
			sprite1.DOFade(0f, 0.2f);
			sprite2.DOFade(0f, 0.2f);
			back1Trans.DOScaleY(0f, 0.2f);
			back2Trans.DOScaleY(0f, 0.2f).OnComplete(delegate
			{
				back1Trans.gameObject.SetActive(value: false);
				back2Trans.gameObject.SetActive(value: false);
				base.enabled = false;
				cam.enabled = false;
				for (int i = 0; i < listLight.Count; i++)
				{
					listLight[i].SetActive(value: false);
				}
				// switchingCoroutine is set only in MakeFadeIn, so a fade-in must have run before
				// this fade-out completes.
				StopCoroutine(switchingCoroutine);
			});
		}
	}
}
