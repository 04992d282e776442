/*
 * Paints a debug image of a one-dimensional fluid onto the object's sprite, with one texture
 * column per cell, the lower half colored by pressure and the upper half by velocity. The texture
 * and sprite are created lazily and cached on the component. The texture's pixels are refilled and
 * uploaded on every update that has cells.
 */
using UnityEngine;

public class Fluid1DDebugTextureSystem : SimpleSystem<Fluid1DDebugTexture>
{
  protected override void OnUpdateInstance(Fluid1DDebugTexture obj)
  {
    var spriteRenderer = obj.GetComponent<SpriteRenderer>();
    if (obj.fluidSource.cell.Length == 0)
    {
      return;
    }

    if (obj.texture == null)
    {
      obj.texture = new Texture2D(0, 0);
    }

    if (obj.texture.width != obj.fluidSource.cell.Length)
    {
      // Height is fixed at 100 rows, so rows 0–49 show pressure and rows 50–99 show velocity.
      obj.texture.Resize(obj.fluidSource.cell.Length, 100);
    }

    if (obj.sprite == null)
    {
      obj.sprite = Sprite.Create(obj.texture, Rect.MinMaxRect(0, 0, obj.texture.width, obj.texture.height), Vector2.one * 0.5f, 16);
      spriteRenderer.sprite = obj.sprite;
    }
    for (int i = 0; i < obj.texture.width; i++)
    {
      for (int j = 0; j < obj.texture.height / 2; j++)
      {
        var cell = (Fluid1DCell)obj.fluidSource.cell[i];
        Color c = obj.pressureGradient.Evaluate(
          Mathf.InverseLerp(obj.minPressure, obj.maxPressure, cell.pressure)
          );
        obj.texture.SetPixel(i, j, c);
      }

      for (int j = 0; j < obj.texture.height / 2; j++)
      {
        var cell = (Fluid1DCell)obj.fluidSource.cell[i];
        Color c = obj.velocityGradient.Evaluate(
          Mathf.InverseLerp(obj.minVelocity, obj.maxVelocity, cell.velocity)
          );
        obj.texture.SetPixel(i, j + obj.texture.height / 2, c);
      }
    }

    obj.texture.Apply();
  }
}
