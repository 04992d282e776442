/*
 * Applies optional spawn settings, found as components on a settings object, to a list of freshly
 * spawned characters. Each settings component is checked on its own and changes the instances only
 * when present. A reset component repositions every instance. A sing sequence state advances once
 * per instance and gives each instance its pitch. A swim state setting sets the target state and
 * collider activity, and an interaction setting sets grab and kinematic flags. The blocks always
 * run in that order over the same instance list.
 */
using UnityEngine;

internal static class CharacterSwimSpawnUtils
{
    public static void Init(FastList<GameObject> instanceList, GameObject settingsObj)
    {
        if (settingsObj.GetComponent<CharacterSpawnSetting_Reset>() != null)
        {
            // Both arrays are sized to the instance count, so index i in either refers to
            // instanceList[i]. The Temp allocations are released by the two Dispose calls at the
            // end of this block.
            var objectPosTargetArray = new Unity.Collections.NativeArray<Vector2>
                (instanceList.Count, Unity.Collections.Allocator.Temp);
            var objectPosActiveArray = new Unity.Collections.NativeArray<Vector2>(instanceList.Count,
                Unity.Collections.Allocator.Temp);
            for (var i = 0; i < instanceList.Count; i++)
            {
                objectPosActiveArray[i] = instanceList[i].transform.position;
            }

            var viewport = FirstInstance<CameraGroup>.Object.viewport;

            // Fills the target array from the current positions of the instances, using the camera
            // group's viewport. The third argument is passed as 0.
            CharacterSpawnUtils.GetResetPositions(settingsObj, viewport, 0,
                objectPosActiveArray, objectPosTargetArray);
            for (var i = 0; i < instanceList.Count; i++)
            {
                // The rigidbody and the transform are both set, so the transform matches the body
                // in the same frame.
                instanceList[i].GetComponent<Rigidbody2D>().position = objectPosTargetArray[i];
                instanceList[i].transform.position = objectPosTargetArray[i];

                DebugExtension.DebugCircle(objectPosTargetArray[i], Vector3.forward, Color.red, .2f, 0.5f);
            }

            objectPosActiveArray.Dispose();
            objectPosTargetArray.Dispose();
        }

        var seqState = settingsObj.GetComponent<SingSequenceState>();
        if (seqState)
        {
            for (var i = 0; i < instanceList.Count; i++)
            {
                var singer = instanceList[i];
                // Next is called before the pitch is read. The first instance therefore receives
                // the pitch after one advance, and three instances advance the sequence three
                // times.
                SingSequenceUtils.Next(seqState);
                var query = singer.GetComponent<Singer>();
                query.isSinging = true;
                query.tonePitch = SingSequenceUtils.GetCurrentTonePitch(seqState);
            }
        }

        var state = settingsObj.GetComponent<SwimCharacterSpawnSettings_State>();
        if (state)
        {
            for (var i = 0; i < instanceList.Count; i++)
            {
                var obj = instanceList[i];
                // The collider state below is set from currentState, not from the targetState just
                // assigned. SwimCharacterChangeStatePhysicsSystem sets the colliders again from
                // targetState when it applies the change.
                obj.GetComponent<SwimCharacterState>().targetState = state.state;

                var colliderReferences = obj.GetComponent<SwimCharacterColliderReferences>();
                var swimState = obj.GetComponent<SwimCharacterState>();
                SwimCharacterPhysicsUtils.SetColliderActiveState(colliderReferences, swimState.currentState);
            }
        }

        var interaction = settingsObj.GetComponent<SwimCharacterSpawnSettings_Interaction>();
        if (interaction)
        {
            for (var i = 0; i < instanceList.Count; i++)
            {
                var obj = instanceList[i];
                obj.GetComponent<Grabbable>().grabEnabled = interaction.grabbable;
                obj.GetComponent<Rigidbody2D>().isKinematic = interaction.isKinematic;
            }
        }
    }
}
