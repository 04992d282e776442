/*
 * Finds the index of the listed angle nearest a given angle, measuring wrap-around differences;
 * returns -1 for an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

internal static class CharacterStateFallFromSkyUtils {
	
	public static int FindClosestAngleId(List<float> angles, float angle) {
		float minDiff = float.MaxValue;
		int id = -1;
		for(int i = 0; i < angles.Count; i++) {
			float dif = Mathf.Abs(Mathf.DeltaAngle(angles[i], angle));
			if(dif < minDiff) {
				minDiff = dif;
				id = i;
			}
		}
		return id;
	}
}
