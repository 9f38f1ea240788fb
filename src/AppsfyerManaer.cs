/*
 * Configures and starts the AppsFlyer SDK in Start, and keeps this object alive across scene
 * loads.
 */
using UnityEngine;

public class AppsfyerManaer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this);
        AppsFlyer.setAppsFlyerKey("APPSFLYER_DEV_KEY_PLACEHOLDER");
        AppsFlyer.setAppID("com.pelvetro.StickmanRevenge");
        AppsFlyer.init("APPSFLYER_DEV_KEY_PLACEHOLDER");
    }
}
