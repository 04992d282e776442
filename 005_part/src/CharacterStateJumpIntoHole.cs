/*
 * Sends a character into a hole. Entering disables its colliders, aims it at the hole's transform
 * and queues a falling animation chosen by jumpMode, and the hole records it in
 * startFallCharacters. When that animation ends, OnFinishAnim records it in endFallCharacters,
 * plays the hole's fall sound, removes it from its group and marks the object for destroy.
 * targetHoleObject and jumpMode must be set before entering, and pooling resets them.
 */
using UnityEngine;

public class CharacterStateJumpIntoHole : MonoBehaviour, IPoolReturnHandler, IState
{
    internal GameObject targetHoleObject;
    internal JumpMode jumpMode;

    System.Action finishAnimDelegate;

    Character character;
    ComponentFSM fsm;

    void Awake()
    {
        this.character = GetComponent<Character>();
        this.fsm = GetComponent<ComponentFSM>();
        // Converting the method group once lets every entry reuse one delegate instead of
        // allocating a new one each time.
        this.finishAnimDelegate = OnFinishAnim;
    }

    public void ResetForPooling()
    {
        this.targetHoleObject = null;
        this.jumpMode = JumpMode.FallPassive;
    }

    public void OnEnterState()
    {
        character.ResetForStateChange();

        character.physicsRigidbodyState.SetIsStateKinematic(true);

        // Without a previous state nothing past the kinematic flag runs: the colliders stay
        // enabled, no animation is queued and targetHoleObject is not read.
        if (fsm.previousState == null)
        {
            return;
        }

        character.physicsRigidbodyState.SetIsPhysicsColliderEnabled(false);
        character.inputObjectState.SetInputColliderEnabled(false);

        // Always update movement mode
        character.animationPlayerMovement.movementMode = SpriteAnimationMovementMode.MainExtraMixed;

        // Update state

        float angleToHole = AnimationMathUtil.GetLookDirAngle(character.visiblePosition, targetHoleObject.transform.position);

        SpriteAnimation anim = null;
        switch (jumpMode)
        {
            case JumpMode.GetPushed:
                character.animationPlayer.Clear();
                anim = FirstInstance<CharacterManager>.Object.resources.fallingPushedAnims[0];
                character.animationPlayerDirection.lookDirectionAngle = angleToHole;
                break;
            case JumpMode.JumpActive:
                character.animationPlayer.Clear();
                anim = FirstInstance<CharacterManager>.Object.resources.fallingJumpActiveAnims.GetRandomItem();
                character.animationPlayerDirection.lookDirectionAngle = angleToHole;
                break;
            case JumpMode.FallPassive:
                character.animationPlayer.Clear();
                anim = FirstInstance<CharacterManager>.Object.resources.fallingFallPassiveAnims.GetRandomItem();
                character.animationPlayerDirection.lookDirectionAngle = angleToHole;
                break;
            case JumpMode.Run:
            {
                // Run does not clear the player and picks a fall that matches the step in
                // progress, so currentAnim must not be null here.
                if (character.animationPlayer.currentAnim.baseName == "runrightstep-to-runleftstep")
                    anim = FirstInstance<CharacterManager>.Object.resources.fallingFromRunLeftstepAnims.GetRandomItem();
                else if (character.animationPlayer.currentAnim.baseName == "runleftstep-to-runrightstep")
                    anim = FirstInstance<CharacterManager>.Object.resources.fallingFromRunRightstepAnims.GetRandomItem();
                else
                    anim = FirstInstance<CharacterManager>.Object.resources.fallingJumpActiveAnims.GetRandomItem();
                var radius = targetHoleObject.GetComponent<Radius>();
                var distanceFromCenter = Vector2.Distance(character.visiblePosition, targetHoleObject.transform.position);
                // Keeps the heading inside the hole's radius minus 3 units. For example, radius 13
                // at distance 10 gives atan(10/10) = 45°, so a run heading 60° off the centre line
                // is clamped to 45°.
                var maxAngle = Mathf.Atan((radius.value + -3) / distanceFromCenter) * Mathf.Rad2Deg;
                var angleDelta = Mathf.DeltaAngle(angleToHole, character.animationPlayerDirection.lookDirectionAngle);
                angleDelta = Mathf.Clamp(angleDelta, -maxAngle, maxAngle);
                character.animationPlayerDirection.lookDirectionAngle = angleToHole + angleDelta;
                break;
            }
        }

        character.animationPlayer.AddToQueue(anim, finishAnimDelegate);
        var hole = targetHoleObject.GetComponent<Hole>();
        hole.startFallCharacters.Add(character);
    }

    public void OnExitState()
    {
        // NOP
    }

    /// <summary>
    /// Runs once the queued fall animation ends; targetHoleObject must still be set at that point,
    /// so ResetForPooling must not clear it first.
    /// </summary>
    void OnFinishAnim()
    {
        var hole = targetHoleObject.GetComponent<Hole>();
        hole.endFallCharacters.Add(character);
        hole.fallHoleSound.Play(hole.gameObject, character.visiblePosition);
        if (character.group)
            character.group.Remove(character);
        character.gameObject.MarkForDestroy();
    }
}
