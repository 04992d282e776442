/*
 * Renders the game camera once into a single-channel texture sized for a button, on frames where
 * the EnableDisableCheck reports wasEnabled. The render height is the screen height scaled by the
 * button's share of the canvas height, and the width follows from the button's aspect ratio. The
 * texture is rebuilt only when that size changes. The camera's orthographic size and target
 * texture are changed only around the Render call and put back afterwards.
 */
using UnityEngine;

/// <summary>
/// Auto-generated system data for GameCameraTextureCapture
/// </summary>
[RequireComponent(typeof(CameraReferenceObject))]
public class GameCameraTextureCapture : AutoSystemData<GameCameraTextureCapture>
{
    public GameObject canvasObject;
    public RenderTexture renderTexture;
    public float buttonWidth = 1024;
    public float buttonHeight = 576;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((GameCameraTextureCapture obj, EnableDisableCheck enableCheck) =>
            {
                if (!enableCheck.wasEnabled)
                {
                    return;
                }

                var gameObject = obj.GetComponent<CameraReferenceObject>().targetCamera;
                var cam = gameObject.GetComponent<GameCameraManager>().cam.GetComponent<Camera>();
                var buttonRatio = obj.buttonWidth / obj.buttonHeight;
                var canvasRect = obj.canvasObject.GetComponent<RectTransform>().rect;
                var buttonHeightNormalized = obj.buttonHeight / canvasRect.height;
                // Example: a button 576 high on a canvas 1080 high, on a 1440-pixel screen, gives
                // 768. Width is then 768 × 1024/576 ≈ 1365.
                var renderHeight = Mathf.RoundToInt(Screen.height * buttonHeightNormalized);
                var renderWidth = Mathf.RoundToInt(renderHeight * buttonRatio);

                // An existing texture of the right size is reused. Otherwise the old one is
                // destroyed before its replacement is created.
                if (obj.renderTexture == null || obj.renderTexture.width != renderWidth || obj.renderTexture.height != renderHeight)
                {
                    if (obj.renderTexture)
                    {
                        Object.Destroy(obj.renderTexture);
                    }

                    // An R8 color format with a 24-bit depth buffer. Mips are generated
                    // automatically after rendering, so trilinear filtering can sample them when
                    // the texture is drawn smaller.
                    obj.renderTexture = new RenderTexture(renderWidth, renderHeight, 24, RenderTextureFormat.R8);
                    obj.renderTexture.useMipMap = true;
                    obj.renderTexture.autoGenerateMips = true;
                    obj.renderTexture.wrapMode = TextureWrapMode.Clamp;
                    obj.renderTexture.filterMode = FilterMode.Trilinear;
                }

                // The orthographic size is divided by the button aspect over the camera's base
                // zoom for this render only. With aspect 16/9 and baseZoom 1, it is divided by
                // about 1.78.
                var ratio = buttonRatio / gameObject.GetComponent<CameraZoom>().baseZoom;
                cam.orthographicSize /= ratio;
                // The previous target is kept so that the camera's normal output is restored right
                // after the capture.
                var renderTextureBefore = cam.targetTexture;
                cam.targetTexture = obj.renderTexture;

                cam.Render();

                cam.targetTexture = renderTextureBefore;
                cam.orthographicSize *= ratio;
            });
        }
    }
}
