/*
 * A per-update list of 2D input samples with position and velocity; ClearSys empties it each
 * update so producers append only fresh samples.
 */
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class InputList2D : AutoSystemData<InputList2D>
{
    [System.Serializable]
    public struct InputData
    {
        public Vector2 position;
        public Vector2 velocity;
    }

    public List<InputData> inputData = new List<InputData>();

    public class ClearSys : SimpleSystem<InputList2D>
    {
        protected override void OnUpdateInstance(InputList2D obj)
        {
            obj.inputData.Clear();
        }
    }
}
