/*
 * Shows a scene preview either as a static sprite or as a live camera image. The first system
 * shows the live RawImage only when this object's entry point address equals the active scene's;
 * otherwise it shows the static Image. The second system gives an enabled live image the capture
 * object's render texture and sets the AspectRatioFitter to that texture's shape.
 */
using System;
using Playables.LineMeshGenerator;
using UnityEngine;
using UnityEngine.UI;

public class UIScenePreview : AutoSystemData<UIScenePreview>
{
  public GameObject previewStaticImageObject;

  public GameObject previewLiveImageObject;

  public GameObject gameCameraTextureCaptureObject;

  internal Sprite previewSprite;

  public class Sys : UpdateSystem
  {
    public override void OnUpdate()
    {
      ForEach<UIScenePreview>(obj =>
      {
        var sceneManager = FirstInstance<GameSceneManager>.Object;

        var activeSceneEntryPointAddress = GameSceneManagerUtils.GetActiveSceneEntryPointAddress(sceneManager);

        var entryPointAddressComponent = obj.GetComponent<EntryPointAddressComponent>();

        var staticImage = obj.previewStaticImageObject.GetComponent<Image>();
        var liveImage = obj.previewLiveImageObject.GetComponent<RawImage>();

        // The sprite is reassigned every update, so changes to previewSprite appear without any
        // other call.
        staticImage.sprite = obj.previewSprite;

        var showLiveImage = entryPointAddressComponent.address == activeSceneEntryPointAddress;

        staticImage.enabled = !showLiveImage;
        liveImage.enabled = showLiveImage;
      });
    }
  }

  public class ApplyRenderTextureSys : UpdateSystem
  {
    public override void OnUpdate()
    {
      ForEach<UIScenePreview>(obj =>
      {
        var liveImage = obj.previewLiveImageObject.GetComponent<RawImage>();

        if (liveImage.enabled)
        {
          var renderTexture = obj.gameCameraTextureCaptureObject.GetComponent<GameCameraTextureCapture>().renderTexture;

          liveImage.texture = renderTexture;

          // For example, a 1920 by 1080 render texture gives an aspect ratio of about 1.78.
          obj.previewLiveImageObject.GetComponent<AspectRatioFitter>().aspectRatio =
            ((float)renderTexture.width) / ((float)renderTexture.height);
        }
      });
    }
  }
}
