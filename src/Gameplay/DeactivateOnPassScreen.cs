/*
 * Watches this object's x position against the camera and fires offScreenEvent once the object has
 * fallen behind the camera by offScreen units. It also deactivates itself after every scene load.
 * Each enable starts a polling coroutine that checks every 0.2 seconds. The scene-load handler is
 * added in Awake and removed in OnDestroy.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace Gameplay
{
    public class DeactivateOnPassScreen : MonoBehaviour
    {
        public float offScreen;
        private Transform trans;
        public UnityEvent offScreenEvent;
        public bool keepObjectAlive;
        private WaitForSeconds wait;

        private void Awake()
        {
            trans = transform;
            SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;
            wait = new WaitForSeconds(0.2f);
        }

        private void OnDestroy()
        {
            SceneManager.sceneLoaded -= SceneManagerOnSceneLoaded;
        }

        private void SceneManagerOnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
        {
            if (gameObject.activeInHierarchy)
            {
                gameObject.SetActive(false);
            }
        }

        public void KeepGameObjectAlive()
        {
            if (keepObjectAlive)
            {
                // Only acts when keepObjectAlive is set, and even then the scene-load handler
                // hides the object after each load.
                DontDestroyOnLoad(gameObject);
            }
        }

        private void OnEnable()
        {
            StartCoroutine(Deactive());
        }

        IEnumerator Deactive()
        {
            // Example: camera at x=10 and offScreen=12 give a limit of -2, so the event fires once
            // the object's x is at or below -2.
            while (trans.position.x > ComponentCacher.CameraTrans.position.x - offScreen)
            {
                yield return wait;
            }

            offScreenEvent.Invoke();
        }
    }
}
