/*
 * Lets any code switch UI input on or off through the EventSystem on this object. The reference is
 * set in Awake and cleared on destroy, so Enable throws if it is used before Awake or after
 * destruction.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Publish.Common
{
    public class CanvasEventSystem : MonoBehaviour
    {
        private static EventSystem eventSystem;

        public static bool Enable
        {
            get { return eventSystem.enabled; }
            set { eventSystem.enabled = value; }
        }
        private void Awake()
        {
            eventSystem = GetComponent<EventSystem>();
            
            if (eventSystem == null)
                Debug.LogError("Cannot get EventSystem Component!!!");
        }

        private void OnDestroy()
        {
            eventSystem = null;
        }

    }
}
