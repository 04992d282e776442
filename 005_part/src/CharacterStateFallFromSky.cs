/*
 * Entering pins the character's kinematic physics body at its visible position and clears its
 * animations. It then spawns a separate falling object and gives it the falling angle closest to
 * the current look direction. CharacterSystem_UpdateState watches that object and moves to
 * CharacterStateLie once it finishes.
 */
using UnityEngine;

public class CharacterStateFallFromSky : MonoBehaviour, IState
{
    Character character;
    public GameObject fallingCharacterObj { get; set; }

    void Awake()
    {
        character = GetComponent<Character>();
    }

    public void OnEnterState()
    {
        character.ResetForStateChange();

        character.physicsRigidbodyState.SetIsStateKinematic(true);
        character.MovePhysicsObjectToAnimObject();

        character.animationPlayer.Clear();

        fallingCharacterObj = FirstInstance<CharacterManager>.Object.fallingInstantiator.Create(character.transform, character.visiblePosition);
        FallingAnimations angles = fallingCharacterObj.GetComponent<FallingAnimations>();
        fallingCharacterObj.GetComponent<FallingCharacter>().animationId = CharacterStateFallFromSkyUtils.FindClosestAngleId(angles.angles, character.animationPlayerDirection.lookDirectionAngle);
    }

    public void OnExitState()
    {
        // Unity's boolean check also skips an object that CharacterSystem_UpdateState has already
        // destroyed and nulled.
        if (fallingCharacterObj)
        {
            fallingCharacterObj.Destroy();
        }
    }
}
