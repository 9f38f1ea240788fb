/*
 * Moves one pooled blade from above the camera until it passes groundY, then shakes the camera,
 * asks the owning skill for a landing effect and stops moving; a separate coroutine hides the
 * blade once it falls behind the camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Gameplay
{
    public class FallBlade : MonoBehaviour
    {
        public float fallSpeed;
        public float groundY;
        private Transform trans;
        private Transform cameraTrans;
        private CamFollow camFollow;
        private BoxCollider2D box2D;
        private BigBladeFallSkill bigBladeSkill;

        
        public void CacheComponent(BigBladeFallSkill bigBladeSkill)
        {
            this.bigBladeSkill = bigBladeSkill;
            trans = transform;
            cameraTrans = ComponentCacher.CameraTrans;
            camFollow = ComponentCacher.Instance.CamFollow;
            box2D = GetComponent<BoxCollider2D>();
            trans.parent = null;
        }

        void Update()
        {
            // Translate defaults to local space, so the prefab's rotation decides which way right
            // points, while the landing test uses world y.
            trans.Translate(Vector3.right * fallSpeed * Time.deltaTime);
            if (trans.position.y < groundY)
            {
                camFollow.ShakeOnHit();
                bigBladeSkill.GenerateDirEffect(trans.position.x);
                // Disabling this component stops Update, but the collider stays on for 0.1 s more
                // and the pass-screen coroutine keeps running.
                Invoke("DeactiveBox2D", 0.1f);
                this.enabled = false;
            }
        }

        void DeactiveBox2D()
        {
            box2D.enabled = false;
        }

        void OnEnable()
        {
            // FallDown enables the object and then the component, and OnEnable fires on whichever
            // of them makes the component active, so one watcher starts per drop.
            StartCoroutine(DeactiveOnPassScreen());
        }

        IEnumerator DeactiveOnPassScreen()
        {
            while (trans.position.x > cameraTrans.position.x - ComponentCacher.outScreenOffset)
            {
                yield return new WaitForSeconds(0.3f);
            }
            gameObject.SetActive(false);
        }

        public void FallDown()
        {
            trans.position = new Vector3(cameraTrans.position.x + 3f, cameraTrans.position.y + 5f, 0f);
            // Random.Range with ints excludes the upper bound, so this picks 1 or 2.
            StickmanController.BladeNumber = Random.Range(1, 3);
            StickmanController.isStrikeHit = true;
            gameObject.SetActive(true);
            this.enabled = true;
            box2D.enabled = true;
        }
    }
}
