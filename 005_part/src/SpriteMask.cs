/*
 * Uses a SpriteRenderer's sprite as a mask on this object's renderer through a
 * MaterialPropertyBlock, in both edit and play mode. The block and the renderer are cached on
 * enable. Each update, the system writes the mask texture, its scale, the inverse mask transform
 * and the inverted flag into the block.
 */
using UnityEngine;
[ExecuteInEditMode]
public class SpriteMask : AutoSystemData<SpriteMask>
{
    public SpriteRenderer maskSource;

    public bool inverted;

    internal MaterialPropertyBlock materialPropertyBlock;

    internal Renderer render;

    protected override void OnEnable()
    {
        base.OnEnable();

        if(materialPropertyBlock == null)
        {
            materialPropertyBlock = new MaterialPropertyBlock();
        }

        render = GetComponent<Renderer>();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (!Application.isPlaying)
        {
            //unity holds on if we don't reset the property block
            materialPropertyBlock.Clear();
            render.SetPropertyBlock(materialPropertyBlock);
        }
    }
}
[RunInEditMode]
public class SpriteMaskSystem : SimpleSystem<SpriteMask>
{
    protected override void OnUpdateInstance(SpriteMask obj)
    {
        obj.materialPropertyBlock.Clear();
        // Reading the renderer's current block keeps any properties other code has set on it.
        obj.render.GetPropertyBlock(obj.materialPropertyBlock);

        if (obj.maskSource && obj.maskSource.sprite)
        {
            var textureSizeX = obj.maskSource.sprite.rect.width / obj.maskSource.sprite.pixelsPerUnit;
            var textureSizeY = obj.maskSource.sprite.rect.height / obj.maskSource.sprite.pixelsPerUnit;

            // The pivot is converted from pixels to world units. For example, a pivot of 32 on a
            // 64-pixel-wide sprite at 100 pixels per unit gives 0.32.
            var pivot = new Vector2(obj.maskSource.sprite.pivot.x / obj.maskSource.sprite.rect.width * textureSizeX,
                obj.maskSource.sprite.pivot.y / obj.maskSource.sprite.rect.height * textureSizeY);

            var transformMatrix = Matrix4x4.identity;
            transformMatrix *= Matrix4x4.TRS(obj.maskSource.transform.position, obj.maskSource.transform.rotation, obj.maskSource.transform.lossyScale);
            transformMatrix *= Matrix4x4.Translate(-pivot);

            obj.materialPropertyBlock.SetTexture("_MaskTex", obj.maskSource.sprite.texture);
            obj.materialPropertyBlock.SetVector("_MaskTex_ST", new Vector4(1f / textureSizeX, 1f / textureSizeY, 0, 0));
            // The inverse takes a world position to units measured from the sprite's bottom-left
            // corner. The _MaskTex_ST scale of one over the size then maps that span to 0 to 1.
            obj.materialPropertyBlock.SetMatrix("_MaskTransformInverse", transformMatrix.inverse);
            obj.materialPropertyBlock.SetFloat("_MaskInverted", obj.inverted ? 1f : 0f);
        }

        obj.render.SetPropertyBlock(obj.materialPropertyBlock);
    }
}
