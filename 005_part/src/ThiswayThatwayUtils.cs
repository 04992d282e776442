/*
 * Maps pointing vectors to Thisway, Thatway or None relative to a main direction, and back again.
 * It also counts the majority direction in a group and chooses the speech key for a tap from the
 * new and previous directions.
 */
using UnityEngine;

internal static class ThiswayThatwayUtils {
	private static string thisway = "talk_thisway";
	private static string thatway = "talk_thatway";
	private static string nothisway = "talk_nothisway";
	private static string nothatway = "talk_nothatway";
	private static RandomBag<string> agreeThisway = new RandomBag<string>("talk_yes", "talk_thisway", "talk_agreed");
	private static RandomBag<string> agreeThatway = new RandomBag<string>("talk_yes", "talk_thatway", "talk_agreed");

	/// <summary>
	/// The values +1 and -1 let a direction be cast to `int` and used as a sign on the main vector.
	/// </summary>
	public enum PointingDirection{
		None = 0,
		Thisway = 1,
		Thatway = -1,
	}

	/// <summary>
	/// Returns Thisway or Thatway only when the character points within 1 degree of the main
	/// direction or its reverse. Not pointing, or pointing sideways, gives None.
	/// </summary>
	public static PointingDirection GetDir(Character c, Vector2 mainDir){
		if(c.pointingState.pointAtDirection == Vector2.zero){
			return PointingDirection.None;
		}
		if(Vector2.Angle(mainDir, c.pointingState.pointAtDirection) < 1f){
			return PointingDirection.Thisway;
		}
		if(Vector2.Angle(-mainDir, c.pointingState.pointAtDirection) < 1f){
			return PointingDirection.Thatway;
		}
		return PointingDirection.None;
	}

	public static Vector2 GetVector(PointingDirection direction, Vector2 mainDir){
		// Anything other than Thisway, None included, maps to the reversed main direction.
		if(direction != PointingDirection.Thisway){
			return -mainDir;
		}
		return mainDir;
	}

	/// <summary>
	/// Counts the members pointing along `mainDir` and against it. Members pointing elsewhere are
	/// not counted.
	/// </summary>
	public static PointingDirection GetMajorityDir(CharacterGroup group, Vector2 mainDir){
		var thiswayCount = group.groupObjects.TrueCount(character => CharacterPointingStateUtils.IsPointingAtDir(character.pointingState, mainDir));
		var thatwayCount = group.groupObjects.TrueCount(character => {
			var oppositeDir = -mainDir;
			return CharacterPointingStateUtils.IsPointingAtDir(character.pointingState, oppositeDir);
		});
		// A tie, including a group where nobody is counted, is reported as Thatway.
		if(thiswayCount <= thatwayCount){
			return PointingDirection.Thatway;
		}
		return PointingDirection.Thisway;
	}

	/// <summary>
	/// Returns a plain direction line when there is no previous direction, a random agreeing line
	/// when the direction repeats, and a "no" line when it changes. Example: Thatway after Thisway
	/// gives "talk_nothatway". A `pointDir` of None leaves the result null.
	/// </summary>
	public static string GetText(PointingDirection pointDir, PointingDirection lastDir){
		string text = null;
		if(lastDir == PointingDirection.None){
			if(pointDir == PointingDirection.Thisway){
				text = thisway;
			}
			if(pointDir == PointingDirection.Thatway){
				text = thatway;
			}
		}
		else if(pointDir == lastDir){
			if(pointDir == PointingDirection.Thisway){
				text = agreeThisway.GetNext();
			}
			if(pointDir == PointingDirection.Thatway){
				text = agreeThatway.GetNext();
			}
		}
		else{
			if(pointDir == PointingDirection.Thisway){
				text = nothisway;
			}
			if(pointDir == PointingDirection.Thatway){
				text = nothatway;
			}
		}
		return text;
	}
}
