/// <summary>
/// Update group that registers one system, CameraBaseZoomFromScreenSize.RequestUpdateSys;
/// LoadSequence updates it once before scene setup.
/// </summary>
internal class BeforeLoadSystemsGroup : UpdateSystemGroup
{
	public BeforeLoadSystemsGroup()
	{
		AddSystem<CameraBaseZoomFromScreenSize.RequestUpdateSys>();
	}
}
