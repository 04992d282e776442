/*
 * Applies a spawner's optional settings components to a batch of newly created dive characters.
 * Init checks each setting in a fixed order. For each one that is present, it loops over all
 * objects and writes the value into their physics, animation, bounds or rotation components.
 * Absent settings leave the prefab values unchanged. Where two settings touch the same field, the
 * later one wins, as with a fixed variant over a randomized one. The reset setting runs last and
 * moves every object to positions computed from the camera viewport.
 */
using Unity.Collections;
using UnityEngine;

static class CharacterDiveSpawnUtils {

    public static void Init(FastList<GameObject> gameObjects, GameObject settingsObj) {

        var repel = settingsObj.GetComponent<DiveCharacterSpawnSetting_Repel>();
        if (repel) {
            var repelRadius = settingsObj.GetComponent<DiveCharacterSpawnSetting_RepelRadius>();
            var repelForce = settingsObj.GetComponent<DiveCharacterSpawnSetting_RepelForce>();
            for (int i = 0; i < gameObjects.Count; i++) {
                // The search includes inactive children, so the repel child is found even while
                // disabled. It is then activated. If a prefab has no effector, the following lines
                // fail.
                var effector = gameObjects[i].GetComponentInChildren<PointEffector2D>(true);
                effector.gameObject.SetActive(true);
                if (repelRadius) {
                    effector.GetComponent<CircleCollider2D>().radius = repelRadius.radius;
                }
                if (repelForce) {
                    effector.forceMagnitude = repelForce.force;
                }
            }
        }

        // Every character gets the same WorldRectangle as its container bounds.
        var boundsContainer = settingsObj.GetComponent<CharacterSpawnSetting_BoundsContainer>();
        if (boundsContainer) {
            var bounds = boundsContainer.containerObject.GetComponent<WorldRectangle>();
            for (int i = 0; i < gameObjects.Count; i++) {
                gameObjects[i].GetComponent<BoundsState>().containerBounds = bounds;
            }
        }

        var randomizeVariant = settingsObj.GetComponent<DiveCharacterSpawnSetting_RandomizeVariant>();
        if (randomizeVariant) {
            for (int i = 0; i < gameObjects.Count; i++) {
                // Each character takes the next value from the shared bag, so variants follow the
                // bag's order across the batch.
                gameObjects[i].GetComponent<DiveCharacterAnimations>().variant = randomizeVariant.randomBag.GetNext();
            }
        }

        // This runs after randomization, so a fixed variant overwrites any randomized one.
        var variant = settingsObj.GetComponent<DiveCharacterSpawnSetting_Variant>();
        if (variant) {
            for (int i = 0; i < gameObjects.Count; i++) {
                gameObjects[i].GetComponent<DiveCharacterAnimations>().variant = variant.variant;
            }
        }

        var drag = settingsObj.GetComponent<DiveCharacterSpawnSetting_Drag>();
        if (drag) {
            for (int i = 0; i < gameObjects.Count; i++) {
                gameObjects[i].GetComponent<Rigidbody2D>().drag = drag.drag;
            }
        }

        if (settingsObj.GetComponent<DiveCharacterSpawnSetting_EnableHoleCheck>()) {
            for (int i = 0; i < gameObjects.Count; i++) {
                gameObjects[i].GetComponent<SimpleHoleSelector>().enabled = true;
                gameObjects[i].GetComponent<SimpleHoleObjectStatePrecise>().enabled = true;
            }
        }

        var velocity = settingsObj.GetComponent<DiveCharacterSpawnSetting_Velocity>();
        if (velocity) {
            for (int i = 0; i < gameObjects.Count; i++) {
                gameObjects[i].GetComponent<Rigidbody2D>().velocity = velocity.velocity;
            }
        }

        // The reference is reassigned on every pass, so after the loop it points to the last
        // spawned object. An empty batch leaves it unchanged.
        var setCreatedAsReference = settingsObj.GetComponent<CharacterSpawnSetting_SetCreatedAsReference>();
        if (setCreatedAsReference) {
            var @ref = setCreatedAsReference.targetObject.GetComponent<GameObjectReference>();
            if (@ref) {
                for (int i = 0; i < gameObjects.Count; i++) {
                    @ref.targetObject = gameObjects[i];
                }
            }
        }

        var angleSetting = settingsObj.GetComponent<CharacterSpawnSetting_SetLookDirAngle>();
        var angleRangeSetting = settingsObj.GetComponent<CharacterSpawnSetting_SetLookDirAngleRange>();
        if (angleSetting != null || angleRangeSetting != null) {
            // If only the range setting exists, the base is 0, so the angle is just the random
            // offset.
            var baseAngle = angleSetting ? angleSetting.angle : 0f;
            for (int i = 0; i < gameObjects.Count; i++) {
                var setAngle = baseAngle;
                if (angleRangeSetting) {
                    // Each character draws its own offset. For example, a base of 90 and a drawn
                    // offset of 15 give 105.
                    setAngle += angleRangeSetting.angleRange.GetValue(Random.value);
                }
                var c = gameObjects[i].GetComponent<DiveCharacterRotationSpring>();
                // Upper and lower body springs are reset to the same angle, so both start aligned
                // and at rest there.
                c.upperBodySpring.ResetAtPosition(setAngle);
                c.lowerBodySpring.ResetAtPosition(setAngle);
            }
        }

        if (settingsObj.GetComponent<CharacterSpawnSetting_Reset>() != null) {
            // Both temp arrays are sized to the batch. startPositions holds current positions as
            // input, and spawnParameters receives the reset positions.
            var spawnParameters = new NativeArray<Vector2>(gameObjects.Count, Allocator.Temp);
            var startPositions = new NativeArray<Vector2>(gameObjects.Count, Allocator.Temp);
            for (int i = 0; i < gameObjects.Count; i++) {
                startPositions[i] = gameObjects[i].transform.position;
            }
            // Positions are computed from the camera group's viewport with 0 as the second
            // argument. Result i is written back to object i.
            settingsObj.GetResetPositions(CameraGroup.Object.viewport, 0f, startPositions, spawnParameters);
            for (int i = 0; i < gameObjects.Count; i++) {
                gameObjects[i].transform.position = spawnParameters[i];
                ((Vector3)spawnParameters[i]).DebugCircle(Vector3.forward, Color.red, 0.2f, 0.5f);
            }
            // Temp native arrays are disposed before returning.
            startPositions.Dispose();
            spawnParameters.Dispose();
        }
    }


}
