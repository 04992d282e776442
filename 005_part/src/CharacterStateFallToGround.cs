/*
 * Knocks the character over with its physics kinematic at the visible position. It faces along the
 * push, plays a random knockover animation held on its last frame, then turns 180° and queues
 * CharacterStateLie. Callers set forceSourceObject before entering, and exit clears it so a later
 * entry does not reuse it.
 */
using UnityEngine;

public class CharacterStateFallToGround : MonoBehaviour, IState
{
    [System.NonSerialized]
    public GameObject forceSourceObject;

    Character character;
    ComponentFSM fsm;

    void Awake()
    {
        character = GetComponent<Character>();
        fsm = GetComponent<ComponentFSM>();
    }

    public void OnEnterState()
    {
        character.ResetForStateChange();

        character.physicsRigidbodyState.SetIsStateKinematic(true);
        character.MovePhysicsObjectToAnimObject();

        character.animationPlayer.endMode = SpriteAnimationPlayer.EndMode.Hold;

        // Update look direction to force source
        if (forceSourceObject)
        {
            // The angle runs from the force source toward the character, so the character looks
            // away from the source.
            character.animationPlayerDirection.lookDirectionAngle = AnimationMathUtil.GetLookDirAngle(forceSourceObject.transform.position, character.visiblePosition);
        }
        character.animationPlayer.ClearAndPlay(FirstInstance<CharacterManager>.Object.resources.standKnockoverLie.GetRandomItem(), () =>
        {
            // 180°
            character.animationPlayerDirection.lookDirectionAngle += 180;
            fsm.nextState = fsm.GetState<CharacterStateLie>();
        });
    }

    public void OnExitState()
    {
        forceSourceObject = null;
    }
}
