/*
 * One bee minion flown in camera space. Attack drops it at the right edge at a given height; its
 * coroutine then flies it in to idlePos, holds for delayToAttack, and dashes left at speed while
 * showing flashEffect until it passes outScreen and deactivates. SetParent must run first, since
 * it caches trans and reparents the bee and its effect to the main camera.
 */
using System.Collections;
using UnityEngine;

namespace Gameplay
{
    public class LittleBee : MonoBehaviour
    {
        Transform trans;
        public float idlePos, outScreen;
        public float speed;
        public float delayToAttack;
        public Animator anim;

        public AudioSource flySound, dieSound;
        public Transform flashEffect;
        public void SetParent()
        {
            trans = transform;
            trans.parent = Camera.main.transform;

            flashEffect.parent = Camera.main.transform;
        }
        public void Attack(float height)
        {
            trans.localPosition = new Vector3(10, height, 10);
            // Activating before StartCoroutine is required because Unity will not start a
            // coroutine on an inactive object.
            gameObject.SetActive(true);
            StartCoroutine(DoAttackCoroutine());
        }

        IEnumerator DoAttackCoroutine()
        {
            anim.SetTrigger(HashAnim.atkHashAnim);
            if (SoundManager.soundOn)
            {
                flySound.Play();
            }
            while (trans.localPosition.x > idlePos)
            {
                // The entry uses a fixed 20 units per second; speed applies only to the final
                // dash.
                trans.Translate(Vector3.left * 20 * Time.deltaTime);
                yield return null;
            }
            // The snap removes the overshoot from the last frame's step.
            trans.localPosition = new Vector3(idlePos, trans.localPosition.y, trans.localPosition.z);
            yield return new WaitForSeconds(.1f);
            anim.SetTrigger(HashAnim.idleHashAnim);

            yield return new WaitForSeconds(delayToAttack);
            anim.SetTrigger(HashAnim.atkHashAnim);
            if (SoundManager.soundOn)
            {
                flySound.Play();
            }
            yield return new WaitForSeconds(.1f);
            // Placed 0.1 above the bee at the point where the dash starts; being camera-parented,
            // it stays there as the bee leaves.
            flashEffect.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y + .1f, trans.localPosition.z);
            flashEffect.gameObject.SetActive(true);
            while (trans.localPosition.x > outScreen)
            {
                trans.Translate(Vector3.left * speed * Time.deltaTime);
                yield return null;
            }
            // Deactivation makes this bee available again to BeeInvoker's search for an inactive
            // bee.
            gameObject.SetActive(false);
        }

        public void MakeBeeDieSound()
        {
            if (SoundManager.soundOn)
            {
                dieSound.Play();
            }
        }
    }
}
