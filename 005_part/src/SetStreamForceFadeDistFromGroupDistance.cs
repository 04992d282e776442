/*
 * Sets the stream-force range minimum of two force objects to half the distance between them.
 * Example: with the objects 10 units apart, both minimums become 5, the midpoint distance from
 * either one.
 */
using UnityEngine;

public class SetStreamForceFadeDistFromGroupDistance : AutoSystemData<SetStreamForceFadeDistFromGroupDistance> {
	public GameObject group1ForceObject;
	public GameObject group2ForceObject;

	#region System

	public class Sys : SimpleSystem<SetStreamForceFadeDistFromGroupDistance> {
		protected override void OnUpdateInstance(SetStreamForceFadeDistFromGroupDistance obj) {
			var dist = Vector3.Distance(obj.group1ForceObject.transform.position,obj.group2ForceObject.transform.position);
			var stream1 = obj.group1ForceObject.GetComponent<ForceBufferForce_Stream>();
			// The range is read, changed and written back, rather than edited in place.
			var range1 = stream1.streamForceRange;
			range1.min = dist/2;
			stream1.streamForceRange = range1;
			
			var stream2 = obj.group2ForceObject.GetComponent<ForceBufferForce_Stream>();
			var range2 = stream2.streamForceRange;
			range2.min = dist/2;
			stream2.streamForceRange = range2;
		}
	}

	#endregion
}
