/*
 * On Start, puts this object's trail renderer on the Main sorting layer at the serialized order,
 * which defaults to 1.
 */
using UnityEngine;

namespace Gameplay
{
    public class TrailRendererLayerSetter : MonoBehaviour
    {
        private TrailRenderer trailRenderer;

        [SerializeField]
        private int sortingOrder = 1;

        void Start()
        {
            trailRenderer = GetComponent<TrailRenderer>();
            trailRenderer.sortingLayerName = "Main";
            trailRenderer.sortingOrder = sortingOrder;
        }
    }
}
