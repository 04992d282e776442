using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterBasicJobTests
{
    [Fact]
    public void J26_SpawnedCharacterStandsIdleWithItsBodyInPhysics()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        var character = CharacterHarness.Spawn(group, new Vector2(2, 1));
        FrameLoop.Frames(10);

        Assert.IsType<CharacterStateIdle>(character.animationFsm.currentState);
        var stand = CharacterHarness.Manager.resources.standAnims[0];
        Assert.Same(stand, character.animationPlayer.currentAnim);
        Assert.Contains(character.animationPlayerRendering.renderers[0].sprite, stand.frames.SelectMany(f => f.spriteData).SelectMany(d => d.sprites));
        var physicsObject = character.physicsRigidbodyState.physicsObject;
        Assert.False(physicsObject.physicsRigidbody.isKinematic);
        Assert.Equal(15f, physicsObject.frictionJoint.maxForce);
        Assert.Same(physicsObject.effectorTriggerPhysicsObj, Physics2D.OverlapPoint(new Vector2(2, 1)));
        Assert.Equal(new Vector2(2, 1), (Vector2)character.transform.position);
        Assert.Equal(new[] { character }, group.groupObjects);
    }
}
