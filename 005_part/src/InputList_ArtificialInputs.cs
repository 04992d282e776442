/*
 * Adds one artificial input sample per update to the InputList2D on targetObject. The sample takes
 * this object's Position2D (else its transform's x and y) and its Velocity2D (else zero).
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

public class InputList_ArtificialInputs : AutoSystemData<InputList_ArtificialInputs>
{
    public GameObject targetObject;

    public class Sys : SimpleSystem<InputList_ArtificialInputs>
    {
        protected override void OnUpdateInstance(InputList_ArtificialInputs obj)
        {
            var input = obj.targetObject.GetComponent<InputList2D>();

            var position = obj.GetComponent<Position2D>();
            var posV2 = position ? position.position : (Vector2)obj.transform.position;

            var vel = obj.GetComponent<Velocity2D>();
            var velV2 = vel ? vel.velocity : Vector2.zero;

            input.inputData.Add(new InputList2D.InputData() { position = posV2, velocity = velV2 });
        }
    }
}
