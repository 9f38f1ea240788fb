/*
 * Meteor shower attack. MakeAttack plays the summon animation, launches one DoFallMeteor coroutine
 * per entry in listMeteor staggered by 0.2 to 0.5 seconds, and waits the cooldown. Each fall drops
 * a meteor diagonally from above and ahead of the camera to groundY. A landing near the camera
 * plays ground effects, camera shake, vibration and a sound. listMeteor, listGroundFx and
 * listExploseFx are indexed in parallel by meteor ID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    public class MeteorInvoker : BossAttack
    {
        public float meteorSpeed;
        public List<Transform> listMeteor;
        public List<ParticleSystem> listGroundFx;
        public List<ParticleSystem> listExploseFx;
        public List<AudioSource> listExplosionSound;
        Transform cameraTrans;
        CamFollow camFollow;
        int invokeClip = Animator.StringToHash("Meteor");
        public float groundY = -2.9f;

        protected override void Awake()
        {
            base.Awake();
            cameraTrans = ComponentCacher.CameraTrans;
            camFollow = ComponentCacher.Instance.CamFollow;
            for (int i = 0; i < listMeteor.Count; i++)
            {
                // Detaching meteors and effects to the scene root lets them move in world space,
                // independent of the boss.
                listMeteor[i].parent = null;
            }
            for (int i = 0; i < listGroundFx.Count; i++)
            {
                listGroundFx[i].transform.parent = null;
            }
            for (int i = 0; i < listExploseFx.Count; i++)
            {
                listExploseFx[i].transform.parent = null;
            }
        }

        public override IEnumerator MakeAttack()
        {
            bossController.isAttacking = true;
            bossController.anim.SetTrigger(invokeClip);
            yield return new WaitForSeconds(1);
            for (int i = 0; i < listMeteor.Count; i++)
            {
                StartCoroutine(DoFallMeteor(i));
                yield return new WaitForSeconds(Random.Range(.2f, .5f));
            }
            yield return new WaitForSeconds(Random.Range(delayToTheNextAttack.x, delayToTheNextAttack.y));
            // The falls run as separate coroutines, so this does not wait for them to finish.
            bossController.isAttacking = false;
        }

        IEnumerator DoFallMeteor(int meteorID)
        {
            // Example: a camera at (0, 0) and a roll of 12 start the meteor at (12, 5) and aim it
            // at (2, -2.9), ten units left on the ground line.
            Vector3 beginPoint = new Vector3(Random.Range(cameraTrans.position.x + 5, cameraTrans.position.x + 30), cameraTrans.position.y + 5, 0);
            Vector3 endPoint = new Vector3(beginPoint.x - 10, groundY, 0);
            listMeteor[meteorID].position = beginPoint;
            listMeteor[meteorID].gameObject.SetActive(true);
            float tempSpeed = meteorSpeed + Random.Range(1f, 3f);
            // MoveTowards reaches endPoint exactly, and its y is groundY, so the loop always ends.
            while (listMeteor[meteorID].position.y > groundY)
            {
                listMeteor[meteorID].position = Vector3.MoveTowards(listMeteor[meteorID].position, endPoint, tempSpeed * Time.deltaTime);
                yield return null;
            }
            // A meteor deactivated during its fall plays no landing effects.
            if (listMeteor[meteorID].gameObject.activeSelf)
            {
                // Landings more than 8 units left of the camera skip the effects.
                if (listMeteor[meteorID].position.x > cameraTrans.position.x - 8)
                {
                    listGroundFx[meteorID].transform.position = listMeteor[meteorID].position;
                    listGroundFx[meteorID].Play();
                    camFollow.ShakeOnHit();
                    SoundManager.Vibrate();
                    MakeMeteorExplosionSound();
                }
            }
            listMeteor[meteorID].gameObject.SetActive(false);
        }

        public void PresentExploseFX(int meteorID)
        {

            listExploseFx[meteorID].transform.position = listMeteor[meteorID].position;
            listExploseFx[meteorID].Play();
            MakeMeteorExplosionSound();
        }

        public void MakeMeteorExplosionSound()
        {
            if (!SoundManager.soundOn)
                return;
            // The first idle source wins; if every source is playing, no sound plays.
            for (int i = 0; i < listExplosionSound.Count; i++)
            {
                if (!listExplosionSound[i].isPlaying)
                {
                    listExplosionSound[i].Play();
                    break;
                }
            }
        }
    }
}
