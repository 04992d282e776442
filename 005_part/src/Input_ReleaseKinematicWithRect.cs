/*
 * Every frame, each character whose physics collider overlaps the WorldRectangle is queued for
 * kinematic release.
 */
using UnityEngine;

using Playables;

public class Input_ReleaseKinematicWithRect : InputScheme
{
	public GameObject autoReleaseRectangle;

	public LayerMask layerMask = ~0;
	
	/// <summary>
	/// Overlaps beyond 2048 colliders in one frame are not returned.
	/// </summary>
	private Collider2D[] results = new Collider2D[2048];

	public override void OnUpdate()
	{
		base.OnUpdate();

		var rect = autoReleaseRectangle.GetComponent<WorldRectangle>().rect;
		var count = Physics2D.OverlapBoxNonAlloc(rect.center, rect.size, 0, results, layerMask);
		for (int i = 0; i < count; i++) 
		{
			var physics = results[i].GetComponent<CharacterPhysicsObject>();
			if (physics)
			{
				var character = physics.owner.GetComponent<Character>();
				// This runs on every frame a character stays in the box, and there is no duplicate
				// check here.
				GetComponent<KinematicRelease>().charactersToRelease.Add(character);
			}
		}
	}
}
