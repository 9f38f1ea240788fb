/*
 * Serialized list of Vector3 positions for a group of gold, which can be read or replaced as a
 * whole through ListGoldPosition.
 */
using System.Collections.Generic;
using UnityEngine;


public class GroupOfGold : ScriptableObject
{
    [SerializeField]
    List<Vector3> listGoldPosition;

    public List<Vector3> ListGoldPosition
    {
        get
        {
            return listGoldPosition;
        }

        set
        {
            listGoldPosition = value;
        }
    }

    [ContextMenu("Set dirty")]
    public void SetDirty2()
    {
        
    }
}
