/*
 * Colors a UI Graphic and any TextMeshPro text by the current location. The default Location value
 * gives white content on black; any other value gives black on white. The enable system applies
 * the colors at once. The update system reapplies them whenever LocationManager's current location
 * differs from the stored location field.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIGraphicColorFromLocation : AutoSystemData<UIGraphicColorFromLocation>
{
  public Mode mode;

  internal Location location;

  /// <summary>
  /// Background mode gives the Graphic the background color and Content mode the content color.
  /// Text always gets the content color as face and the background color as outline. Storing
  /// location at the end lets the update system skip frames where nothing changed.
  /// </summary>
  private static void SetLocation(UIGraphicColorFromLocation obj, Location location)
  {
    Color colorC;
    Color colorB;
    if (location == default(Location))
    {
      colorC = Color.white;
      colorB = Color.black;
    }
    else
    {
      colorC = Color.black;
      colorB = Color.white;
    }

    Graphic graphic = obj.GetComponent<Graphic>();

    if (graphic)
    {
      switch (obj.mode)
      {
        case Mode.Background:
          graphic.color = colorB;
          break;

        case Mode.Content:
          graphic.color = colorC;
          break;
      }
    }

    var tmp = obj.GetComponent<TMPro.TextMeshProUGUI>();
    if (tmp)
    {
      tmp.faceColor = colorC;
      tmp.outlineColor = colorB;
    }

    obj.location = location;
  }

  public enum Mode
  {
    Content,
    Background,
  }

  public class ReactiveSys : ReactiveEnableSystem<UIGraphicColorFromLocation>
  {
    protected override void OnEnable(UIGraphicColorFromLocation obj)
    {
      var locationManager = FirstInstance<LocationManager>.Object;

      SetLocation(obj, locationManager.currentLocation);
    }
  }

  public class Sys : UpdateSystem
  {
    public override void OnUpdate()
    {
      ForEach<UIGraphicColorFromLocation>(obj =>
      {
        var locationManager = FirstInstance<LocationManager>.Object;
        if (obj.location != locationManager.currentLocation)
        {
          SetLocation(obj, locationManager.currentLocation);
        }
      });
    }
  }
}
