/*
 * Publishes the main canvas's RectTransform as a static Instance from Awake so other code can
 * reach it without a reference; it is null before Awake and after destruction.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Canvas))]
public class GameMainCanvas : MonoBehaviour {

    public static RectTransform Instance
    {
        get;
        private set;
    }	
	
    void Awake()
    {
        Instance = GetComponent<RectTransform>();
        if (Instance == null)
        {
            Debug.LogError("Cannot get Canvas Component");
        }
    }

    private void OnDestroy()
    {
        Instance = null;
    }
}
