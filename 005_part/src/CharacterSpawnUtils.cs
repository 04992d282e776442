/*
 * Creates characters at given positions from a spawner object and sets them up from its settings,
 * and works out where characters should be reset to. Spawn creates each character under the target
 * group, adds it to that group's CharacterGroup, fills a list, then runs the shared setup and one
 * setup chosen by the spawner's representation type. GetResetPositions builds a distance and an
 * angle for each spawn position from the settings components and uses them to pick a point
 * off-screen or at an offset.
 */
using Unity.Collections;
using UnityEngine;

public static class CharacterSpawnUtils
{
    public static GameObject Spawn(GameObject spawnerObject, Vector2 position)
    {
        NativeArray<Vector2> positions = new NativeArray<Vector2>(1, Allocator.Temp);
        positions[0] = position;
        // The single-position overload fills the shared tempList and returns its first entry, so
        // the next call overwrites it.
        Spawn(spawnerObject, positions, tempList);
        GameObject resultObject = tempList[0];
        positions.Dispose();
        return resultObject;
    }

    /// <summary>
    /// Both lists are static and cleared at the start of each Spawn, so results are only valid
    /// until the next call.
    /// </summary>
    static FastList<GameObject> tempList = new FastList<GameObject>(1);
    static FastList<GameObject> tempCharacters = new FastList<GameObject>(1024);

    public static void Spawn(GameObject spawnerObject, NativeArray<Vector2> positions, FastList<GameObject> outputList = null)
    {
        InstantiatorComponent instantiator = spawnerObject.GetComponent<SpawnInstantiatorReference>().instantiatorObject.GetComponent<InstantiatorComponent>();
        SpawnGroupTarget targetGroup = spawnerObject.GetComponent<SpawnGroupTarget>();

        CharacterRepresentationType type = spawnerObject.GetComponent<CharacterRepresentationTypeComponent>().type;

        // Without an output list the characters go into tempCharacters, which callers cannot read.
        FastList<GameObject> list = outputList != null ? outputList : tempCharacters;
        list.ClearWithoutCleanup();
        for (int i = 0; i < positions.Length; i++)
        {
            GameObject resultObject = InstantiatorUtils.Create(instantiator, targetGroup.targetGroupObject.transform, positions[i]);
            // A character joins the target group's list as well as its transform.
            Character character = resultObject.GetComponent<Character>();
            CharacterGroup group = targetGroup.targetGroupObject.GetComponent<CharacterGroup>();
            // A character is added to the group only when both components are found; the object is
            // listed either way.
            if (character && group)
                CharacterGroupUtils.Add(group, character);
            list.Add(resultObject);
        }

        if (list.Count > 0)
        {
            CharacterSpawnSettingsReference settingsComponent = spawnerObject.GetComponent<CharacterSpawnSettingsReference>();
            // Settings come from the referenced settings object when there is a reference, and
            // from the spawner itself otherwise.
            GameObject settingsObj = (settingsComponent ? settingsComponent.spawnSettingsObject : spawnerObject);

            InitShared(list, settingsObj);

            // Types not listed here get only the shared setup.
            switch (type)
            {
                case CharacterRepresentationType.WalkRun:
                    CharacterWalkRunSpawnUtils.Init(list, settingsObj);
                    break;
                case CharacterRepresentationType.FallingInHole:
                    CharacterFallingInHoleSpawnUtils.Init(list, settingsObj);
                    break;
                case CharacterRepresentationType.Dive:
                    CharacterDiveSpawnUtils.Init(list, settingsObj);
                    break;
                case CharacterRepresentationType.Clap:
                    CharacterClapSpawnUtils.Init(list, settingsObj);
                    break;
                case CharacterRepresentationType.Swim:
                    CharacterSwimSpawnUtils.Init(list, settingsObj);
                    break;
            }
        }
    }

    public static void InitShared(FastList<GameObject> objects, GameObject settingsObj)
    {
        // With this setting all spawned characters are deactivated.
        if (settingsObj.GetComponent<CharacterSpawnSetting_SetInactive>())
        {
            for (int i = 0; i < objects.Count; i++)
            {
                objects[i].SetActive(false);
            }
        }
    }

