/// <summary>
/// Zeroes each player's currentPlayCount, which the instance system increments.
/// </summary>
public class SoundPlayerCounterReset : SimpleSystem<SoundDefinitionPlayer>
{
	protected override void OnUpdateInstance(SoundDefinitionPlayer obj)
	{
		obj.currentPlayCount = 0;
	}
}
