/*
 * Switches a renderer's material between an inside and an outside version to match
 * LocationManager.currentLocation. The update system acts only when the stored location differs,
 * and the enable system applies the material as soon as the component is enabled.
 */
using UnityEngine;

public class LocationBasedMaterial : AutoSystemData<LocationBasedMaterial>
{
	public Material outsideMaterial;
	public Material insideMaterial;
	/// <summary>
	/// Location applied last; each update compares it so the material is set only on a change.
	/// </summary>
	internal Location location;

	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			ForEach((LocationBasedMaterial obj, Renderer renderer) =>
			{
				var manager = FirstInstance<LocationManager>.Object;
				if (obj.location == manager.currentLocation)
					return;

				LocationBasedMaterialUtils.UpdateMaterial(obj, renderer, manager.currentLocation);
			});
		}
	}

	public class ReactiveSys : ReactiveEnableSystem<LocationBasedMaterial>
	{
		protected override void OnEnable(LocationBasedMaterial obj)
		{
			LocationBasedMaterialUtils.UpdateMaterial(
				obj,
				obj.GetComponent<Renderer>(),
				FirstInstance<LocationManager>.Object.currentLocation);
		}
	}
}

internal static class LocationBasedMaterialUtils
{
	public static void UpdateMaterial(LocationBasedMaterial obj, Renderer renderer, Location location)
	{
		var target = location == Location.Inside ? obj.insideMaterial : obj.outsideMaterial;
		// When the location has no material, the renderer is hidden rather than drawn with null.
		renderer.enabled = target != null;
		renderer.sharedMaterial = target;
		obj.location = location;
	}
}
