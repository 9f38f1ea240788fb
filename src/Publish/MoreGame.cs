/*
 * Holds a serialized CanvasAsset reference for a more-games entry point. Start and ShowMoreGame
 * have empty bodies.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Publish
{
    public class MoreGame : MonoBehaviour
    {
        [SerializeField] private CanvasAsset canvasAsset;

        // Start is called before the first frame update
        void Start()
        {
        }

        public void ShowMoreGame()
        {
        }
    }
}
