using UnityEngine;

/// <summary>
/// Draws one column per fluid cell. The lower half shows pressure and the upper half shows
/// velocity, each mapped through its own gradient.
/// </summary>
public class Fluid1DDebugTextureSystem : SimpleSystem<Fluid1DDebugTexture>
{
  protected override void OnUpdateInstance(Fluid1DDebugTexture obj)
  {
    var fluid = obj;
    var spriteRenderer = obj.GetComponent<SpriteRenderer>();
    // With no cells there is no width to size the texture to, so nothing is drawn.
    if (fluid.fluidSource.cell.Length == 0)
    {
      return;
    }

    if (fluid.texture == null)
    {
      fluid.texture = new Texture2D(0, 0);
    }

    if (fluid.texture.width != fluid.fluidSource.cell.Length)
    {
      // The texture is 100 pixels tall whatever the cell count, giving 50 rows for pressure and 50
      // for velocity.
      fluid.texture.Resize(fluid.fluidSource.cell.Length, 100);
    }

    if (fluid.sprite == null)
    {
      // The sprite is built once and keeps the texture it was made from, at 16 pixels per unit and
      // pivoted at its centre.
      fluid.sprite = Sprite.Create(fluid.texture, Rect.MinMaxRect(0, 0, fluid.texture.width, fluid.texture.height), Vector2.one * 0.5f, 16);
      spriteRenderer.sprite = fluid.sprite;
    }
    for (int i = 0; i < fluid.texture.width; i++)
    {
      for (int j = 0; j < fluid.texture.height / 2; j++)
      {
        var cell = (Fluid1DCell)fluid.fluidSource.cell[i];
        // InverseLerp clamps to 0..1, so values outside minPressure..maxPressure take the
        // gradient's end colour.
        Color c = fluid.pressureGradient.Evaluate(
          Mathf.InverseLerp(fluid.minPressure, fluid.maxPressure, cell.pressure)
          );
        fluid.texture.SetPixel(i, j, c);
      }

      for (int j = 0; j < fluid.texture.height / 2; j++)
      {
        var cell = (Fluid1DCell)fluid.fluidSource.cell[i];
        Color c = fluid.velocityGradient.Evaluate(
          Mathf.InverseLerp(fluid.minVelocity, fluid.maxVelocity, cell.velocity)
          );
        // This offsets the row by half the height, so velocity fills the rows above the pressure
        // band.
        fluid.texture.SetPixel(i, j + fluid.texture.height / 2, c);
      }
    }

    // SetPixel changes stay on the CPU until Apply uploads them.
    fluid.texture.Apply();
  }
}
