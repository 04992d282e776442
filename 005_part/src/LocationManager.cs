/// <summary>
/// Holds the current Location that LocationBasedMaterial components follow.
/// </summary>
public class LocationManager : AutoSystemData<LocationManager>
{
	public Location currentLocation;
}
