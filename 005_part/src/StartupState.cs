/// <summary>
/// Startup phase and entry point chosen by LoadingSystem's StartupSequence.
/// </summary>
public class StartupState : AutoSystemData<StartupState>
{
	public enum State
	{
		NotStarted,
		Starting,
		Finished
	}

	internal State state = State.NotStarted;
	internal EntryPointAddress entryPointAddress = EntryPointAddress.NoAddress;
}
