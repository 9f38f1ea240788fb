/*
 * Gives static access to the Camera on this object. The reference is set in Awake and reset to
 * null when the object is destroyed.
 */
using UnityEngine;

public class GameCameraUI : MonoBehaviour
{
    public static Camera CameraUI
    {
        get { return cameraUI; }
    }

    private static Camera cameraUI;

    private void Awake()
    {
        cameraUI = GetComponent<Camera>();
        
        if (cameraUI == null)
            Debug.LogError("Cannot get Camera Component!!!");
    }

    private void OnDestroy()
    {
        cameraUI = null;
    }
}
