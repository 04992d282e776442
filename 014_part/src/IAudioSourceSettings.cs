/// <summary>
/// Lets a component on a sound instance override the definition's listener id.
/// </summary>
public interface IAudioSourceSettings
{
	int listenerId { get; }
}
