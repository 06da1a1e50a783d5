/*
 * Builds and stores dance charts as arrays of packed integers, one integer per timed move. Each
 * move packs a hit result, a key marker, an animation id and an absolute time into separate bit
 * fields. The Make and Add helpers write those fields and the DanceMove accessors read them back.
 * The static constructor uses the helpers to build one built-in chart per level. A static registry
 * of DanceInfo records, keyed by song, holds charts added at run time. The Get methods read from
 * the registry when the index is registered and fall back to the built-in charts, names and times
 * otherwise.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

/// <summary>
/// One level's chart of packed moves; moves stays null until SetDanceData or the inspector fills
/// it.
/// </summary>
[Serializable]
public class MoveList
{
	public int[] moves;
	public MoveList() {
	}
}

/// <summary>
/// Per-song record stored in danceList; viewTime and danceData are both indexed by level, 0 to
/// dance_level_count - 1.
/// </summary>
[Serializable]
public class DanceInfo
{
	public string song;
	public string displayName;
	public int[] viewTime;
	public MoveList[] danceData;
	public bool unlock;
	public DanceInfo() {
		unlock = true;
	}
}

[Serializable]
public class NS_Dance : MonoBehaviour
{
	public NS_Dance() {
	}
	/// <summary>
	/// Hit result codes are perfect 0, good 1, ok 2 and bad 3. dance_hit_none equals the count, 4,
	/// and marks a move that has not been scored yet; every value fits the 3-bit hit field.
	/// </summary>
	public static int dance_hit_perfect = 0;
	public static int dance_hit_good;

	public static int dance_hit_ok;

	public static int dance_hit_bad;

	public static int dance_hit_count;

	public static int dance_hit_none;

	/// <summary>
	/// Key markers run left 0, down 1, up 2 and right 3 (right gets its value from its own
	/// initializer), then the S variants 4 to 7 and the E variants 8 to 11. The none value equals
	/// the count, 12, and means the move has no key; all values fit the 4-bit key field.
	/// </summary>
	public static int dance_key_marker_left;

	public static int dance_key_marker_down;

	public static int dance_key_marker_up;

	public static int dance_key_marker_right = 3;

	public static int dance_key_marker_leftS;

	public static int dance_key_marker_downS;

	public static int dance_key_marker_upS;

	public static int dance_key_marker_rightS;

	public static int dance_key_marker_leftE;

	public static int dance_key_marker_downE;

	public static int dance_key_marker_upE;

	public static int dance_key_marker_rightE;

	public static int dance_key_marker_count;

	public static int dance_key_marker_none;

	/// <summary>
	/// Level ids 0 to 2 index viewTime and danceData and choose the built-in chart; none equals the
	/// count, 3.
	/// </summary>
	public static int dance_level_easy;

	public static int dance_level_medium;

	public static int dance_level_hard;

	public static int dance_level_count;

	public static int dance_level_none;

	/// <summary>
	/// An animation id is a position in this name table; the none id equals the table length, so it
	/// is one past the last valid id.
	/// </summary>
	public static string[] dance_anim_name;

	public static int dance_anim_count;

	public static int dance_anim_none;

	/// <summary>
	/// Running absolute time shared by StartDanceMove and AddDanceMove, so a chart must be built in
	/// order, starting with StartDanceMove.
	/// </summary>
	private static int dance_make_time;

	/// <summary>
	/// Bit layout of a move: hit in bits 28 to 30, key in bits 24 to 27, animation in bits 18 to 23
	/// and time in bits 0 to 17.
	/// </summary>
	public static int dance_move_hit_mask;

	public static int dance_move_key_mask;

	public static int dance_move_anim_mask;

	public static int dance_move_time_mask;

	public static int[] dance_array_easy;

	public static int[] dance_array_medium;

	public static int[] dance_array_hard;

	/// <summary>
	/// Registry of DanceInfo records held in an untyped array, so fields are read and written by
	/// property name through RuntimeServices.
	/// </summary>
	public static UnityScript.Lang.Array danceList = new UnityScript.Lang.Array();

	/// <summary>
	/// The order of steps matters here. The none values and the name table must be set before the
	/// chart arrays are built, because MakeDanceMove reads dance_hit_none, dance_key_marker_none
	/// and DanceAnimID. dance_make_time is reset before the charts, which rely on it.
	/// </summary>
	static NS_Dance() {
		dance_hit_good = 1;
		dance_hit_ok = 2;
		dance_hit_bad = 3;
		dance_hit_count = 4;
		dance_hit_none = dance_hit_count;
		dance_key_marker_left = 0;
		dance_key_marker_down = 1;
		dance_key_marker_up = 2;
		dance_key_marker_leftS = 4;
		dance_key_marker_downS = 5;
		dance_key_marker_upS = 6;
		dance_key_marker_rightS = 7;
		dance_key_marker_leftE = 8;
		dance_key_marker_downE = 9;
		dance_key_marker_upE = 10;
		dance_key_marker_rightE = 11;
		dance_key_marker_count = 12;
		dance_key_marker_none = dance_key_marker_count;
		dance_level_easy = 0;
		dance_level_medium = 1;
		dance_level_hard = 2;
		dance_level_count = 3;
		dance_level_none = dance_level_count;
		dance_anim_name = new string[]{"DanceIdle01", "DanceAchyBreakyHeart", "DanceAirGuitar", "DanceBoyBand01", "DanceBoyBand02", "DanceBoyBand03", "DanceBreakDance", "DanceCabbagePatch", "DanceCharleston01", "DanceCharleston02", "DanceChickenDance", "DanceCountryElvis", "DanceHammertime", "DanceHeadBang01", "DanceHeadBang02", "DanceHillbilly", "DanceIrishJig", "DanceJazzHands", "DanceKarate", "DanceMacarena", "DanceMJ", "DanceMoonWalk", "DancePogo", "DanceRobot", "DanceRunningMan", "DanceRussian", "DanceSatNight", "DanceSilly", "DanceSprinkler", "DanceTwist"};
		// Thirty names give dance_anim_count 30, which still fits the 6-bit animation field (at
		// most 63).
		dance_anim_count = UnityScript.Lang.Extensions.get_length(dance_anim_name);
		dance_anim_none = dance_anim_count;
		dance_make_time = 0;
		// In hex these masks are 0x70000000, 0x0F000000, 0x00FC0000 and 0x0003FFFF, matching the
		// shifts of 28, 24 and 18 used by the helpers.
		dance_move_hit_mask = 1879048192;
		dance_move_key_mask = 251658240;
		dance_move_anim_mask = 16515072;
		dance_move_time_mask = 262143;
		// Each element's time is cumulative. For example, Start(1000) stores 1000, the next
		// Add(3000) stores 4000 and the following Add(500) stores 4500. Entries with no key carry
		// only an animation cue, and AddDanceEnd(6000) closes the chart 6000 after the last move.
		dance_array_easy = new int[]{StartDanceMove(1000, dance_key_marker_none, "DanceTwist"), AddDanceMove(3000, dance_key_marker_none, "DanceRunningMan"), AddDanceMove(500, dance_key_marker_up, string.Empty), AddDanceMove(500, dance_key_marker_left, string.Empty), AddDanceMove(1000, dance_key_marker_up, string.Empty), AddDanceMove(500, dance_key_marker_down, string.Empty), AddDanceMove(1000, dance_key_marker_none, "DanceCharleston01"), AddDanceMove(500, dance_key_marker_up, string.Empty), AddDanceMove(500, dance_key_marker_down, string.Empty), AddDanceMove(500, dance_key_marker_right, string.Empty), AddDanceMove(250, dance_key_marker_up, string.Empty), AddDanceMove(1000, dance_key_marker_left, string.Empty), AddDanceMove(1000, dance_key_marker_right, string.Empty), AddDanceMove(500, dance_key_marker_left, string.Empty), AddDanceMove(500, dance_key_marker_none, "DanceJazzHands"), AddDanceMove(500, dance_key_marker_up, string.Empty), AddDanceMove(500, dance_key_marker_none, "DanceCabbagePatch"), AddDanceMove(500, dance_key_marker_left, string.Empty), AddDanceMove(500, dance_key_marker_left, string.Empty), AddDanceMove(1000, dance_key_marker_right, string.Empty), AddDanceMove(1000, dance_key_marker_none, "DanceCountryElvis"), AddDanceMove(500, dance_key_marker_down, string.Empty), AddDanceMove(500, dance_key_marker_up, string.Empty), AddDanceMove(500, dance_key_marker_right, string.Empty), AddDanceMove(500, dance_key_marker_right, string.Empty), AddDanceMove(1000, dance_key_marker_none, "DanceRunningMan"), AddDanceMove(1000, dance_key_marker_right, string.Empty), AddDanceMove(500, dance_key_marker_right, string.Empty), AddDanceMove(500, dance_key_marker_left, string.Empty), AddDanceMove(1000, dance_key_marker_left, string.Empty), AddDanceMove(1000, dance_key_marker_none, "DanceBoyBand01"), AddDanceMove(1000, dance_key_marker_left, string.Empty), AddDanceMove(500, dance_key_marker_right, string.Empty), AddDanceMove(500, dance_key_marker_left, string.Empty), AddDanceMove(1000, dance_key_marker_none, "DanceJazzHands"), AddDanceMove(1000, dance_key_marker_none, "DanceCharleston01"), AddDanceMove(1000, dance_key_marker_up, string.Empty), AddDanceMove(500, dance_key_marker_left, string.Empty), AddDanceMove(500, dance_key_marker_right, string.Empty), AddDanceMove(1000, dance_key_marker_down, string.Empty), AddDanceMove(1000, dance_key_marker_none, "DanceCharleston02"), AddDanceMove(1000, dance_key_marker_left, string.Empty), AddDanceMove(500, dance_key_marker_down, string.Empty), AddDanceMove(500, dance_key_marker_none, "DanceCabbagePatch"), AddDanceMove(1000, dance_key_marker_left, string.Empty), AddDanceMove(1000, dance_key_marker_up, string.Empty), AddDanceMove(500, dance_key_marker_right, string.Empty), AddDanceMove(500, dance_key_marker_none, "DanceBoyBand02"), AddDanceMove(1000, dance_key_marker_down, string.Empty), AddDanceMove(1000, dance_key_marker_left, string.Empty), AddDanceMove(250, dance_key_marker_right, string.Empty), AddDanceMove(250, dance_key_marker_up, string.Empty), AddDanceMove(250, dance_key_marker_right, string.Empty), AddDanceMove(250, dance_key_marker_up, string.Empty), AddDanceMove(1000, dance_key_marker_down, string.Empty), AddDanceMove(1000, dance_key_marker_left, string.Empty), AddDanceEnd(6000)};
		// Same timings and animation cues as the easy chart, but some plain keys are replaced by
		// S/E variants, each S followed later by an E of the same direction.
		dance_array_medium = new int[]{StartDanceMove(1000, dance_key_marker_none, "DanceTwist"), AddDanceMove(3000, dance_key_marker_none, "DanceRunningMan"), AddDanceMove(500, dance_key_marker_up, string.Empty), AddDanceMove(500, dance_key_marker_left, string.Empty), AddDanceMove(1000, dance_key_marker_up, string.Empty), AddDanceMove(500, dance_key_marker_down, string.Empty), AddDanceMove(1000, dance_key_marker_none, "DanceCharleston01"), AddDanceMove(500, dance_key_marker_up, string.Empty), AddDanceMove(500, dance_key_marker_down, string.Empty), AddDanceMove(500, dance_key_marker_rightS, string.Empty), AddDanceMove(250, dance_key_marker_up, string.Empty), AddDanceMove(1000, dance_key_marker_left, string.Empty), AddDanceMove(1000, dance_key_marker_rightE, string.Empty), AddDanceMove(500, dance_key_marker_left, string.Empty), AddDanceMove(500, dance_key_marker_none, "DanceJazzHands"), AddDanceMove(500, dance_key_marker_up, string.Empty), AddDanceMove(500, dance_key_marker_none, "DanceCabbagePatch"), AddDanceMove(500, dance_key_marker_left, string.Empty), AddDanceMove(500, dance_key_marker_left, string.Empty), AddDanceMove(1000, dance_key_marker_right, string.Empty), AddDanceMove(1000, dance_key_marker_none, "DanceCountryElvis"), AddDanceMove(500, dance_key_marker_down, string.Empty), AddDanceMove(500, dance_key_marker_up, string.Empty), AddDanceMove(500, dance_key_marker_right, string.Empty), AddDanceMove(500, dance_key_marker_right, string.Empty), AddDanceMove(1000, dance_key_marker_none, "DanceRunningMan"), AddDanceMove(1000, dance_key_marker_right, string.Empty), AddDanceMove(500, dance_key_marker_right, string.Empty), AddDanceMove(500, dance_key_marker_left, string.Empty), AddDanceMove(1000, dance_key_marker_leftS, string.Empty), AddDanceMove(1000, dance_key_marker_none, "DanceBoyBand01"), AddDanceMove(1000, dance_key_marker_leftE, string.Empty), AddDanceMove(500, dance_key_marker_right, string.Empty), AddDanceMove(500, dance_key_marker_left, string.Empty), AddDanceMove(1000, dance_key_marker_none, "DanceJazzHands"), AddDanceMove(1000, dance_key_marker_none, "DanceCharleston01"), AddDanceMove(1000, dance_key_marker_up, string.Empty), AddDanceMove(500, dance_key_marker_left, string.Empty), AddDanceMove(500, dance_key_marker_right, string.Empty), AddDanceMove(1000, dance_key_marker_downS, string.Empty), AddDanceMove(1000, dance_key_marker_none, "DanceCharleston02"), AddDanceMove(1000, dance_key_marker_left, string.Empty), AddDanceMove(500, dance_key_marker_downE, string.Empty), AddDanceMove(500, dance_key_marker_none, "DanceCabbagePatch"), AddDanceMove(1000, dance_key_marker_left, string.Empty), AddDanceMove(1000, dance_key_marker_up, string.Empty), AddDanceMove(500, dance_key_marker_right, string.Empty), AddDanceMove(500, dance_key_marker_none, "DanceBoyBand02"), AddDanceMove(1000, dance_key_marker_down, string.Empty), AddDanceMove(1000, dance_key_marker_left, string.Empty), AddDanceMove(250, dance_key_marker_right, string.Empty), AddDanceMove(250, dance_key_marker_up, string.Empty), AddDanceMove(250, dance_key_marker_right, string.Empty), AddDanceMove(250, dance_key_marker_up, string.Empty), AddDanceMove(1000, dance_key_marker_down, string.Empty), AddDanceMove(1000, dance_key_marker_left, string.Empty), AddDanceEnd(6000)};
		// Same timings again, with more S/E pairs than medium, for example upS at the third entry
		// and upE at the fifth.
		dance_array_hard = new int[]{StartDanceMove(1000, dance_key_marker_none, "DanceTwist"), AddDanceMove(3000, dance_key_marker_none, "DanceRunningMan"), AddDanceMove(500, dance_key_marker_upS, string.Empty), AddDanceMove(500, dance_key_marker_left, string.Empty), AddDanceMove(1000, dance_key_marker_upE, string.Empty), AddDanceMove(500, dance_key_marker_down, string.Empty), AddDanceMove(1000, dance_key_marker_none, "DanceCharleston01"), AddDanceMove(500, dance_key_marker_up, string.Empty), AddDanceMove(500, dance_key_marker_down, string.Empty), AddDanceMove(500, dance_key_marker_rightS, string.Empty), AddDanceMove(250, dance_key_marker_up, string.Empty), AddDanceMove(1000, dance_key_marker_left, string.Empty), AddDanceMove(1000, dance_key_marker_rightE, string.Empty), AddDanceMove(500, dance_key_marker_left, string.Empty), AddDanceMove(500, dance_key_marker_none, "DanceJazzHands"), AddDanceMove(500, dance_key_marker_up, string.Empty), AddDanceMove(500, dance_key_marker_none, "DanceCabbagePatch"), AddDanceMove(500, dance_key_marker_left, string.Empty), AddDanceMove(500, dance_key_marker_left, string.Empty), AddDanceMove(1000, dance_key_marker_rightS, string.Empty), AddDanceMove(1000, dance_key_marker_none, "DanceCountryElvis"), AddDanceMove(500, dance_key_marker_down, string.Empty), AddDanceMove(500, dance_key_marker_up, string.Empty), AddDanceMove(500, dance_key_marker_rightE, string.Empty), AddDanceMove(500, dance_key_marker_right, string.Empty), AddDanceMove(1000, dance_key_marker_none, "DanceRunningMan"), AddDanceMove(1000, dance_key_marker_right, string.Empty), AddDanceMove(500, dance_key_marker_right, string.Empty), AddDanceMove(500, dance_key_marker_left, string.Empty), AddDanceMove(1000, dance_key_marker_leftS, string.Empty), AddDanceMove(1000, dance_key_marker_none, "DanceBoyBand01"), AddDanceMove(1000, dance_key_marker_leftE, string.Empty), AddDanceMove(500, dance_key_marker_right, string.Empty), AddDanceMove(500, dance_key_marker_leftS, string.Empty), AddDanceMove(1000, dance_key_marker_none, "DanceJazzHands"), AddDanceMove(1000, dance_key_marker_none, "DanceCharleston01"), AddDanceMove(1000, dance_key_marker_up, string.Empty), AddDanceMove(500, dance_key_marker_leftE, string.Empty), AddDanceMove(500, dance_key_marker_right, string.Empty), AddDanceMove(1000, dance_key_marker_downS, string.Empty), AddDanceMove(1000, dance_key_marker_none, "DanceCharleston02"), AddDanceMove(1000, dance_key_marker_left, string.Empty), AddDanceMove(500, dance_key_marker_downE, string.Empty), AddDanceMove(500, dance_key_marker_none, "DanceCabbagePatch"), AddDanceMove(1000, dance_key_marker_left, string.Empty), AddDanceMove(1000, dance_key_marker_up, string.Empty), AddDanceMove(500, dance_key_marker_right, string.Empty), AddDanceMove(500, dance_key_marker_none, "DanceBoyBand02"), AddDanceMove(1000, dance_key_marker_down, string.Empty), AddDanceMove(1000, dance_key_marker_left, string.Empty), AddDanceMove(250, dance_key_marker_right, string.Empty), AddDanceMove(250, dance_key_marker_up, string.Empty), AddDanceMove(250, dance_key_marker_right, string.Empty), AddDanceMove(250, dance_key_marker_up, string.Empty), AddDanceMove(1000, dance_key_marker_down, string.Empty), AddDanceMove(1000, dance_key_marker_left, string.Empty), AddDanceEnd(6000)};
		danceList = new UnityScript.Lang.Array();
	}
	/// <summary>
	/// Linear search returning the first matching index. An empty name returns dance_anim_none
	/// without logging, which is how plain key moves and end markers get no animation. An unknown
	/// name logs an error and also returns dance_anim_none.
	/// </summary>
	public static int DanceAnimID(string danceName) {
		if (danceName != string.Empty) {
			for (int nm = 0; nm < dance_anim_name.Length; nm++) {
				string wanted = danceName;
				string[] names = dance_anim_name;
				if (wanted == names[RuntimeServices.NormalizeArrayIndex(names, nm)]) return nm;
			}
			Debug.LogError("Dance move " + danceName + " not found.");
		}
		return dance_anim_none;
	}
	/// <summary>
	/// Packs a move with its hit field set to dance_hit_none (unscored). For example, (1000, none,
	/// "DanceTwist") gives 4&lt;&lt;28 | 12&lt;&lt;24 | 29&lt;&lt;18 | 1000. The time field holds 0
	/// to 262143, and bit 31 stays clear, so the result stays non-negative.
	/// </summary>
	public static int MakeDanceMove(int danceTime, int danceKey, string danceAnim) {
		return dance_hit_none << 28 | danceKey << 24 | DanceAnimID(danceAnim) << 18 | danceTime;
	}
	/// <summary>
	/// Takes an absolute time and neither reads nor updates dance_make_time, unlike AddDanceEnd.
	/// </summary>
	public static int MakeDanceEnd(int danceTime) {
		return MakeDanceMove(danceTime, dance_key_marker_none, string.Empty);
	}
	/// <summary>
	/// Resets the running time to danceTime, so each chart's first entry must come from here.
	/// </summary>
	public static int StartDanceMove(int danceTime, int danceKey, string danceAnim) {
		dance_make_time = danceTime;
		return MakeDanceMove(danceTime, danceKey, danceAnim);
	}
	/// <summary>
	/// Adds danceTimeDiff to the shared running time and packs the new absolute time, so the order
	/// of calls fixes every later time.
	/// </summary>
	public static int AddDanceMove(int danceTimeDiff, int danceKey, string danceAnim) {
		dance_make_time = dance_make_time + danceTimeDiff;
		return MakeDanceMove(dance_make_time, danceKey, danceAnim);
	}
	/// <summary>
	/// End marker at running time plus danceTimeDiff, with both key and animation set to none,
	/// which is what DanceMoveIsEnd tests.
	/// </summary>
	public static int AddDanceEnd(int danceTimeDiff) {
		return AddDanceMove(danceTimeDiff, dance_key_marker_none, string.Empty);
	}
	/// <summary>
	/// Replaces only the hit bits and keeps key, animation and time. For example, an unscored move
	/// with hit 4 becomes hit 1 while its other fields are unchanged.
	/// </summary>
	public static int MakeDanceMoveHit(int danceMove, int danceHit) {
		return danceHit << 28 | danceMove & ~dance_move_hit_mask;
	}
	/// <summary>
	/// Replaces both the hit bits and the time bits, keeping key and animation; scoreTime is ORed
	/// in unmasked, so it needs to stay within 0 to 262143.
	/// </summary>
	public static int MakeDanceMoveScore(int danceMove, int danceHit, int scoreTime) {
		return danceHit << 28 | danceMove & ~(dance_move_hit_mask | dance_move_time_mask) | scoreTime;
	}
	/// <summary>
	/// Masks before shifting, so the other fields can't leak into the result.
	/// </summary>
	public static int DanceMoveAnim(int danceMove) {
		return (danceMove & dance_move_anim_mask) >> 18;
	}
	public static int DanceMoveKey(int danceMove) {
		return (danceMove & dance_move_key_mask) >> 24;
	}
	public static int DanceMoveHit(int danceMove) {
		return (danceMove & dance_move_hit_mask) >> 28;
	}
	public static int DanceMoveTime(int danceMove) {
		return danceMove & dance_move_time_mask;
	}
	/// <summary>
	/// A move is an end marker only when both key and animation are none; a move with no key but a
	/// named animation is a cue, not an end.
	/// </summary>
	public static bool DanceMoveIsEnd(int danceMove) {
		if (DanceMoveKey(danceMove) == dance_key_marker_none && DanceMoveAnim(danceMove) == dance_anim_none) return true;
		return false;
	}
	/// <summary>
	/// Registers a blank record for song, or returns the existing index if that song is already
	/// registered, so duplicates are never added. The new index is the list length before Add.
	/// </summary>
	public static int AddDance(string song) {
		int i = FindDanceBySong(song);
		if (i != -1) return i;
		DanceInfo newDanceInfo = new DanceInfo();
		i = danceList.length;
		newDanceInfo.song = song;
		newDanceInfo.displayName = string.Empty;
		// viewTime and danceData are sized by dance_level_count, so the level ids can index them
		// directly.
		newDanceInfo.viewTime = (int[])new UnityScript.Lang.Array(dance_level_count).ToBuiltin(typeof(int));
		newDanceInfo.danceData = (MoveList[])new UnityScript.Lang.Array(dance_level_count).ToBuiltin(typeof(MoveList));
		// Each level gets its own empty MoveList, so SetDanceData can set moves without a null
		// check; moves stays null until then.
		for (int level = 0; level < dance_level_count; level++) {
			MoveList[] danceData = newDanceInfo.danceData;
			danceData[RuntimeServices.NormalizeArrayIndex(danceData, level)] = new MoveList();
		}
		newDanceInfo.unlock = true;
		danceList.Add(newDanceInfo);
		return i;
	}
	/// <summary>
	/// Stores the given record itself, not a copy. If its song is already registered, the existing
	/// index is returned and the given record is not stored.
	/// </summary>
	public static int AddDance(DanceInfo danceInfo) {
		int i = FindDanceBySong(danceInfo.song);
		if (i != -1) return i;
		i = danceList.length;
		danceList.Add(danceInfo);
		return i;
	}
	/// <summary>
	/// Compares each record's song by property lookup and returns the first match, or -1 when there
	/// is none or the list is empty.
	/// </summary>
	public static int FindDanceBySong(string song) {
		for (int i = 0; i < danceList.length; i++) if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(danceList[i], "song"), song)) return i;
		return -1;
	}
	/// <summary>
	/// Returns the registry length, which is 0 when nothing has been registered.
	/// </summary>
	public static int GetDanceCount() {
		if (danceList.length != 0) return danceList.length;
		return 0;
	}
	/// <summary>
	/// For a registered index, returns that level's moves, which can be null if never set. Any
	/// index at or past the list length falls back to the built-in chart for the level, whatever
	/// the dance index is. A level outside 0 to 2 returns null.
	/// </summary>
	public static int[] GetDanceData(int dance, int level) {
		if (dance < danceList.length) return (int[])Boo.Lang.Runtime.RuntimeServices.Coerce(RuntimeServices.GetProperty(RuntimeServices.GetSlice(danceList[dance], "danceData", new object[]{level}), "moves"), typeof(int[]));
		else {
			int levelCase = level;
			if (levelCase == dance_level_easy) return dance_array_easy;
			else if (levelCase == dance_level_medium) return dance_array_medium;
			else if (levelCase == dance_level_hard) return dance_array_hard;
			else return (int[])null;
		}
	}
	/// <summary>
	/// Indices past the registry are treated as unlocked.
	/// </summary>
	public static bool GetUnlock(int dance) {
		if (dance < danceList.length) return RuntimeServices.UnboxBoolean(RuntimeServices.GetProperty(danceList[dance], "unlock"));
		return true;
	}
	/// <summary>
	/// Past the registry, indices 0 to 2 map to fixed names and any other index gives an empty
	/// string.
	/// </summary>
	public static string GetDanceDisplayName(int dance) {
		if (dance < danceList.length) return (string)Boo.Lang.Runtime.RuntimeServices.Coerce(RuntimeServices.GetProperty(danceList[dance], "displayName"), typeof(string));
		else {
			int danceCase = dance;
			if (danceCase == 0) return "BigBand";
			else if (danceCase == 1) return "Pop";
			else if (danceCase == 2) return "Rock";
			else return string.Empty;
		}
	}
	/// <summary>
	/// Same fallback as GetDanceDisplayName, with indices 0 to 2 mapped to fixed song names.
	/// </summary>
	public static string GetDanceSong(int dance) {
		if (dance < danceList.length) return (string)Boo.Lang.Runtime.RuntimeServices.Coerce(RuntimeServices.GetProperty(danceList[dance], "song"), typeof(string));
		else {
			int danceCase = dance;
			if (danceCase == 0) return "MusKrBigBand01";
			else if (danceCase == 1) return "MusKrPop01";
			else if (danceCase == 2) return "MusKrRock01";
			else return string.Empty;
		}
	}
	/// <summary>
	/// For unregistered indices the value depends only on level: easy 5000, medium 3000, hard 2000
	/// and any other level 1000.
	/// </summary>
	public static int GetDanceViewTime(int dance, int level) {
		if (dance < danceList.length) return RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(danceList[dance], "viewTime", new object[]{level}));
		else {
			int levelCase = level;
			if (levelCase == dance_level_easy) return 5000;
			else if (levelCase == dance_level_medium) return 3000;
			else if (levelCase == dance_level_hard) return 2000;
			else return 1000;
		}
	}
	/// <summary>
	/// Unlike the getters there is no fallback: dance must be a registered index. The array
	/// reference is stored directly into the level's MoveList.
	/// </summary>
	public static void SetDanceData(int dance, int level, int[] data) {
		RuntimeServices.SetProperty(RuntimeServices.GetSlice(danceList[dance], "danceData", new object[]{level}), "moves", data);
	}
	public static void SetDanceDisplayName(int dance, string displayName) {
		RuntimeServices.SetProperty(danceList[dance], "displayName", displayName);
	}
	public static void SetUnlock(int dance, bool unlock) {
		RuntimeServices.SetProperty(danceList[dance], "unlock", unlock);
	}
	public static void SetDanceSong(int dance, string song) {
		RuntimeServices.SetProperty(danceList[dance], "song", song);
	}
	/// <summary>
	/// Writes time into viewTime at position level of a registered record.
	/// </summary>
	public static void SetDanceViewTime(int dance, int level, int time) {
		RuntimeServices.SetSlice(danceList[dance], "viewTime", new object[]{level, time});
	}
	public void Main() {
	}
}
