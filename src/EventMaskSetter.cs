/*
 * On Awake, zeroes the event mask of each active camera, so none of them sends mouse events.
 */
using UnityEngine;

public class EventMaskSetter : MonoBehaviour
{	
	public void Awake ()
	{
		Camera[] cameras = FindObjectsOfType(typeof(Camera)) as Camera[];
		for (int i = 0; i < cameras.Length; i++)
		{
			cameras[i].eventMask = 0;
		}
	}
}
