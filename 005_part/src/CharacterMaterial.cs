using Playables;
using UnityEngine;

/// <summary>
/// Handles character materials.
/// </summary>
public class CharacterMaterial : AutoSystemData<CharacterMaterial>
{
	/// <summary>
	/// The material used for the masked hole layer mode; any other mode uses defaultMaterial.
	/// </summary>
	public Material maskedMaterial;
	public Material defaultMaterial;
}
