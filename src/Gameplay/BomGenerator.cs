/*
 * Drops bombs from this object's position by taking an instance of bomItem from the shared
 * ObjectPooler and activating it. ShakeOnExplosion and MakeExplosionSound are separate public
 * hooks for camera shake and the boss sound effect.
 */
using System.Collections.Generic;
using Common.Pooling;
using UnityEngine;

namespace Gameplay
{
    public class BomGenerator : MonoBehaviour
    {
        [SerializeField]
        ObjectPoolItem bomItem;
        List<GameObject> bomPool = new List<GameObject>();
        public List<GameObject> listBom = new List<GameObject>();
        CamFollow camFollow;

        void Awake()
        {
            camFollow = ComponentCacher.Instance.CamFollow;
        }

        public void FallABom()
        {
            GameObject bom = GetBom();
            // The position is set before activation so the bomb appears at the drop point rather
            // than wherever it last was.
            bom.transform.position = transform.position;
            bom.SetActive(true);
        }

        public void ShakeOnExplosion()
        {
            camFollow.ShakeOnHit();
        }

        public void MakeExplosionSound()
        {
            SoundManager.Instance.MakeSFXBossSound(3, 2);
        }

        GameObject GetBom()
        {
            return ObjectPooler.Instance.GetPooledObject(bomItem);
        }
    }
}
