/*
 * Applies spawn-time settings to a batch of spawned objects, where each setting is a component on
 * one settings object. Init gathers every object that has a Character into a shared static list
 * and reads an optional scene angle. It then checks each setting in a fixed order and writes it
 * into all collected characters. Because the order is fixed, later settings overwrite earlier ones
 * that touch the same field, and some steps read values that earlier steps wrote. The animation
 * states chosen along the way are held as pending and switched to for every character in a final
 * pass.
 */
using UnityEngine;
using Unity.Collections;

/// <summary>
/// Setting classes without fields work as flags: Init only asks whether the component is present on
/// the settings object.
/// </summary>
public class CharacterSpawnSetting_Reset : AutoSystemData<CharacterSpawnSetting_Reset> {}
/// <summary>
/// Angle and offset values for the Reset_ family; Init itself only checks for the Reset component
/// and hands the whole settings object to the reset position calculation.
/// </summary>
public class CharacterSpawnSetting_Reset_Angle : AutoSystemData<CharacterSpawnSetting_Reset_Angle> {
public float angle = 10;
}
public class CharacterSpawnSetting_Reset_AngleFromPos : AutoSystemData<CharacterSpawnSetting_Reset_AngleFromPos> {}
/// <summary>
/// The default range covers a full turn, from 0 to 360.
/// </summary>
public class CharacterSpawnSetting_Reset_AngleRandomized : AutoSystemData<CharacterSpawnSetting_Reset_AngleRandomized> {
public FloatRange angleRange = new FloatRange(0, 360);
}
public class CharacterSpawnSetting_Reset_ModeOutOfScreen : AutoSystemData<CharacterSpawnSetting_Reset_ModeOutOfScreen> {}
public class CharacterSpawnSetting_Reset_ModeWithOffset : AutoSystemData<CharacterSpawnSetting_Reset_ModeWithOffset> {}
public class CharacterSpawnSetting_Reset_MoveToSpawnPosAfterReset : AutoSystemData<CharacterSpawnSetting_Reset_MoveToSpawnPosAfterReset> {}
public class CharacterSpawnSetting_Reset_Offset : AutoSystemData<CharacterSpawnSetting_Reset_Offset> {
public float offset = 10;
}
public class CharacterSpawnSetting_Reset_OffsetRandomized : AutoSystemData<CharacterSpawnSetting_Reset_OffsetRandomized> {
public FloatRange offsetRange = new FloatRange(0f, 10);
}
/// <summary>
/// If both Bounds and BoundsContainer are present, Init applies the container first and then
/// Bounds, so characters keep the WorldRectangle of boundsObject.
/// </summary>
public class CharacterSpawnSetting_Bounds : AutoSystemData<CharacterSpawnSetting_Bounds> {
public GameObject boundsObject;
}
public class CharacterSpawnSetting_BoundsContainer : AutoSystemData<CharacterSpawnSetting_BoundsContainer> {
public GameObject containerObject;
}
public class CharacterSpawnSetting_DisablePhysicsCollider : AutoSystemData<CharacterSpawnSetting_DisablePhysicsCollider> {}
public class CharacterSpawnSetting_EnableTalk : AutoSystemData<CharacterSpawnSetting_EnableTalk> {}
public class CharacterSpawnSetting_FallInHoleEnabled : AutoSystemData<CharacterSpawnSetting_FallInHoleEnabled> {
public bool fallInHoleEnabled;
}
public class CharacterSpawnSetting_InitWithRunStep : AutoSystemData<CharacterSpawnSetting_InitWithRunStep> {}
/// <summary>
/// Init passes inputEnabled straight to each input collider; InputColliderActiveIfMousePresent is
/// applied afterwards and overrides it when both are set.
/// </summary>
public class CharacterSpawnSetting_InputColliderActive : AutoSystemData<CharacterSpawnSetting_InputColliderActive> {
public bool inputEnabled;
}
public class CharacterSpawnSetting_InputColliderActiveIfMousePresent : AutoSystemData<CharacterSpawnSetting_InputColliderActiveIfMousePresent> {}
public class CharacterSpawnSetting_IsKinematic : AutoSystemData<CharacterSpawnSetting_IsKinematic> {}
public class CharacterSpawnSetting_LookAtTargetPoint : AutoSystemData<CharacterSpawnSetting_LookAtTargetPoint> {
/// <summary>
/// Init sets each look direction vector to this point minus the character's visible position, after
/// any reset move.
/// </summary>
public Vector2 point;
}
public class CharacterSpawnSetting_MoveDir : AutoSystemData<CharacterSpawnSetting_MoveDir> {
public float angle;
}
/// <summary>
/// Besides being assigned to each character, this is read earlier by the MoveDir step to compute
/// speed.
/// </summary>
public class CharacterSpawnSetting_MovementSettings : AutoSystemData<CharacterSpawnSetting_MovementSettings> {
public CharacterMovementSettings movementSettings;
}
public class CharacterSpawnSetting_OffsetPhysicsPositionAlongLookDir : AutoSystemData<CharacterSpawnSetting_OffsetPhysicsPositionAlongLookDir> {
public float distance = 14;
}
public class CharacterSpawnSetting_PhysicsLayer : AutoSystemData<CharacterSpawnSetting_PhysicsLayer> {
public CharacterPhysicsLayer physicsLayer;
}
public class CharacterSpawnSetting_PointAtTarget : AutoSystemData<CharacterSpawnSetting_PointAtTarget> {
public GameObject targetObject;
}
/// <summary>
/// Index into the list of collected characters, in the order their objects were passed to Init; the
/// character at this index is the one the others point at.
/// </summary>
public class CharacterSpawnSetting_PointAtTargetInGroup : AutoSystemData<CharacterSpawnSetting_PointAtTargetInGroup> {
public int idInGroup;
}
public class CharacterSpawnSetting_PointInDirection : AutoSystemData<CharacterSpawnSetting_PointInDirection> {
public float angle;
}
public class CharacterSpawnSetting_Radius : AutoSystemData<CharacterSpawnSetting_Radius> {
public float radius = 0.8f;
}
public class CharacterSpawnSetting_RandomizeLookDirAngle : AutoSystemData<CharacterSpawnSetting_RandomizeLookDirAngle> {}
public class CharacterSpawnSetting_RandomizeMirrored : AutoSystemData<CharacterSpawnSetting_RandomizeMirrored> {}
public class CharacterSpawnSetting_RandomizePointingAngle : AutoSystemData<CharacterSpawnSetting_RandomizePointingAngle> {}
/// <summary>
/// Half-width of the symmetric range the radius randomization is drawn from; with 0.2, each
/// character gets a value between -0.2 and 0.2.
/// </summary>
public class CharacterSpawnSetting_RandomRadius : AutoSystemData<CharacterSpawnSetting_RandomRadius> {
internal float radiusRandomness = 0.2f;
}
public class CharacterSpawnSetting_SetCreatedAsReference : AutoSystemData<CharacterSpawnSetting_SetCreatedAsReference> {
public GameObject targetObject;
}
public class CharacterSpawnSetting_SetInactive : AutoSystemData<CharacterSpawnSetting_SetInactive> {}
public class CharacterSpawnSetting_SetLookDirAngle : AutoSystemData<CharacterSpawnSetting_SetLookDirAngle> {
public float angle;
}
public class CharacterSpawnSetting_SetLookDirAngleRange : AutoSystemData<CharacterSpawnSetting_SetLookDirAngleRange> {
/// <summary>
/// Init samples this range with Random.value and adds the scene angle to the result.
/// </summary>
public FloatRange angleRange;
}
public class CharacterSpawnSetting_SetPhysicsVelocityToMaxSpeed : AutoSystemData<CharacterSpawnSetting_SetPhysicsVelocityToMaxSpeed> {}
public class CharacterSpawnSetting_StartClapping : AutoSystemData<CharacterSpawnSetting_StartClapping> {
public ClapEndMode endMode;
public ClapPosition clapPosition = ClapPosition.Mid;
public int clapCount = -1;
}
/// <summary>
/// Chosen as the pending animation state; without this component, Init picks Idle.
/// </summary>
public class CharacterSpawnSetting_State : AutoSystemData<CharacterSpawnSetting_State> {
public State state;
public enum State {
Idle, Lie, Sit, FallFromSky
}
}
public class CharacterSpawnSetting_Velocity : AutoSystemData<CharacterSpawnSetting_Velocity> {
public Vector2 velocity;
}
public class CharacterSpawnSetting_Voice : AutoSystemData<CharacterSpawnSetting_Voice> {
public int voiceId;
}
internal static class CharacterWalkRunSpawnUtils {
/// <summary>
/// Shared scratch list, reused across calls and cleared at the start of each Init; a nested call to
/// Init while one is running would clear the list still being iterated.
/// </summary>
private static FastList<Character> characters = new FastList<Character>(1024);
/// <summary>
/// Objects without a Character component are skipped; settingsObj is queried directly, so it must
/// be a live object.
/// </summary>
public static void Init(FastList<GameObject> objects, GameObject settingsObj) {
characters.ClearWithoutCleanup();
for (int i = 0; i < objects.Count; i++) {
Character character = objects[i].GetComponent<Character>();
// The double negation uses Unity's object-to-bool conversion, so both missing and destroyed
// components count as absent.
if (!!character) {
characters.Add(character);
}}
// With no characters, nothing else runs, not even the final state switch.
if (characters.Count == 0) {
return;
}
// The scene angle is 0 when the settings object has no GameSceneReference or its scene has no
// angle. It is added to the fixed look and pointing angles and passed to the reset calculation;
// for example, a scene angle of 90 with SetLookDirAngle 10 gives 100.
float angle = 0;
GameSceneReference gameSceneReference = settingsObj.GetComponent<GameSceneReference>();
if (!!gameSceneReference && SceneState_AngleUtils.HasAngle(gameSceneReference.sceneObject)) {
angle = SceneState_AngleUtils.GetAngle(gameSceneReference.sceneObject);
}
if (!!settingsObj.GetComponent<CharacterSpawnSetting_RandomizeMirrored>()) {
for (int i = 0; i < characters.Count; i++) {
// Random.value lies in [0, 1], so about half the characters prefer the mirrored rendering.
characters[i].animationPlayerRendering.preferMirrored = (Random.value > 0.5f);
}}
CharacterSpawnSetting_Velocity velocitySetting = settingsObj.GetComponent<CharacterSpawnSetting_Velocity>();
if (!!velocitySetting) {
for (int i = 0; i < characters.Count; i++) {
CharacterPhysicsRigidbodyStateUtils.SetPhysicsVelocity(characters[i].physicsRigidbodyState, velocitySetting.velocity);
}}
if (!!settingsObj.GetComponent<CharacterSpawnSetting_EnableTalk>()) {
for (int i = 0; i < characters.Count; i++) {
characters[i].talkingObject.enabled = true;
}}
if (!!settingsObj.GetComponent<CharacterSpawnSetting_RandomizePointingAngle>()) {
for (int i = 0; i < characters.Count; i++) {
// The int overload of Random.Range excludes the maximum, so this yields whole values from -7 to 6.
characters[i].pointingState.pointAngleRandomization = Random.Range(-7, 7);
}}
CharacterSpawnSetting_SetLookDirAngle lookDirSetting = settingsObj.GetComponent<CharacterSpawnSetting_SetLookDirAngle>();
if (!!lookDirSetting) {
for (int i = 0; i < characters.Count; i++) {
characters[i].animationPlayerDirection.lookDirectionAngle = angle + lookDirSetting.angle;
}}
// Applied after the fixed look angle, so when both are present the sampled angle wins.
CharacterSpawnSetting_SetLookDirAngleRange lookDirRandomSetting = settingsObj.GetComponent<CharacterSpawnSetting_SetLookDirAngleRange>();
if (!!lookDirRandomSetting) {
for (int i = 0; i < characters.Count; i++) {
characters[i].animationPlayerDirection.lookDirectionAngle = angle + FloatRangeUtils.GetValue(lookDirRandomSetting.angleRange, Random.value);
}}
// Runs last among the look-angle settings and ignores the scene angle, so it overrides both angle
// settings above.
if (!!settingsObj.GetComponent<CharacterSpawnSetting_RandomizeLookDirAngle>()) {
for (int i = 0; i < characters.Count; i++) {
characters[i].animationPlayerDirection.lookDirectionAngle = Random.Range(0, 360f);
}}
CharacterSpawnSetting_RandomRadius randomRadiusComponent = settingsObj.GetComponent<CharacterSpawnSetting_RandomRadius>();
if (!!randomRadiusComponent) {
for (int i = 0; i < characters.Count; i++) {
float randomized = Random.Range(-randomRadiusComponent.radiusRandomness, randomRadiusComponent.radiusRandomness);
Character character = characters[i];
CharacterPhysicsRigidbodyStateUtils.SetRadiusRandomization(character.physicsRigidbodyState, character.radiusComponent, randomized);
}}
CharacterSpawnSetting_Voice voiceComponent = settingsObj.GetComponent<CharacterSpawnSetting_Voice>();
if (!!voiceComponent) {
for (int i = 0; i < characters.Count; i++) {
characters[i].talkingObject.voiceId = voiceComponent.voiceId;
}}
// Only nextState is set here; the switch to it happens in the final ChangeStateNow loop.
CharacterSpawnSetting_State stateComponent = settingsObj.GetComponent<CharacterSpawnSetting_State>();
if (!!stateComponent) {
for (int i = 0; i < characters.Count; i++) {
switch (stateComponent.state) {
case CharacterSpawnSetting_State.State.Idle: characters[i].animationFsm.nextState = characters[i].animationFsm.GetState<CharacterStateIdle>(); break;
case CharacterSpawnSetting_State.State.Lie: characters[i].animationFsm.nextState = characters[i].animationFsm.GetState<CharacterStateLie>(); break;
case CharacterSpawnSetting_State.State.Sit: characters[i].animationFsm.nextState = characters[i].animationFsm.GetState<CharacterStateSitting>(); break;
case CharacterSpawnSetting_State.State.FallFromSky: characters[i].animationFsm.nextState = characters[i].animationFsm.GetState<CharacterStateFallFromSky>(); break;
}}
} else {
// Without the State setting, every character is still given Idle as its pending state.
for (int i = 0; i < characters.Count; i++) {
characters[i].animationFsm.nextState = characters[i].animationFsm.GetState<CharacterStateIdle>();
}}
// The pointing settings run after the state choice, and each also calls SetStateByType for the
// pointing state on the characters it affects.
CharacterSpawnSetting_PointInDirection pointDirectionComponent = settingsObj.GetComponent<CharacterSpawnSetting_PointInDirection>();
if (!!pointDirectionComponent) {
for (int i = 0; i < characters.Count; i++) {
float realAngle = angle + pointDirectionComponent.angle;
CharacterPointingStateUtils.SetPointAtDirection(characters[i].pointingState, realAngle);
characters[i].animationFsm.SetStateByType<CharacterStatePointing>();
}}
CharacterSpawnSetting_PointAtTarget pointTarget = settingsObj.GetComponent<CharacterSpawnSetting_PointAtTarget>();
if (!!pointTarget) {
for (int i = 0; i < characters.Count; i++) {
CharacterPointingStateUtils.SetPointAtTarget(characters[i].pointingState, pointTarget.targetObject);
characters[i].animationFsm.SetStateByType<CharacterStatePointing>();
}}
CharacterSpawnSetting_PointAtTargetInGroup pointInGroup = settingsObj.GetComponent<CharacterSpawnSetting_PointAtTargetInGroup>();
if (!!pointInGroup) {
for (int i = 0; i < characters.Count; i++) {
// For example, with three characters and idInGroup 1, characters 0 and 2 point at character 1,
// which keeps its own state; idInGroup must be a valid index into the collected list.
if (i != pointInGroup.idInGroup) {
GameObject targetObj = characters[pointInGroup.idInGroup].gameObject;
CharacterPointingStateUtils.SetPointAtTarget(characters[i].pointingState, targetObj);
characters[i].animationFsm.SetStateByType<CharacterStatePointing>();
}}}
CharacterSpawnSetting_MoveDir moveDirSetting = settingsObj.GetComponent<CharacterSpawnSetting_MoveDir>();
if (!!moveDirSetting) {
for (int i = 0; i < characters.Count; i++) {
// Movement settings are assigned to characters only further down, so the component is read here to
// base the speed on the settings the character will end up with, falling back to its current ones.
CharacterSpawnSetting_MovementSettings pendingMovementSettings = settingsObj.GetComponent<CharacterSpawnSetting_MovementSettings>();
float speed = StepSequenceCollectionUtils.GetPossibleMaxSpeed(pendingMovementSettings != null ? pendingMovementSettings.movementSettings.steps : characters[i].movementSettingsManager.currentMovementSettings.steps);
// The target velocity is the direction of the angle scaled by the highest speed the step sequence
// allows; the scene angle is not added here.
var action = new MoveDirectionAction{targetVelocity=(Vector2)(mathutils.angleToVector(moveDirSetting.angle) * speed)};
characters[i].intentReceiver.Do(new CharacterIntent<MoveDirectionAction> { action = action });
}}
CharacterSpawnSetting_Radius radiusSetting = settingsObj.GetComponent<CharacterSpawnSetting_Radius>();
if (!!radiusSetting) {
for (int i = 0; i < characters.Count; i++) {
Character character = characters[i];
CharacterPhysicsRigidbodyStateUtils.SetRadius(character.physicsRigidbodyState, character.radiusComponent, radiusSetting.radius);
}}
if (!!settingsObj.GetComponent<CharacterSpawnSetting_IsKinematic>()) {
for (int i = 0; i < characters.Count; i++) {
CharacterPhysicsRigidbodyStateUtils.SetIsControlledKinematic(characters[i].physicsRigidbodyState, true);
}}
// After this loop, currentMovementSettings holds the new settings, which the
// SetPhysicsVelocityToMaxSpeed step reads below.
CharacterSpawnSetting_MovementSettings movementSettingsComponent = settingsObj.GetComponent<CharacterSpawnSetting_MovementSettings>();
if (!!movementSettingsComponent) {
for (int i = 0; i < characters.Count; i++) {
characters[i].movementSettingsManager.currentMovementSettings = movementSettingsComponent.movementSettings;
}}
// The WorldRectangle is fetched once from containerObject and the same instance is given to every
// character.
CharacterSpawnSetting_BoundsContainer boundsContainerSetting = settingsObj.GetComponent<CharacterSpawnSetting_BoundsContainer>();
if (!!boundsContainerSetting) {
WorldRectangle boundsRect = boundsContainerSetting.containerObject.GetComponent<WorldRectangle>();
for (int i = 0; i < characters.Count; i++) {
characters[i].outOfScreen.containerBounds = boundsRect;
}}
// Runs after BoundsContainer, so this rectangle replaces the container rectangle when both are
// set.
CharacterSpawnSetting_Bounds boundsSetting = settingsObj.GetComponent<CharacterSpawnSetting_Bounds>();
if (!!boundsSetting) {
WorldRectangle boundsRect = boundsSetting.boundsObject.GetComponent<WorldRectangle>();
for (int i = 0; i < characters.Count; i++) {
characters[i].outOfScreen.containerBounds = boundsRect;
}}
CharacterSpawnSetting_FallInHoleEnabled fallInHoleEnabledComponent = settingsObj.GetComponent<CharacterSpawnSetting_FallInHoleEnabled>();
if (!!fallInHoleEnabledComponent) {
for (int i = 0; i < characters.Count; i++) {
characters[i].stateManager.fallInHoleEnabled = fallInHoleEnabledComponent.fallInHoleEnabled;
}}
CharacterSpawnSetting_InputColliderActive setInputActive = settingsObj.GetComponent<CharacterSpawnSetting_InputColliderActive>();
if (!!setInputActive) {
for (int i = 0; i < characters.Count; i++) {
CharacterInputObjectUtils.SetInputColliderEnabled(characters[i].inputObjectState, setInputActive.inputEnabled);
}}
// Runs after InputColliderActive, so mouse presence decides when both are set.
if (!!settingsObj.GetComponent<CharacterSpawnSetting_InputColliderActiveIfMousePresent>()) {
bool mousePresent = Input.mousePresent;
for (int i = 0; i < characters.Count; i++) {
CharacterInputObjectUtils.SetInputColliderEnabled(characters[i].inputObjectState, mousePresent);
}}
CharacterSpawnSetting_PhysicsLayer setPhysicsLayer = settingsObj.GetComponent<CharacterSpawnSetting_PhysicsLayer>();
if (!!setPhysicsLayer) {
for (int i = 0; i < characters.Count; i++) {
CharacterPhysicsRigidbodyStateUtils.SetPhysicsLayer(characters[i].physicsRigidbodyState, setPhysicsLayer.physicsLayer);
}}
if (!!settingsObj.GetComponent<CharacterSpawnSetting_DisablePhysicsCollider>()) {
for (int i = 0; i < characters.Count; i++) {
CharacterPhysicsRigidbodyStateUtils.SetIsPhysicsColliderEnabled(characters[i].physicsRigidbodyState, false);
}}
// Reset moves each character to a position computed from the viewport, the scene angle and the
// settings object, keeping the position it had before the move in targetPositions.
if (settingsObj.GetComponent<CharacterSpawnSetting_Reset>() != null) {
CameraViewport viewport = FirstInstance<CameraGroup>.Object.viewport;
// TempJob native arrays are unmanaged memory and must be disposed; both are released at the end of
// this block.
NativeArray<Vector2> possiblePositions = new NativeArray<Vector2>(characters.Count, Allocator.TempJob);
NativeArray<Vector2> targetPositions = new NativeArray<Vector2>(characters.Count, Allocator.TempJob);
for (int i = 0; i < characters.Count; i++) {
targetPositions[i] = characters[i].visiblePosition;
}
// Reads targetPositions and fills possiblePositions, one entry per character at the same index.
CharacterSpawnUtils.GetResetPositions(settingsObj, viewport, angle, targetPositions, possiblePositions);
for (int i = 0; i < characters.Count; i++) {
Character character = characters[i];
Vector2 possiblePosition = possiblePositions[i];
CharacterPhysicsRigidbodyStateUtils.ResetPosition(character.physicsRigidbodyState, character.outOfScreen, character.inputObjectState, possiblePosition);
}
// The characters then get a move intent back toward the position they held before the reset.
if (!!settingsObj.GetComponent<CharacterSpawnSetting_Reset_MoveToSpawnPosAfterReset>()) {
for (int i = 0; i < characters.Count; i++) {
var action = new MoveTargetAction{targetOffset=targetPositions[i]};
characters[i].intentReceiver.Do(new CharacterIntent<MoveTargetAction> { action = action });
}}
targetPositions.Dispose();
possiblePositions.Dispose();
}
// Placed after the reset, so the direction is measured from each character's visible position at
// that point.
CharacterSpawnSetting_LookAtTargetPoint lookTargetSetting = settingsObj.GetComponent<CharacterSpawnSetting_LookAtTargetPoint>();
if (!!lookTargetSetting) {
for (int i = 0; i < characters.Count; i++) {
characters[i].animationPlayerDirection.lookDirVector = lookTargetSetting.point - characters[i].visiblePosition;
}}
CharacterSpawnSetting_OffsetPhysicsPositionAlongLookDir offsetPhysicsComponent = settingsObj.GetComponent<CharacterSpawnSetting_OffsetPhysicsPositionAlongLookDir>();
if (!!offsetPhysicsComponent) {
for (int i = 0; i < characters.Count; i++) {
Character character = characters[i];
// The new physics position is the current one plus the look direction vector times distance; for
// example, distance 14 along a vector (1, 0) shifts it by (14, 0).
Vector2 newPosition = (character.physicsPosition + (character.animationPlayerDirection.lookDirVector * offsetPhysicsComponent.distance));
CharacterPhysicsRigidbodyStateUtils.ResetPhysicsPosition(character.physicsRigidbodyState, newPosition);
}}
// Reads currentMovementSettings, which the MovementSettings step above may have replaced, and the
// look direction set by the look settings.
if (!!settingsObj.GetComponent<CharacterSpawnSetting_SetPhysicsVelocityToMaxSpeed>()) {
for (int i = 0; i < characters.Count; i++) {
float speed = StepSequenceCollectionUtils.GetPossibleMaxSpeed(characters[i].movementSettingsManager.currentMovementSettings.steps);
Vector2 dir = characters[i].animationPlayerDirection.lookDirVector;
Character character = characters[i];
Vector2 velocity = dir * speed;
CharacterPhysicsRigidbodyStateUtils.ResetPhysicsVelocity(character.physicsRigidbodyState, velocity);
}}
if (settingsObj.GetComponent<CharacterSpawnSetting_InitWithRunStep>() != null) {
for (int i = 0; i < characters.Count; i++) {
CharacterStateUtils.ResetToRunStep(characters[i]);
}}
// Switches each character to its pending state now, after the state, pointing and run-step
// settings have all run.
for (int i = 0; i < characters.Count; i++) {
ComponentFSM.ChangeStateNow(characters[i].animationFsm);
}}
}
