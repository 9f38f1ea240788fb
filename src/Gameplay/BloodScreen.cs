/*
 * Flashes a blood image on each player hit. It fades in to 0.9 alpha over 0.1 seconds, then fades
 * out over splashDuration, then hides.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
	public class BloodScreen : MonoBehaviour
	{
		private RectTransform rectTransform;

		private Image image;

		public bool isSmear;

		public float splashDuration;

		private void Awake()
		{
			image = GetComponent<Image>();
			if (isSmear)
			{
				rectTransform = GetComponent<RectTransform>();
			}
			PlayerHealth.playerHit += MakeSplash;
		}

		private void OnDestroy()
		{
			PlayerHealth.playerHit -= MakeSplash;
		}

		public void MakeSplash()
		{
			if (isSmear)
			{
				// Smear variants get a random anchored position within about ±650 by ±350 and a
				// random z rotation on every hit.
				rectTransform.anchoredPosition3D = new Vector3(Random.Range(-650, 650), Random.Range(-350, 350), 0f);
				rectTransform.localEulerAngles = new Vector3(0f, 0f, Random.Range(0, 360));
			}
			image.enabled = true;
			image.DOFade(0.9f, 0.1f).OnComplete(delegate
			{
				image.DOFade(0f, splashDuration).OnComplete(delegate
				{
					image.enabled = false;
				});
			});
		}
	}
}
