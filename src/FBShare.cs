/*
 * Exposes ShareFacebook for UI hooks. Calling it has no effect.
 */
using Facebook.Unity;
using Publish;
using UnityEngine;
using UnityEngine.UI;

public class FBShare : MonoBehaviour
{
    public void ShareFacebook()
    {
    }
}
