/*
 * Two flags for channel output and input openness, both default true.
 */
using Playables.Actions;

public class ChannelOpenState : AutoSystemData<ChannelOpenState>
{
	public bool isOutputOpen = true;
	public bool isInputOpen  = true;
}
