/*
 * Fills this object's InputList2D from pointer input. Each update it clears the list, then adds
 * the position and velocity of the handle behind every MouseDown event in the InputManager's
 * InputEventCollection.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

[RequireComponent(typeof(InputList2D))]
public class InputList_MouseInput : AutoSystemData<InputList_MouseInput>
{
    public class Sys : SimpleSystem<InputList_MouseInput>
    {
        protected override void OnUpdateInstance(InputList_MouseInput obj)
        {
            var list = obj.GetComponent<InputList2D>();
            // Clearing here drops anything appended earlier in the update, so the list holds only
            // these MouseDown samples.
            list.inputData.Clear();

            var events = FirstInstance<InputManager>.Object.GetComponent<InputEventCollection>();

            foreach(var e in events.events)
            {
                // Events that are not MouseDown are skipped, so any MouseDown events
                // after them in the same collection are still added.
                if(e.type != InputEventType.MouseDown)
                {
                    continue;
                }

                var handle = e.inputHandleObject.GetComponent<InputHandlePositionState>();
                var position = handle.position;
                var velocity = handle.velocity;

                list.inputData.Add(new InputList2D.InputData() { position = position, velocity = velocity});
            }
        }
    }
}
