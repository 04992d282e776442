/// <summary>
/// Registers camera zoom systems from base zoom through orthographic size to the viewport.
/// </summary>
public class UpdateCameraViewportSystemsGroup : UpdateSystemGroup
{
    public UpdateCameraViewportSystemsGroup()
    {
        AddSystem<CameraBaseZoomFromScreenSize.UpdateSys>();
        AddSystem<CameraRenderZoom.Sys>();
        AddSystem<CameraOrthoSizeFromZoom.Sys>();
        AddSystem<CameraViewport.Sys>(); 
    }
}
