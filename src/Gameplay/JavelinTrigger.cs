/*
 * Fires a number of javelins 0.5 s apart, each one announced by a warning marker. Each shot claims
 * the first inactive marker, moves it to a random local height between -1.5 and 2, and shows it
 * for warningTime. It then hides the marker and spawns a pooled javelin 3 units to the marker's
 * right. warningDuration is built in Start, so TriggerJavelin must not run before Start.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Pooling;
using DG.Tweening;
using UnityEngine;

namespace Gameplay
{
    public class JavelinTrigger : MonoBehaviour
    {
        public float warningTime;
        public List<Transform> listJavelinWarning;

        [SerializeField]
        public ObjectPoolItem javelinItem;

        private WaitForSeconds warningDuration;

        void Start()
        {
            // Cached once, so later changes to warningTime have no effect.
            warningDuration = new WaitForSeconds(warningTime);
        }

        public IEnumerator TriggerJavelin(int numberOfJavelin)
        {
            for (int i = 0; i < numberOfJavelin; i++)
            {
                StartCoroutine(JavelinFireCoroutine());
                yield return new WaitForSeconds(0.5f);
            }
        }

        void FireAJavelin(int warningIndex)
        {
            GameObject javelin = GetAJavelin();
            // If the pool returns null, this shot spawns no javelin.
            if (javelin != null)
            {
                javelin.transform.position = new Vector3(listJavelinWarning[warningIndex].position.x+3, listJavelinWarning[warningIndex].position.y,0);
                javelin.SetActive(true);
            }
        }

        IEnumerator JavelinFireCoroutine()
        {
            for (int i = 0; i < listJavelinWarning.Count; i++)
            {
                // When every marker is already showing, no marker is found and this shot is
                // skipped.
                if (!listJavelinWarning[i].gameObject.activeSelf)
                {
                    listJavelinWarning[i].localPosition = new Vector3(listJavelinWarning[i].localPosition.x,Random.Range(-1.5f,2f) ,listJavelinWarning[i].localPosition.z);
                    listJavelinWarning[i].gameObject.SetActive(true);
                    yield return warningDuration;
                    listJavelinWarning[i].gameObject.SetActive(false);
                    FireAJavelin(i);
                    break;
                }
            }
        }

        private GameObject GetAJavelin()
        {
            return ObjectPooler.Instance.GetPooledObject(javelinItem);
        }
    }
}
