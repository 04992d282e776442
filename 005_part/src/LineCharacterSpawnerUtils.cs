/*
 * Creates one line character per position under the spawner's target group, sets each
 * PhysicsBody1D to its position, and points every instance's ObjectOnLine at the spawner's
 * channel. Callers may pass a list to receive the instances. Otherwise a shared static list is
 * reused, and its contents hold only until the next call.
 */
using Unity.Collections;
using UnityEngine;

static class LineCharacterSpawnerUtils {
    public static void Spawn(GameObject spawnerObject, NativeArray<float> positions, FastList<GameObject> instances = null) {
        var instantiator = CharacterManager.Object.lineCharacter;
        var targetGroup = spawnerObject.GetComponent<SpawnGroupTarget>().targetGroupObject.transform;
        if (instances == null) {
            instances = tempInstances;
        }
        // The list is cleared first so that instance i matches position i in the placement loop.
        instances.ClearWithoutCleanup();
        for (int i=0; i<positions.Length; i++) {
            var instance = instantiator.Create(targetGroup);
            instances.Add(instance);
        }
        for (var i=0; i<instances.Count; i++) {
            instances[i].GetComponent<PhysicsBody1D>().position = positions[i];
        }
        Init(instances, spawnerObject);
    }

    static void Init(FastList<GameObject> instances, GameObject spawnerObject) {
        // Every instance from one call gets the same channel.
        var target = spawnerObject.GetComponent<SpawnChannelTarget>();
        for (var i = 0; i < instances.Count; i++) {
            instances[i].GetComponent<ObjectOnLine>().lineObject = target.targetChannel; 
        }
    }

    /// <summary>
    /// Shared across calls and only reused when the caller passes no list.
    /// </summary>
    static FastList<GameObject> tempInstances = new FastList<GameObject>(32);

}
