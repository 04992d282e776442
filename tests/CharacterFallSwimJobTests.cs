using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterFallSwimJobTests
{
    [Fact]
    public void J27_SpawnerSendsItsCountFromTheResetPointBackToTheSpawnPosition()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        var spawner = CharacterHarness.Spawner<SpawnCharacterAtPosition>(group, s =>
        {
            s.transform.position = new Vector3(2, 0, 0);
            s.gameObject.AddComponent<SpawnCount>().count = 1;
            s.gameObject.AddComponent<CharacterSpawnSetting_SetLookDirAngle>().angle = 90;
            s.gameObject.AddComponent<CharacterSpawnSetting_Reset>();
            s.gameObject.AddComponent<CharacterSpawnSetting_Reset_ModeWithOffset>();
            s.gameObject.AddComponent<CharacterSpawnSetting_Reset_Offset>().offset = 4;
            s.gameObject.AddComponent<CharacterSpawnSetting_Reset_MoveToSpawnPosAfterReset>();
        });
        FrameLoop.Frame();
        Assert.Single(group.groupObjects);
        Assert.All(group.groupObjects, c => Assert.Equal(-2, c.visiblePosition.x, 2));
        Assert.All(group.groupObjects, c => Assert.IsType<CharacterIntent<MoveTargetAction>>(c.intentReceiver.currentIntent));

        FrameLoop.Frames(200);

        Assert.Equal(0, spawner.GetComponent<SpawnCount>().count);
        Assert.Single(group.groupObjects);
        Assert.All(group.groupObjects, c => Assert.True(Vector2.Distance(c.visiblePosition, new Vector2(2, 0)) < 1, c.visiblePosition.ToString()));
        Assert.All(group.groupObjects, c => Assert.Null(c.intentReceiver.currentIntent));
        Assert.All(group.groupObjects, c => Assert.IsType<CharacterStateIdle>(c.animationFsm.currentState));
    }
    [Fact]
    public void J28_GroupWrapsDestroysAdoptsAndSetsTheLayerOfItsMembers()
    {
        CharacterHarness.Start();
        var bounds = CharacterHarness.SceneObject<WorldRectangle>(r => r.rect = new Rect(-5, -5, 10, 10));
        System.Action<GameObject> walkOutRight = s =>
        {
            s.AddComponent<CharacterSpawnSetting_Bounds>().boundsObject = bounds.gameObject;
            s.AddComponent<CharacterSpawnSetting_MoveDir>().angle = 0;
        };
        var wrapping = CharacterHarness.Group();
        var wrap = CharacterHarness.SceneObject<CharacterGroupWrap>(w => { w.targetGroupObject = wrapping.gameObject; w.wrapRectangleObject = bounds.gameObject; });
        var layer = CharacterHarness.SceneObject<CharacterSetPhysicsLayerForGroup>(l =>
        {
            l.targetGroup = wrapping.gameObject;
            l.gameObject.AddComponent<CharacterPhysicsLayerComponent>().physicsLayer = CharacterPhysicsLayer.Layer2;
        });
        wrapping.gameObject.AddComponent<CharacterGroupInputState>();
        var wrapper = CharacterHarness.Spawn(wrapping, new Vector2(3, 0), walkOutRight);
        var leaving = CharacterHarness.Group();
        leaving.gameObject.AddComponent<CharacterGroupDestroy>();
        var leaver = CharacterHarness.Spawn(leaving, new Vector2(3, 2), walkOutRight);
        // A group enabled over a character it holds adopts it.
        var first = CharacterHarness.Group();
        var adopted = CharacterHarness.Spawn(first, new Vector2(-3, -3));
        CharacterGroupUtils.Remove(first, adopted);
        var adopting = CharacterHarness.SceneObject<CharacterGroup>(g => adopted.transform.SetParent(g.transform));
        FrameLoop.Frames(2);
        Assert.Equal(new[] { adopted }, adopting.groupObjects);
        Assert.Equal(LayerMask.NameToLayer("PHYSICS2"), wrapper.physicsRigidbodyState.physicsObject.gameObject.layer);

        CharacterHarness.Pointer(wrapper.visiblePosition + Vector2.up, true);
        Assert.True(wrapping.GetComponent<CharacterGroupInputState>().isPressed);
        CharacterHarness.Pointer(new Vector2(-4, 4), false);
        Assert.False(wrapping.GetComponent<CharacterGroupInputState>().isPressed);
        bool wrapped = false;
        for (int i = 0; i < 200 && !wrapped; i++)
        {
            FrameLoop.Frame();
            wrapped = wrap.wrapped.Contains(wrapper);
        }

        Assert.True(wrapped);
        Assert.True(wrapper.visiblePosition.x < -4, wrapper.visiblePosition.ToString());
        Assert.Equal(new[] { wrapper }, wrapping.groupObjects);
        Assert.Empty(leaving.groupObjects);
        Assert.False(leaver.gameObject.activeInHierarchy);
    }
}
