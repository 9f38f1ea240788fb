/*
 * Keeps the scene's EventSystem in a static field so any code can switch UI input on or off
 * through Enable. This works only between this object's Awake and OnDestroy.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GameEventSystem : MonoBehaviour
{
    static EventSystem eventSystem;

    public static bool Enable
    {
        get
        {
            return eventSystem.enabled;
        }
        set
        {
            eventSystem.enabled = value;
        }
    }

    void Awake()
    {
        eventSystem = GetComponent<EventSystem>();

        if (eventSystem == null)
        {
            Debug.LogError("Cannot get EventSystem Component!!!");
        }
    }

    private void OnDestroy()
    {
        eventSystem = null;
    }
}
