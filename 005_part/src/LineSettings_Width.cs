/*
 * Copies its start-to-end width range into the LineWidthFromFluid settings on the same object
 * every update.
 */
using Playables.Actions;

public class LineSettings_Width : AutoSystemData<LineSettings_Width>
{
	public FloatRange startToEndWidth;

	public class Sys : SimpleSystem<LineSettings_Width>
	{
		protected override void OnUpdateInstance(LineSettings_Width obj)
		{
			obj.gameObject.GetComponent<LineWidthFromFluid>().settings.widthStartToEnd = obj.startToEndWidth;
		}
	}
}
