/*
 * Drives one bomb that can be knocked back. While active it threatens through playerImpacter and
 * its body; once the body is impacted it switches to enemyImpacter and flies right at
 * throwBackSpeed. A hit on either impacter makes it explode, hide, shake the camera and disable
 * itself two seconds later. Update disables it at once when it drifts more than 10 units sideways
 * from the followed camera. Awake subscribes the handlers once, and OnEnable restores the starting
 * setup each time the object is reactivated.
 */
using Gameplay.Combat;
using UnityEngine;

namespace Gameplay
{
    public class BomBoss3 : MonoBehaviour
    {
        [SerializeField]
        GameObject visual;
        [SerializeField]
        Gameplay.Combat.SkillImpacter playerImpacter;
        [SerializeField]
        Gameplay.Combat.SkillImpacter enemyImpacter;
        [SerializeField]
        Gameplay.Combat.BodyImpacter body;
        [SerializeField]
        ParticleSystem fxExplose;
        Transform trans;
        Rigidbody2D rigid2D;
        Transform camTrans;
        [SerializeField]
        float throwBackSpeed = 30;

        void Awake()
        {
            trans = transform;
            rigid2D = GetComponent<Rigidbody2D>();
            playerImpacter.onImpact += OnImpactPlayer;
            enemyImpacter.onImpact += OnImpactEnemy;
            body.onImpacted += OnBodyImpacted;
            camTrans = ComponentCacher.Instance.CamFollow.transform;
        }

        /// <summary>
        /// Runs after Awake on first activation, so rigid2D is already cached. It undoes the
        /// collider and visual changes made by OnBodyImpacted and MakeExploseEffect.
        /// </summary>
        void OnEnable()
        {
            visual.SetActive(true);
            body.SetActive(true);
            playerImpacter.SetActive(true);
            enemyImpacter.SetActive(false);
            rigid2D.velocity = Vector2.zero;
        }

        void Update()
        {
            if (IsOutofView())
            {
                // Drops the delayed call queued by MakeExploseEffect so it cannot fire later on
                // this object.
                CancelInvoke("DisableObject");
                DisableObject();
            }
        }

        void OnImpactPlayer()
        {
            MakeExploseEffect();
        }

        void OnImpactEnemy()
        {
            MakeExploseEffect();
        }

        void OnBodyImpacted()
        {
            body.SetActive(false);
            playerImpacter.SetActive(false);
            enemyImpacter.SetActive(true);
            // Only x velocity is set: the default throwBackSpeed of 30 sends the bomb 30 units per
            // second to the right.
            rigid2D.velocity = Vector2.right * throwBackSpeed;
        }

        void MakeExploseEffect()
        {
            visual.SetActive(false);
            body.SetActive(false);
            enemyImpacter.SetActive(false);
            playerImpacter.SetActive(false);
            rigid2D.velocity = Vector2.zero;
            ComponentCacher.Instance.CamFollow.ShakeOnHit();
            fxExplose.Play();
            Invoke("DisableObject", 2f);
        }

        void DisableObject()
        {
            gameObject.SetActive(false);
        }

        bool IsOutofView()
        {
            // Only horizontal distance counts: with the camera at x 0, a bomb at x 10.5 is out of
            // view, while one at x 9 is not, whatever its height.
            return Mathf.Abs(trans.position.x - camTrans.position.x) > 10;
        }
    }
}
