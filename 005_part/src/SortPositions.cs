/// <summary>
/// This is a marker whose presence makes Position2DGeneratorUtils sort generated positions.
/// </summary>
public class SortPositions : AutoSystemData<SortPositions>
{
}
