/*
 * Resolves named Unity layers once, when a LayerManager is enabled. LayerCache stores each layer
 * id in constructor order together with a combined bit mask, and LayerManagerUtils reads the ids
 * and masks from it.
 */
using UnityEngine;

class LayerCache
{
    readonly int[] ids;
    readonly int mask;

    public int[] layerIds => ids;

    public int allLayersMask => mask;

    public LayerCache(params string[] names)
    {
        mask = 0;
        ids = new int[names.Length];
        for (int comp = 0; comp < names.Length; comp++)
        {
            ids[comp] = LayerMask.NameToLayer(names[comp]);
            // Each id sets one bit, so layers 8, 9 and 10 give the mask 1792.
            mask |= 1 << ids[comp];
        }
    }
}

public class LayerManager : AutoSystemData<LayerManager>
{
    internal LayerCache layers;
    internal LayerCache layersNocollision;

    public class ReactiveEnableSystem : global::ReactiveEnableSystem<LayerManager>
    {
        protected override void OnEnable(LayerManager obj)
        {
            obj.layers = new LayerCache("PHYSICS1", "PHYSICS2", "PHYSICS3");
            obj.layersNocollision = new LayerCache("PHYSICS_NOCOLLISION");
        }
    }
}

static class LayerManagerUtils
{
    public static int GetUnityLayer(this LayerManager layerManager, CharacterPhysicsLayer physicsLayer)
    {
        // The enum's integer value indexes the name order given in the constructor, with PHYSICS1
        // at index 0.
        return layerManager.layers.layerIds[(int)physicsLayer];
    }

    public static int GetNocollisionUnityLayer(LayerManager layerManager)
    {
        return layerManager.layersNocollision.layerIds[0];
    }

    public static LayerMask GetAllCharacterLayersMask(LayerManager layerManager)
    {
        return layerManager.layers.allLayersMask;
    }
}
