/// <summary>
/// Switches the first two renderers to the masked or the default shared material by hole layer
/// mode; masked mode also puts the first renderer at sorting order -1 instead of 1.
/// </summary>
public static class CharacterMaterialUtils
{
    public static void SetBelowHoleMaterial(CharacterMaterial material, SpriteAnimationRendering rendering,
        CharacterHoleLayerMode mode)
    {
        bool isMasked = mode == CharacterHoleLayerMode.Masked;
        
        rendering.renderers[0].sharedMaterial = isMasked ? material.maskedMaterial : material.defaultMaterial;
        rendering.renderers[0].sortingOrder = isMasked ? -1 : 1;
        
        rendering.renderers[1].sharedMaterial = isMasked ? material.maskedMaterial : material.defaultMaterial;
    }
}
