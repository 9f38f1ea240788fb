/*
 * MoveRotation variant that runs the base update, then wraps the light from -offsetScreen back to
 * +offsetScreen in local x, looping it across the screen.
 */
using UnityEngine;

namespace Gameplay
{
	public class PortalLight : MoveRotation
	{
		public float offsetScreen;

		protected override void Update()
		{
			base.Update();
			if (trans.localPosition.x < -offsetScreen)
			{
				trans.localPosition = new Vector3(offsetScreen, trans.localPosition.y, trans.localPosition.z);
			}
		}
	}
}
