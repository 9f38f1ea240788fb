/*
 * Plays a multi-kill banner. The image fades in over 0.2 seconds while shrinking to scale 1, then
 * fades out over 1 second. After that its scale is set to 1.2 for the next pop and it hides.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
	public class MultiKillScreen : MonoBehaviour
	{
		private Image image;
		private RectTransform rectTrans;
		public string audioName;

		private void Awake()
		{
			image = GetComponent<Image>();
			rectTrans = GetComponent<RectTransform>();
		}

		public void MakeEffect()
		{
			image.enabled = true;
			image.DOFade(1f, 0.2f).OnComplete(delegate
			{
				image.DOFade(0f, 1f).OnComplete(delegate
				{
					rectTrans.localScale = Vector3.one * 1.2f;
					image.enabled = false;
				});
			});
			rectTrans.DOScale(1f, 0.1f);
		}
	}
}
