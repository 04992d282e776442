/*
 * Keeps the list of objects on this line. ClearSys empties it and ObjectOnLine.AddToGroupSys fills
 * it again each update.
 */
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Assertions;

public class ObjectOnLineGroup : AutoSystemData<ObjectOnLineGroup>
{
    /// <summary>
    /// The list starts with room for 32 entries.
    /// </summary>
    internal List<GameObject> mainObjects = new List<GameObject>(32);

    public class ClearSys : SimpleSystem<ObjectOnLineGroup>
    {
        protected override void OnUpdateInstance(ObjectOnLineGroup obj)
        {
            obj.mainObjects.Clear();
        }
    }
}
