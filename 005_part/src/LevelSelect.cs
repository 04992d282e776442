/*
 * Describes level entry points by a scene id and a local id, and collects them from marker
 * components. FindEntryPointsInOpenScenes appends every EntryPointMarker in open scenes, ordered
 * by sibling index, to the manager's list. FindEntryPointMarkerObject searches all loaded markers
 * for the first one with a matching address. GetLevelList formats the manager's list as text.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct EntryPointAddress
{
    public int localId;
    public int sceneId;
    
    /// <summary>
    /// Both ids are -1 for the address of nothing.
    /// </summary>
    public static EntryPointAddress NoAddress => new EntryPointAddress()
    {
        localId = -1,
        sceneId = -1,
    };

    /// <summary>
    /// Two addresses are equal only when both the local id and the scene id match.
    /// </summary>
    public static bool operator ==( EntryPointAddress c1, EntryPointAddress c2 )
    {
        return c1.localId == c2.localId && c1.sceneId == c2.sceneId;
    }

    public static bool operator !=( EntryPointAddress c1, EntryPointAddress c2 )
    {
        return !(c1 == c2);
    }

    /// <summary>
    /// The base struct hash is used, which is computed from the struct's fields.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    /// <summary>
    /// The base struct Equals compares the fields, which matches the == operator.
    /// </summary>
    public override bool Equals(object obj)
    {
        return base.Equals(obj);
    }
                
    public override string ToString()
    {
        return $"{nameof(localId)}: {localId}, {nameof(sceneId)}: {sceneId}";
    }
}

[System.Serializable]
public class EntryPoint
{
    public EntryPointAddress address;
    public string name;
    public Sprite sprite;

    public override string ToString()
    {
        return $"{nameof(address)}: {address}, {nameof(name)}: {name}";
    }
}

public class EntryPointAddressComponent : AutoSystemData<EntryPointAddressComponent>
{
    public EntryPointAddress address;
}

public class EntryPointManager : AutoSystemData<EntryPointManager>
{
    internal List<EntryPoint> entryPoints = new List<EntryPoint>();
}

public class EntryPointMarker : AutoSystemData<EntryPointMarker>
{
    public Sprite sprite;
    internal bool siblingAddressesSet;
}

internal static class EntryPointManagerUtils
{
    /// <summary>
    /// A single static buffer is reused across calls to gather markers.
    /// </summary>
    private static List<EntryPointMarker> allEntryPoints = new List<EntryPointMarker>();
    
    public static void FindEntryPointsInOpenScenes(EntryPointManager entryPointManager)
    {
        // Logging is on only when the manager's object carries a DebugOutput component.
        bool debug = entryPointManager.GetComponent<DebugOutput>() != null;

        if (debug)
        {
            Debug.Log("generate entry points...");
        }
        
        SceneUtils.FindAllObjects(allEntryPoints);

        // Sorting by sibling index makes the list order follow the hierarchy order.
        SiblingIndexUtils.SortBySiblingId(allEntryPoints);

        for (int i = 0; i < allEntryPoints.Count; i++)
        {
            var f = allEntryPoints[i];
            // Every marker is expected to carry an EntryPointAddressComponent.
            var address = f.GetComponent<EntryPointAddressComponent>();

            var entryPoint = new EntryPoint()
            {
                address = address.address,
                name = f.gameObject.name,
                sprite = f.sprite,
            };

            if (debug)
            {
                Debug.Log($"found entry point: {entryPoint.name}");    
            }
            
            // Entries are appended without clearing the manager's list first.
            entryPointManager.entryPoints.Add(entryPoint);
        }
    }

    public static GameObject FindEntryPointMarkerObject(EntryPointAddress address)
    {
        // FindObjectsOfTypeAll also returns markers on inactive objects and loaded assets, not
        // just active scene objects.
        var markers = Resources.FindObjectsOfTypeAll<EntryPointMarker>();
        
        for (int i = 0; i < markers.Length; i++)
        {
            // The first marker whose address matches is returned, and null is returned when none
            // does.
            if( markers[i].GetComponent<EntryPointAddressComponent>().address == address)
                {
                    return markers[i].gameObject;
                }
        }

        return null;
    }
 
    public static string GetLevelList(EntryPointManager entryPointManager)
    {
        string result = "Level List:\n";

        for (int i = 0; i < entryPointManager.entryPoints.Count; i++)
        {
            // Each entry is written on its own line using EntryPoint.ToString, which shows the
            // address and the name.
            result += $"{entryPointManager.entryPoints[i]}\n";
        }

        return result;
    }
}