    public static void GetResetPositions(this GameObject settingsObj, CameraViewport cameraViewport, float defaultAngle, NativeArray<Vector2> spawnPositions, NativeArray<Vector2> resetPositions)
    {
        CharacterSpawnSetting_Reset_Offset resetOffset = settingsObj.GetComponent<CharacterSpawnSetting_Reset_Offset>();
        // Without an offset component the reset distance defaults to 15.
        float resetOffsetValue = resetOffset ? resetOffset.offset : 15;

        CharacterSpawnSetting_Reset_OffsetRandomized randomOffset = settingsObj.GetComponent<CharacterSpawnSetting_Reset_OffsetRandomized>();

        // The offsets are sized by resetPositions and the angles by spawnPositions, while the
        // loops below index both with the same i, so both arrays need the same length.
        NativeArray<float> randomOffsetResults = new NativeArray<float>(resetPositions.Length, Allocator.Temp);
        NativeArray<float> randomAngles = new NativeArray<float>(spawnPositions.Length, Allocator.Temp);
        for (int i = 0; i < randomOffsetResults.Length; i++)
        {
            if (randomOffset)
            {
                randomOffsetResults[i] = FloatRangeUtils.GetValue(randomOffset.offsetRange, Random.value);
            }
            else
            {
                randomOffsetResults[i] = resetOffsetValue;
            }
        }

        // The default reset angle is the opposite of defaultAngle: 90 gives 270, and a Reset_Angle
        // of 10 turns that into 280.
        float resetAngle = defaultAngle + 180.0f;
        CharacterSpawnSetting_Reset_Angle resetAngleComponent = settingsObj.GetComponent<CharacterSpawnSetting_Reset_Angle>();
        if (resetAngleComponent)
        {
            resetAngle += resetAngleComponent.angle;
        }

        CharacterSpawnSetting_Reset_AngleRandomized randomAngleComponent = settingsObj.GetComponent<CharacterSpawnSetting_Reset_AngleRandomized>();

        CharacterSpawnSetting_Reset_AngleFromPos angleFromPosComponent = settingsObj.GetComponent<CharacterSpawnSetting_Reset_AngleFromPos>();
        for (int i = 0; i < randomAngles.Length; i++)
        {
            if (angleFromPosComponent)
            {
                // With this component each angle follows the direction of the spawn position
                // itself and the fixed reset angle is ignored.
                randomAngles[i] = mathutils.vectorToAngle(spawnPositions[i].normalized);
            }
            else
            {
                randomAngles[i] = resetAngle;
            }

            if (randomAngleComponent)
            {
                // The random angle is added on top of either the fixed or the position-based
                // angle.
                randomAngles[i] += FloatRangeUtils.GetValue(randomAngleComponent.angleRange, Random.value);
            }
        }

        if (settingsObj.GetComponent<CharacterSpawnSetting_Reset_ModeOutOfScreen>())
        {
            for (int i = 0; i < spawnPositions.Length; i++)
            {
                Vector3 ro = spawnPositions[i];
                Vector2 rd = mathutils.angleToVector(randomAngles[i]);
                Ray ray = new Ray(ro, rd);

                RotatedRect newRect = cameraViewport.viewRect;
                // The viewport rect is grown by the reset distance, so the ray from the spawn
                // position hits a point that far beyond the visible edge.
                RectUtils.Expand(ref newRect, randomOffsetResults[i]);
                resetPositions[i] = RectRaycast.RaycastFromInsideRect(newRect.rectangle, newRect.transform, ray);
            }
        }

        // If both modes are set, this one runs last and its positions replace the off-screen ones;
        // with neither, resetPositions is left unchanged.
        if (settingsObj.GetComponent<CharacterSpawnSetting_Reset_ModeWithOffset>())
        {
            for (int i = 0; i < spawnPositions.Length; i++)
                resetPositions[i] = spawnPositions[i] + (Vector2)mathutils.angleToVector(randomAngles[i]) * randomOffsetResults[i];
        }

        randomAngles.Dispose();
        randomOffsetResults.Dispose();
    }
}
