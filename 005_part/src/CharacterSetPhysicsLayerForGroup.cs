/*
 * Each update, every member of the target group is set to the physics layer named on the same
 * object.
 */
using UnityEngine;

public class CharacterSetPhysicsLayerForGroup : AutoSystemData<CharacterSetPhysicsLayerForGroup>
{
    public GameObject targetGroup;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<CharacterSetPhysicsLayerForGroup, CharacterPhysicsLayerComponent>((obj, physicsLayer) =>
            {
                CharacterGroup group = obj.targetGroup.GetComponent<CharacterGroup>();

                for (int i = 0; i < group.groupObjects.Count; i++)
                {
                    Character ch = group.groupObjects[i];
                    // Calls SetPhysicsLayer only when the layer differs, so members already on the
                    // right layer cost one comparison.
                    if (ch.physicsRigidbodyState.characterPhysicsLayer != physicsLayer.physicsLayer)
                    {
                        CharacterPhysicsRigidbodyStateUtils.SetPhysicsLayer(ch.physicsRigidbodyState, physicsLayer.physicsLayer);
                    }
                }
            });
        }
    }
}
