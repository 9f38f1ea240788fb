/*
 * On any 2D trigger entry, invokes every configured interaction event; a second set of events runs
 * after a delay requested through InvokeDelayEvent.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Gameplay
{
	public class OnInteractOther : MonoBehaviour
	{
        [SerializeField]
        UnityEvent[] onInteractEvent;

        [SerializeField]
        private UnityEvent[] delayEvent;
 
        void OnTriggerEnter2D ()
		{
            for (int i = 0; i < onInteractEvent.Length; i++)
            {
                onInteractEvent[i].Invoke();
            }
		}

        public void InvokeDelayEvent(float delayTime)
        {
            // Each call schedules its own run, so calling it repeatedly invokes the delayed events
            // repeatedly.
            Invoke("InvokeAllEvent",delayTime);
        }

        private void InvokeAllEvent()
        {
            for (int i = 0; i < delayEvent.Length; i++)
            {
                delayEvent[i].Invoke();
            }
        }
	}
}
