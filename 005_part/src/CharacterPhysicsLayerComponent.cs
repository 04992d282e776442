
/// <summary>
/// Names the physics layer that group systems apply to characters.
/// </summary>
public class CharacterPhysicsLayerComponent : AutoSystemData<CharacterPhysicsLayerComponent>
{
    public CharacterPhysicsLayer physicsLayer;
}
