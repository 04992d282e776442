/// <summary>
/// Holds the layer, the optional group filter and the target hole for the run trigger.
/// </summary>
public class HoleRunTrigger : AutoSystemData<HoleRunTrigger>
{
    public CharacterGroup groupFilter;
    public bool useGroupFilter;
    public CharacterPhysicsLayer layer;
    public Hole hole;
}
