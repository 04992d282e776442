/*
 * Links float and int values to other state. A float range can take its ends from two float
 * objects, widened by padding. A range's length can be rounded into an int value. A float value
 * can set the physics radius of every character in a group. A float value can also be saved as a
 * scene's angle, which the camera rotation systems read back.
 */
using UnityEngine;

public class FloatValuesToRange : AutoSystemData<FloatValuesToRange>
{
    public float padding;
    public GameObject minFloatObject;
    public GameObject maxFloatObject;


    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((FloatValuesToRange obj, FloatRangeComponent rangeComp) =>
            {
                // The ref makes writes go into the component's range rather than a copy. An unset
                // object leaves that end unchanged. Example: min 2, max 8 and padding 1 give a
                // range of 1 to 9.
                ref FloatRange range = ref rangeComp.range;
                if (obj.minFloatObject)
                {
                    range.min = obj.minFloatObject.GetComponent<FloatValue>().value - obj.padding;
                }
                if (obj.maxFloatObject)
                {
                    range.max = obj.maxFloatObject.GetComponent<FloatValue>().value + obj.padding;
                }
            });
        }
    }
}

public class FloatValueToGroupCharacterRadius : AutoSystemData<FloatValueToGroupCharacterRadius>
{
    public GameObject groupObject;

    public class Sys : SimpleSystem<FloatValueToGroupCharacterRadius>
    {
        protected override void OnUpdateInstance(FloatValueToGroupCharacterRadius obj)
        {
            CharacterGroup group = obj.groupObject.GetComponent<CharacterGroup>();
            float radius = obj.GetComponent<FloatValue>().value;
            // Applied to every group member each update, even when the value has not changed.
            for (int i = 0; i < group.groupObjects.Count; ++i)
            {
                Character character = group.groupObjects[i];
                CharacterPhysicsRigidbodyStateUtils.SetRadius(character.physicsRigidbodyState, character.radiusComponent, radius);
            }
        }
    }
}

public class FloatValueToSceneAngle : AutoSystemData<FloatValueToSceneAngle>
{
    public GameObject floatValueObject;

    public class Sys : SimpleSystem<FloatValueToSceneAngle>
    {
        protected override void OnUpdateInstance(FloatValueToSceneAngle obj)
        {
            FloatValue value = obj.floatValueObject.GetComponent<FloatValue>();
            // The angle is stored on the scene object named by GameSceneReference, where
            // CameraRotationFromSceneAngle reads it.
            SceneState_AngleUtils.SaveAngle(obj.GetComponent<GameSceneReference>().sceneObject, value.value);
        }
    }
}

public class RangeToIntValue : AutoSystemData<RangeToIntValue>
{
    public GameObject rangeObject;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((RangeToIntValue obj, IntValue intVal) =>
            {
                FloatRange range = obj.rangeObject.GetComponent<FloatRangeComponent>().range;
                // The range length is rounded to the nearest integer; for example, 4.6 gives 5.
                // Mathf.RoundToInt rounds halves to even, so 2.5 gives 2.
                intVal.value = Mathf.RoundToInt(FloatRangeUtils.GetLength(range));
            });
        }
    }
}
