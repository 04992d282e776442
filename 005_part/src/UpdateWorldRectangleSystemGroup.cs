/// <summary>
/// Nested UpdateSystemGroup that adds world rectangles from screen, transform, renderer bounds,
/// colliders and children, then derives world rectangles from local ones.
/// </summary>
public class UpdateWorldRectangleSystemGroup
: UpdateSystemGroup
{
  public UpdateWorldRectangleSystemGroup()
  {
     AddSystem<WorldRectangleFromScreen.UpdateRectSys>();
     AddSystem<WorldRectangleFromTransform.Sys>();
     AddSystem<WorldRectangleFromRendererBounds.UpdateSys>();
     AddSystem<WorldRectangleFromColliders.UpdateSys>();
     AddSystem<WorldRectangleFromChildren.UpdateSys>();
     AddSystem<LocalRectangle.UpdateWorldFromLocalSys>();
  }
}
