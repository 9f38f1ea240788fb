/*
 * The swipe trail's physics body. It is moved through its Rigidbody2D, and every trigger contact
 * raises onHit, makes the stickman attack and vibrates the device.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Gameplay
{
    public class TrailSwipeAttack : MonoBehaviour
    {
        [SerializeField]
        private Rigidbody2D rigid2D;

        public UnityEvent onHit;

        private float speed;

        void OnTriggerEnter2D()
        {
            onHit.Invoke();
            ComponentCacher.Instance.StickmanController.AttackOnSwipe();
            SoundManager.Vibrate();
        }

        public void MoveToPos(Vector3 posVector3)
        {
            // Moves the body through the physics step rather than setting the transform directly.
            rigid2D.MovePosition(posVector3);
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }
    }
}
