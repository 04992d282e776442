/*
 * Switches all of an object's sprite renderers between a masked and an unmasked material,
 * depending on whether its hole state is Inside or InsideCompletely.
 */
using UnityEngine;

public class SimpleHoleMaskMaterials : AutoSystemData<SimpleHoleMaskMaterials>
{
    public Material maskedMaterial;
    public Material notMaskedMaterial;

    internal bool isMasked;
    
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            // The first pass sets isMasked and the second applies it, so within one update the
            // material matches the state just read. Objects without SimpleHoleObjectState keep
            // isMasked false.
            ForEach<SimpleHoleMaskMaterials,SimpleHoleObjectState>((obj, holeState) =>
            {
                obj.isMasked = holeState.state == SimpleHoleObjectState.State.Inside ||
                               holeState.state == SimpleHoleObjectState.State.InsideCompletely;
            });;
            
            ForEach<SimpleHoleMaskMaterials,SpriteAnimationRendering>((obj, rendering) =>
            {
                var material = obj.isMasked? obj.maskedMaterial : obj.notMaskedMaterial;
                for (int i = 0; i < rendering.renderers.Count; i++)
                {
                    // Assigning sharedMaterial replaces the reference without making a
                    // per-renderer copy of the material.
                    rendering.renderers[i].sharedMaterial = material;
                }
            });
        }
    }
}
