/*
 * Runs a four-track arrow rhythm game as a Unity component. A mode value moves through idle, song
 * selection, countdown, playing and ending: FixedUpdate advances timers and modes, Update reads
 * key or Wii remote input while playing, and OnGUI draws targets, rising arrows, hold bars and hit
 * labels from the same queues. Song moves from NS_Dance are queued ahead of time by a fixed lead.
 * Input marks queued moves as hit, and moves that rise past the top unhit are scored as misses.
 * Each result shifts a performance value between 0 and 1, which drives the meter, animations,
 * camera flashes and the win, lose and reward outcome. Reward and round-screen objects are found
 * by name in Start, so Start must run before any play or reward method.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

/// <summary>
/// Per-track arrays are indexed 0 to 3 in the order left, down, up, right, matching
/// dance_key_input, dance_gui_track_x and the dance_key_type constants. Reordering one of them
/// misaligns input, drawing and textures.
/// </summary>
[Serializable]
public class DanceUi : MonoBehaviour
{
	/// <summary>
	/// Public fields set here are defaults that serialized inspector values replace after
	/// construction; private state such as the queues and clocks starts here.
	/// </summary>
	public DanceUi() {
		this.cheat_perfect_arrrows = false;
		this.cheat_Show_Stat = false;
		this.native_horizontal_resolution = 800f;
		this.native_vertical_resolution = 600f;
		this.uiObject = null;
		this.dance_table_ready = false;
		this.isFirstTime = false;
		this.game_played = false;
		// Wii swing thresholds on acceleration: left needs x above 2.25, right needs x below
		// -2.25, up needs y above 1.75 and down needs y below -2.75. See GetWiiInputHitCheck.
		this.wiiMoteTriggerThreshold = 2.25f;
		this.wiiMoteTriggerThresholdUp = 1.75f;
		this.wiiMoteTriggerThresholdDown = 2.75f;
		this.dance_gui_level_text = new string[] {
		"Easy",
		"Medium",
		"Hard"
	}
	;
		this.dance_gui_level_text_color = new Color[] {
		Color.green,
		Color.yellow,
		Color.red
	}
	;
		this.dance_key_input = new string[] {
		"left",
		"down",
		"up",
		"right"
	}
	;
		// Lead time in milliseconds that an arrow spends rising up the track. CountdownUpdate
		// replaces it for each song and level from NS_Dance.GetDanceViewTime.
		this.dance_gui_display_time = 4000;
		// Points per hit type, indexed by the same value as the hit windows below. The fifth
		// entry, 0, is added for misses through NS_Dance.dance_hit_none.
		this.dance_hit_score = new int[] {
		50,
		20,
		10,
		5,
		0
	}
	;
		// Number of recent results kept for the mess-up check; with 10, each bad result adds 0.1
		// to the bad ratio.
		this.dance_hit_performance_history_size = 10;
		// Performance change per hit window index: the two tightest windows raise it by 0.05 and
		// 0.03, and the two widest lower it by 0.03 and 0.05. There are only four entries, so it
		// must be indexed with window indices 0 to 3.
		this.dance_hit_performance = new float[] {
		0.05f,
		0.03f,
		0.0f - 0.03f,
		0.0f - 0.05f
	}
	;
		// Label text and colour per hit type, drawn by OnGUI for each entry of the score queue.
		// Both arrays need an entry for every hit type stored there, including misses.
		this.dance_gui_hit_text = new string[] {
		"perfect",
		"good",
		"ok",
		"bad",
		"miss"
	}
	;
		this.dance_gui_hit_text_color = new Color[] {
		Color.green,
		Color.green,
		Color.yellow,
		Color.red,
		Color.red
	}
	;
		// Hit windows as fractions of an arrow's height. DoKeyHitCheck converts them to
		// milliseconds by dividing by currDanceMoveDisplayUnit, and the first window that contains
		// the timing error gives the hit type.
		this.dance_gui_hit_range = new float[] {
		0.25f,
		0.5f,
		0.75f,
		1.0f
	}
	;
		// Track layout in the native 800 by 600 GUI space: the arrow area starts at y 20 and is
		// 400 tall, so dance_gui_move_display is 420 high, and targets sit 60 below its top.
		this.dance_gui_track_height = 400;
		this.dance_gui_track_y = 20;
		this.dance_gui_track_target_x_off = 0 - 4;
		// Left edge of each track's arrows inside the move display group, in left, down, up, right
		// order.
		this.dance_gui_track_x = new int[] {
		20,
		105,
		185,
		260
	}
	;
		this.dance_gui_track_y_off = new int[] {
		0,
		0 - 3,
		0 - 3,
		0
	}
	;
		this.dance_gui_score_width = 177;
		this.dance_gui_score_height = 77;
		this.dance_gui_target_flash_time = 500;
		this.dance_gui_target_width = 60;
		this.dance_gui_target_height = 60;
		this.dance_gui_target_track_offset = 60;
		this.dance_gui_arrow_style = new GUIStyle();
		this.dance_gui_move_hit_style = new GUIStyle();
		this.dance_gui_move_score_time = 2000;
		this.dance_gui_move_score_x_offset = 0 - 30;
		this.dance_gui_move_score_y_offset = 0 - 24;
		this.dance_gui_move_score_width = 100;
		this.dance_gui_move_score_height = 24;
		this.dance_gui_move_score_display_lines = 3;
		this.dance_gui_group = new UnityScript.Lang.Array();
		this.BgMusicScript = null;
		this.MusicPlayerScript = null;
		this.RobotScript = null;
		this.SpotLightScript = null;
		this.CommScript = null;
		// The game starts in idle, and the first FixedUpdate moves it on to song selection.
		this.currMode = dance_game_mode_idle;
		this.currLevel = NS_Dance.dance_level_easy;
		this.currTargetFlashTime = new int[] {
		0,
		0,
		0,
		0
	}
	;
		this.currTargetHitType = new int[] {
		NS_Dance.dance_hit_none,
		NS_Dance.dance_hit_none,
		NS_Dance.dance_hit_none,
		NS_Dance.dance_hit_none
	}
	;
		this.currDanceMove = 0;
		this.currDanceTime = 0;
		this.currDeltaTime = 0f;
		this.currDancePerformanceHistory = new UnityScript.Lang.Array();
		this.currDanceMoveDisplay = new UnityScript.Lang.Array();
		this.currDanceMoveDisplayUnit = 0f;
		this.currDanceMoveDisplayBeginTime = 0;
		this.currDanceMoveScoreTime = 0;
		this.currDanceMoveScore = new UnityScript.Lang.Array();
		this.currDanceMoveScoreUnit = 0f;
		this.currDanceAnim = 0;
		this.currDanceScore = new int[] {
		0,
		0
	}
	;
		this.currDanceFlags = new int[] {
		0,
		0
	}
	;
		this.currDancePerformance = new float[] {
		0.0f,
		0.0f
	}
	;
		this.currSongIndex = 0;
		// Name of the mess-up animation last chosen by CheckMessUp for player 0; DanceFallState
		// reads its blend weight while it is set.
		this.currMessUpAnim = new string[] {
		string.Empty,
		string.Empty
	}
	;
		this.currBadMove = false;
		this.currTrackHit = 0;
		// Set just under 3 so the countdown label, (int)(timer + 1), starts at 3 instead of
		// showing 4 for one step.
		this.currCountDownTimer = 2.999f;
		this.musicEndTime = 0;
		// Camera flash timing in milliseconds. The first flash comes 2000 ms into play, and
		// DancePlayingUpdate scales later gaps from cameraFlashInterval by performance.
		this.cameraFlashInterval = 5000;
		this.cameraFlashTimer = 2000;
		this.cameraFlashTimer2 = 2000;
		// Hold markers live in two parallel queues: a start marker and its end marker share an
		// index, and an end of 0 means the end has not been queued yet.
		this.currDanceHoldStartDisplay = new UnityScript.Lang.Array();
		this.currDanceHoldEndDisplay = new UnityScript.Lang.Array();
		this.currDanceHoldStartMarker = new int[] {
		0,
		0,
		0,
		0
	}
	;
		this.currTrackHolding = new bool[] {
		false,
		false,
		false,
		false
	}
	;
		this.sandDollarMenuVisible = false;
		this.mRewardSystemScript = null;
		this.rewardSystem = null;
		this.givingRewards = false;
		this.currGoldScore = 0;
		this.totalWhiteSandDollars = 0;
		this.totalGoldSandDollars = 0;
		this.currentTotalWhiteSandDollars = 0;
		this.currentTotalGoldSandDollars = 0;
		this.noOfSongs = 0;
		this.roundPrefab = null;
		this.roundScript = null;
		this.songComplete = null;
		this.loseScenario = false;
		this.lastAnimName = string.Empty;
	}

	/// <summary>
	/// Returns the round screen and menus to a fresh state after a song. It clears the not-earned
	/// text, restores the completion title and clears the lose flag. It then resets the meter to
	/// half, goes to idle through PlayAgain, reshows earned sand dollars on the song list and
	/// clears the round screen's counters. givingRewards is cleared last so the next ending can
	/// award again.
	/// </summary>
	public void RestartGame() {
		DanceUi _ = this;
		object txtRound = UnityRuntimeServices.Invoke(this.roundScript, "FindItem", new object[] {
		"NotEarnedText"
	}
	, typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(txtRound, "SetText", new object[] {
		string.Empty
	}
	, typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(this.songComplete, "SetText", new object[] {
		"Song Completed!"
	}
	, typeof(MonoBehaviour));
		this.loseScenario = false;
		this.uiObject.SendMessage("PlayTutorial", "tnKrSelectSong");
		_.CrossFadeAvatarAnimation("Idle", WrapMode.Loop);
		this.uiObject.SendMessage("DisableExit", false);
		// The meter is drawn at 0.5, the same value a new song starts with in SetMode.
		_.DoDanceMeterUpdate(this.Meter, 0.5f);
		_.PlayAgain();
		_.RetrieveRewards();
		_.RollbackSandDollars();
		givingRewards = false;
	}
	
	/// <summary>
	/// Called with true when a song reaches its end marker (the round screen shows), and with false
	/// when A closes the round screen. Only then, if either token type has been collected for every
	/// song, a delegate on UiDanceMain shows the completion dialog; otherwise the game restarts.
	/// </summary>
	public void SetSandDollarVisible(bool val) {
		DanceUi _ = this;
		bool wdAwarded = false;
		bool gdAwarded = false;
		_.TotalCurrentRewards();
		// Each flag is true when the per-song counts summed by TotalCurrentRewards equal the
		// _IncrSD or _IncrGD totals summed in Start. For example, three songs offering 1 white
		// each total 3, and the white flag turns true once counts of 1, 1 and 1 have been
		// collected.
		wdAwarded = (this.currentTotalWhiteSandDollars != this.totalWhiteSandDollars ? 0 : 1) != 0;
		gdAwarded = (this.currentTotalGoldSandDollars != this.totalGoldSandDollars ? 0 : 1) != 0;
		// Only the closing call, with val false, acts here. With a full set of either kind, the
		// completion dialog receives both flags and the dialog component; otherwise the game
		// restarts.
		if (!val && (wdAwarded || gdAwarded)) {
			UnityEngine.GameObject popupTxt = GameObject.Find("PfCompletionDialog");
			object sandDollarCompletionScript = popupTxt.GetComponent("UiCompletionDialog");
			object scriptUiCompletionDialog = this.uiObject.GetComponent("UiDanceMain");
			UnityRuntimeServices.Invoke(scriptUiCompletionDialog, "CallDelegateFunc", new object[] {
			wdAwarded,
			gdAwarded,
			sandDollarCompletionScript
		}
		, typeof(MonoBehaviour));
		}
		else if (!val)
			_.RestartGame();
		this.uiObject.SendMessage("DisableLevelButtons");
		this.sandDollarMenuVisible = val;
	}
	
	/// <summary>
	/// Recomputes collected white and gold counts by asking the reward system for each song index
	/// below noOfSongs. Without the reward object or script, both totals stay 0.
	/// </summary>
	public void TotalCurrentRewards() {
		int numWD;
		int numGD;
		this.currentTotalWhiteSandDollars = 0;
		this.currentTotalGoldSandDollars = 0;
		this.rewardSystem = GameObject.Find("PfRewardSystem");
		if (this.rewardSystem != null && !(this.mRewardSystemScript == null)) {
			
			for (int i = 0; i < this.noOfSongs; i++) {
				numWD = RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(this.mRewardSystemScript, "GetWDCount", new object[] {
				i
			}
			, typeof(MonoBehaviour)));
				numGD = RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(this.mRewardSystemScript, "GetGDCount", new object[] {
				i
			}
			, typeof(MonoBehaviour)));
				this.currentTotalWhiteSandDollars = this.currentTotalWhiteSandDollars + numWD;
				this.currentTotalGoldSandDollars = this.currentTotalGoldSandDollars + numGD;
			}
		}
	}

	/// <summary>
	/// OnGUI draws nothing until this message has been received.
	/// </summary>
	public void OnDanceTableReady() {
		this.dance_table_ready = true;
	}

	/// <summary>
	/// Empties both hold queues and forgets any pending hold start on every track. CountdownUpdate
	/// calls it before each song.
	/// </summary>
	public void HoldArrowDataInit() {
		this.currDanceHoldStartDisplay.Clear();
		this.currDanceHoldEndDisplay.Clear();
		this.currDanceHoldStartMarker = new int[] {
		0,
		0,
		0,
		0
	}
	;
	}

	/// <summary>
	/// Returns the index of the first queued hold start equal to marker, or -1 when none is queued.
	/// If equal values are queued, the first one matches.
	/// </summary>
	public int FindHoldIndexFromStart(int marker) {
		for (int i = 0; i < this.currDanceHoldStartDisplay.length; i++)
			if (RuntimeServices.EqualityOperator(marker, this.currDanceHoldStartDisplay[i]))
				return i;
		return -1;
	}

	public int GetHoldMarkerCount() {
		return this.currDanceHoldStartDisplay.length;
	}

	public int GetHoldStartMarker(int markerIndex) {
		return RuntimeServices.UnboxInt32(this.currDanceHoldStartDisplay[markerIndex]);
	}

	public int GetHoldEndMarker(int markerIndex) {
		return RuntimeServices.UnboxInt32(this.currDanceHoldEndDisplay[markerIndex]);
	}

	/// <summary>
	/// The track is the key modulo 4. The marker becomes that track's pending start and is queued
	/// with a placeholder end of 0. A second start on the same track before its end replaces the
	/// pending one.
	/// </summary>
	public void SetHoldStartMarker(int marker) {
		int c = NS_Dance.DanceMoveKey(marker) % 4;
		this.currDanceHoldStartMarker[c] = marker;
		this.currDanceHoldStartDisplay.Push(marker);
		this.currDanceHoldEndDisplay.Push(0);
	}

	/// <summary>
	/// Pairs an end marker with its track's pending start: it finds the queued start by value,
	/// stores the end at the same index and clears the pending start. An end with no pending start,
	/// or whose start has already been removed, is dropped.
	/// </summary>
	public void SetHoldEndMarker(int marker) {
		DanceUi _ = this;
		int c = NS_Dance.DanceMoveKey(marker) % 4;
		if (this.currDanceHoldStartMarker[c] != 0) {
			
			
			int i = _.FindHoldIndexFromStart(this.currDanceHoldStartMarker[c]);
			if (i != -1) {
				this.currDanceHoldEndDisplay[i] = marker;
				this.currDanceHoldStartMarker[c] = 0;
			}
		}
	}

	/// <summary>
	/// Removes the entry from both queues so that starts and ends keep matching indices.
	/// </summary>
	public void RemoveHoldMarkerAt(int index) {
		this.currDanceHoldStartDisplay.RemoveAt(index);
		this.currDanceHoldEndDisplay.RemoveAt(index);
	}

	/// <summary>
	/// Picks an arrow texture from a track index, matched against the dance_key_type constants, and
	/// a hit type. Bad gives the wrong texture; ok, good and perfect give the correct one; anything
	/// else, including no hit, gives the still one. An unknown track returns null.
	/// </summary>
	public Texture DanceMoveHitArrowTexture(int moveKey, int moveHit) {
		int c_moveKey = moveKey;
		if (c_moveKey == dance_key_type_up) {
			int c_moveHit = moveHit;
			if (c_moveHit == NS_Dance.dance_hit_bad)
				return this.dance_arrow_up_wrong;
			else if (c_moveHit == NS_Dance.dance_hit_ok)
				return this.dance_arrow_up_correct;
			else if (c_moveHit == NS_Dance.dance_hit_good)
				return this.dance_arrow_up_correct;
			else if (c_moveHit == NS_Dance.dance_hit_perfect)
				return this.dance_arrow_up_correct;
			else
				return this.dance_arrow_up_still;
		}
		else if (c_moveKey == dance_key_type_down) {
			int c_moveHit = moveHit;
			if (c_moveHit == NS_Dance.dance_hit_bad)
				return this.dance_arrow_down_wrong;
			else if (c_moveHit == NS_Dance.dance_hit_ok)
				return this.dance_arrow_down_correct;
			else if (c_moveHit == NS_Dance.dance_hit_good)
				return this.dance_arrow_down_correct;
			else if (c_moveHit == NS_Dance.dance_hit_perfect)
				return this.dance_arrow_down_correct;
			else
				return this.dance_arrow_down_still;
		}
		else if (c_moveKey == dance_key_type_left) {
			int c_moveHit = moveHit;
			if (c_moveHit == NS_Dance.dance_hit_bad)
				return this.dance_arrow_left_wrong;
			else if (c_moveHit == NS_Dance.dance_hit_ok)
				return this.dance_arrow_left_correct;
			else if (c_moveHit == NS_Dance.dance_hit_good)
				return this.dance_arrow_left_correct;
			else if (c_moveHit == NS_Dance.dance_hit_perfect)
				return this.dance_arrow_left_correct;
			else
				return this.dance_arrow_left_still;
		}
		else if (c_moveKey == dance_key_type_right) {
			int c_moveHit = moveHit;
			if (c_moveHit == NS_Dance.dance_hit_bad)
				return this.dance_arrow_right_wrong;
			else if (c_moveHit == NS_Dance.dance_hit_ok)
				return this.dance_arrow_right_correct;
			else if (c_moveHit == NS_Dance.dance_hit_good)
				return this.dance_arrow_right_correct;
			else if (c_moveHit == NS_Dance.dance_hit_perfect)
				return this.dance_arrow_right_correct;
			else
				return this.dance_arrow_right_still;
		}
		else
			return null as Texture;
	}

	/// <summary>
	/// Chooses the hold bar texture from the hold-start key values, not from a track index; any
	/// other key returns null.
	/// </summary>
	public Texture DanceMoveHoldArrowTexture(int moveKey) {
		int c_moveKey = moveKey;
		if (c_moveKey == NS_Dance.dance_key_marker_upS)
			return this.dance_arrow_up_hold;
		else if (c_moveKey == NS_Dance.dance_key_marker_downS)
			return this.dance_arrow_down_hold;
		else if (c_moveKey == NS_Dance.dance_key_marker_leftS)
			return this.dance_arrow_left_hold;
		else if (c_moveKey == NS_Dance.dance_key_marker_rightS)
			return this.dance_arrow_right_hold;
		else
			return null as Texture;
	}

	/// <summary>
	/// Same mapping as DanceMoveHitArrowTexture, but for the target boxes drawn at the top of each
	/// track.
	/// </summary>
	public Texture DanceMoveHitTargetTexture(int moveKey, int moveHit) {
		int c_moveKey = moveKey;
		if (c_moveKey == dance_key_type_up) {
			int c_moveHit = moveHit;
			if (c_moveHit == NS_Dance.dance_hit_bad)
				return this.dance_target_up_wrong;
			else if (c_moveHit == NS_Dance.dance_hit_ok)
				return this.dance_target_up_correct;
			else if (c_moveHit == NS_Dance.dance_hit_good)
				return this.dance_target_up_correct;
			else if (c_moveHit == NS_Dance.dance_hit_perfect)
				return this.dance_target_up_correct;
			else
				return this.dance_target_up_still;
		}
		else if (c_moveKey == dance_key_type_down) {
			int c_moveHit = moveHit;
			if (c_moveHit == NS_Dance.dance_hit_bad)
				return this.dance_target_down_wrong;
			else if (c_moveHit == NS_Dance.dance_hit_ok)
				return this.dance_target_down_correct;
			else if (c_moveHit == NS_Dance.dance_hit_good)
				return this.dance_target_down_correct;
			else if (c_moveHit == NS_Dance.dance_hit_perfect)
				return this.dance_target_down_correct;
			else
				return this.dance_target_down_still;
		}
		else if (c_moveKey == dance_key_type_left) {
			int c_moveHit = moveHit;
			if (c_moveHit == NS_Dance.dance_hit_bad)
				return this.dance_target_left_wrong;
			else if (c_moveHit == NS_Dance.dance_hit_ok)
				return this.dance_target_left_correct;
			else if (c_moveHit == NS_Dance.dance_hit_good)
				return this.dance_target_left_correct;
			else if (c_moveHit == NS_Dance.dance_hit_perfect)
				return this.dance_target_left_correct;
			else
				return this.dance_target_left_still;
		}
		else if (c_moveKey == dance_key_type_right) {
			int c_moveHit = moveHit;
			if (c_moveHit == NS_Dance.dance_hit_bad)
				return this.dance_target_right_wrong;
			else if (c_moveHit == NS_Dance.dance_hit_ok)
				return this.dance_target_right_correct;
			else if (c_moveHit == NS_Dance.dance_hit_good)
				return this.dance_target_right_correct;
			else if (c_moveHit == NS_Dance.dance_hit_perfect)
				return this.dance_target_right_correct;
			else
				return this.dance_target_right_still;
		}
		else
			return null as Texture;
	}

	/// <summary>
	/// Fills the history with good results, so a new song starts with a bad ratio of 0 and needs
	/// several bad results before a mess-up.
	/// </summary>
	public void DancePerformanceHistoryInit() {
		this.currDancePerformanceHistory.Clear();
		for (int i = 0; i < this.dance_hit_performance_history_size; i++)
			this.currDancePerformanceHistory.Push(NS_Dance.dance_hit_good);
	}

	/// <summary>
	/// Divides the number of bad results by the history length; with the usual 10 entries, 5 bad
	/// give 0.5. Misses count because they are added as bad. An empty history gives 0/0, a NaN that
	/// fails every threshold in CheckMessUp.
	/// </summary>
	public float DancePerformanceHistoryGetBadRatio() {
		float v = 0;
		for (int i = 0; i < this.currDancePerformanceHistory.length; i++)
			if (RuntimeServices.EqualityOperator(this.currDancePerformanceHistory[i], NS_Dance.dance_hit_bad))
				v++;
		return v / this.currDancePerformanceHistory.length;
	}

	/// <summary>
	/// Slides the history window: the oldest entry is dropped and the new one appended, so the
	/// length stays what DancePerformanceHistoryInit set.
	/// </summary>
	public void DancePerformanceHistoryAdd(int performanceScore) {
		this.currDancePerformanceHistory.Shift();
		this.currDancePerformanceHistory.Push(performanceScore);
		// Example: performance 0.5 and window index 0 give 0.55. 0.98 plus 0.05 clamps to 1.0, and
		// 0.02 minus 0.05 clamps to 0. The result then goes to the spotlight script.
		this.currDancePerformance[0] = this.currDancePerformance[0] + this.dance_hit_performance[performanceScore];
		if (this.currDancePerformance[0] > 1.0f)
			this.currDancePerformance[0] = 1.0f;
		else if (this.currDancePerformance[0] < 0.0f)
			this.currDancePerformance[0] = 0.0f;
		UnityRuntimeServices.Invoke(this.SpotLightScript, "SetPerformance", new object[] {
		this.currDancePerformance[0]
	}
	, typeof(MonoBehaviour));
	}

	/// <summary>
	/// Plays a stumble or mess-up animation on the avatar and robot when the recent bad ratio is
	/// above 0.4, with heavier ones above 0.5, 0.6 and 0.8. The thresholds are strict: 5 bad out of
	/// 10 give 0.5, which picks DanceStumble01. Returns whether an animation started;
	/// DancePlayingUpdate uses this to skip its idle check.
	/// </summary>
	public bool CheckMessUp() {
		DanceUi _ = this;
		float badRatio = _.DancePerformanceHistoryGetBadRatio();
		if (badRatio > 0.8f)
			this.currMessUpAnim[0] = "DanceMessUp02";
		else if (badRatio > 0.6f)
			this.currMessUpAnim[0] = "DanceMessUp01";
		else if (badRatio > 0.5f)
			this.currMessUpAnim[0] = "DanceStumble02";
		else if (badRatio > 0.4f)
			this.currMessUpAnim[0] = "DanceStumble01";
		else
			return false;
		this.currDanceFlags[0] = this.currDanceFlags[0] | dance_player_fall_mask;
		_.CrossFadeAvatarAnimation(this.currMessUpAnim[0], WrapMode.Once);
		if (RuntimeServices.ToBool(this.RobotScript))
			UnityRuntimeServices.Invoke(this.RobotScript, "CrossFadeAnimation", new object[] {
			this.currMessUpAnim[0],
			WrapMode.Once
		}
		, typeof(MonoBehaviour));
		return true;
	}

	/// <summary>
	/// True while player 0's last mess-up animation still has blend weight on the avatar; any other
	/// player gives false.
	/// </summary>
	public bool DanceFallState(int player) {
		DanceUi _ = this;
		if (player == 0 && this.currMessUpAnim[0] != string.Empty) {
			UnityEngine.AnimationState animationState = _.GetAvatarAnimationState(this.currMessUpAnim[0]);
			return animationState.weight != 0;
		}
		return false;
	}

	/// <summary>
	/// Remembers the name so DancePlayingUpdate can look up its state when deciding to return to
	/// idle. The message name picks a one-shot or looping crossfade on the avatar object.
	/// </summary>
	public void CrossFadeAvatarAnimation(string animName, WrapMode animWrap) {
		this.lastAnimName = animName;
		if (animWrap == WrapMode.Once)
			avatarDancer.SendMessage("CrossFadeAnimationOnce", animName);
		else
			avatarDancer.SendMessage("CrossFadeAnimationLoop", animName);
	}

	/// <summary>
	/// false hides the game by entering exit mode, in which OnGUI draws nothing; true goes to idle.
	/// </summary>
	public void ShowInteface(bool t) {
		DanceUi _ = this;
		if (t == false)
			_.SetMode(dance_game_mode_exit);
		else
			_.SetMode(dance_game_mode_idle);
	}

	/// <summary>
	/// Looks up the object named Legs on every call and reads the avatar's animation state from it.
	/// </summary>
	public bool IsAvatarAnimating() {
		UnityEngine.GameObject legsObj = null as GameObject;
		legsObj = GameObject.Find("Legs");
		if (legsObj.animation.isPlaying)
			return true;
		else
			return false;
	}

	public UnityEngine.AnimationState GetAvatarAnimationState(string animName) {
		UnityEngine.GameObject legsObj = null as GameObject;
		legsObj = GameObject.Find("Legs");
		return legsObj.animation[animName];
	}

	/// <summary>
	/// True when the DanceIdle state on the avatar has any blend weight, that is, while the idle
	/// loop is playing or fading.
	/// </summary>
	public bool DanceIdleState(int player) {
		DanceUi _ = this;
		UnityEngine.AnimationState idleAnimState;
		object robot = this.RobotScript;
		idleAnimState = _.GetAvatarAnimationState("DanceIdle");
		if (idleAnimState.weight != 0)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Runs a mode's entry actions once. Setting the current mode again returns early, so the
	/// countdown reset and ending animations are not repeated.
	/// </summary>
	public void SetMode(int newMode) {
		DanceUi _ = this;
		if (newMode == this.currMode)
			return;
		int mode = newMode;
		if (mode == dance_game_mode_invalid)
			Debug.Log("WARNING, INVALID GAME MODE SET!!!");
		else if (mode == dance_game_mode_idle) {
			this.uiObject.SendMessage("SetVisibility", true);
		} else if (mode == dance_game_mode_select_dance) {
			UnityRuntimeServices.Invoke(this.BgMusicScript, "PlayBackground", new object[0], typeof(MonoBehaviour));
			_.CrossFadeAvatarAnimation("Idle", WrapMode.Loop);
			this.uiObject.SendMessage("SetSelectionMode", true);
		} else if (mode == dance_game_mode_IntroMovie) {
			this.uiObject.SendMessage("OnShowMovie");
		} else if (mode == dance_game_mode_countdown) {
			// Creates new arrays, shows a score of 0, sets performance to 0.5 and refills the
			// history, so each song starts at half meter.
			this.currDanceScore = new int[] {
		0,
		0
	}
	;
			this.uiObject.SendMessage("SetScore", this.currDanceScore[0]);
			this.currDancePerformance = new float[] {
		0.5f,
		0.5f
	}
	;
			_.DancePerformanceHistoryInit();
			if (this.Meter)
				_.DoDanceMeterUpdate(this.Meter, this.currDancePerformance[0]);
			UnityRuntimeServices.Invoke(this.BgMusicScript, "StopBackground", new object[0], typeof(MonoBehaviour));
			// Restarts the 3 second countdown that CountdownUpdate ticks down.
			this.currCountDownTimer = 2.999f;
		} else if (mode == dance_game_mode_playing) {
			
		} else if (mode == dance_game_mode_ending) {
			// Performance above 0.63 plays Victory; anything at or below 0.63, including exactly
			// 0.63, plays Lose.
			if (!(this.currDancePerformance[0] > 0.63f))
				_.CrossFadeAvatarAnimation("Lose", WrapMode.Loop);
			if (this.currDancePerformance[0] > 0.63f)
				_.CrossFadeAvatarAnimation("Victory", WrapMode.Loop);
			if (RuntimeServices.ToBool(this.RobotScript))
				UnityRuntimeServices.Invoke(this.RobotScript, "CrossFadeAnimation", new object[] {
			"DanceIdle01",
			WrapMode.Once
		}
		, typeof(MonoBehaviour));
		} else if (mode == dance_game_mode_aborted) {
			
		} else if (mode == dance_game_mode_singleplayer_end_game) {
			
		} else if (mode == dance_game_mode_exit) {
			
		}
		this.currMode = newMode;
	}

	/// <summary>
	/// Finds scene objects and components by name and builds the layout rects. The named objects
	/// must exist for the calls made on them here.
	/// </summary>
	public void Start() {
		this.BgMusicScript = GameObject.Find("BgMusic").GetComponent("BgMusic");
		avatarDancer = GameObject.Find("PfAvatarDancer");
		uiObject = GameObject.Find("PfDanceUI");
		this.roundPrefab = UnityEngine.GameObject.Find("PfUiFootFrenzyGame");
		this.roundScript = this.roundPrefab.GetComponent("UiFootFrenzyGameRound");
		this.songComplete = UnityRuntimeServices.Invoke(this.roundScript, "FindItem", new object[] {
		"TxtRound"
	}
	, typeof(MonoBehaviour));
		rewardSystem = GameObject.Find("PfRewardSystem");
		UnityRuntimeServices.Invoke(this.songComplete, "SetText", new object[] {
		"Song Completed!"
	}
	, typeof(MonoBehaviour));
		// Without the reward object, noOfSongs stays 0, so the loop below is skipped and all
		// reward totals stay 0.
		if (rewardSystem != (null as GameObject)) {
			
			this.mRewardSystemScript = rewardSystem.GetComponent("RewardSystem");
			this.noOfSongs = RuntimeServices.UnboxInt32(RuntimeServices.GetProperty(RuntimeServices.GetProperty(this.mRewardSystemScript, "_RewardLevelInfo"), "Length"));
			UnityRuntimeServices.Invoke(this.mRewardSystemScript, "Initialize", new object[] {
			this.noOfSongs
		}
		, typeof(MonoBehaviour));
		}
		// Totals of white and gold offered over all songs; SetSandDollarVisible compares them with
		// what has been collected.
		for (int i = 0; i < this.noOfSongs; i++) {
			this.totalWhiteSandDollars = RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", this.totalWhiteSandDollars, RuntimeServices.GetProperty(RuntimeServices.GetSlice(this.mRewardSystemScript, "_RewardLevelInfo", new object[] {
				i
			}
			), "_IncrSD")));
			this.totalGoldSandDollars = RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", this.totalGoldSandDollars, RuntimeServices.GetProperty(RuntimeServices.GetSlice(this.mRewardSystemScript, "_RewardLevelInfo", new object[] {
				i
			}
			), "_IncrGD")));
		}
		this.Robot = null as GameObject;
		this.RobotScript = null;
		this.Robot = GameObject.Find("Robot");
		if (this.Robot)
			this.RobotScript = this.Robot.GetComponent("RobotObj");
		this.Stage = GameObject.Find("DancePad");
		this.Meter = GameObject.Find("DanceMeter");
		UnityEngine.GameObject lightTop = GameObject.Find("SpotlightTop");
		this.SpotLightScript = lightTop.GetComponent("LightFollowRobot");
		UnityEngine.MeshRenderer danceMeterMeshRenderer = (UnityEngine.MeshRenderer)this.Meter.GetComponentInChildren(typeof(MeshRenderer));
		// The first meter material's texture at start becomes the dark segment texture for
		// DoDanceMeterUpdate.
		this.dark_meter_textre = danceMeterMeshRenderer.materials[0].mainTexture;
		if (this.Robot) {
			
			// Places the robot at the dance pad's position, then moves it 100 units lower on x.
			this.Robot.transform.position = this.Stage.transform.position;
			float robotX = this.Robot.transform.position.x - 100;
			UnityEngine.Vector3 robotPos = this.Robot.transform.position;
			robotPos.x = robotX;
			this.Robot.transform.position = robotPos;
		}
		if (RuntimeServices.ToBool(this.RobotScript)) {
			object robot_count = UnityRuntimeServices.Invoke(this.RobotScript, "GetDefaultRobotCount", new object[0], typeof(MonoBehaviour));
			Debug.Log(RuntimeServices.InvokeBinaryOperator("op_Addition", "Robot Count = ", robot_count));
		}
		// Each group has five rects: four per-track boxes and, last, the bounds that OnGUI passes
		// to BeginGroup. Track rects are relative to the group. For example, the left target is
		// (16, 0, 60, 60) and the target group is (75, 80, 320, 60).
		dance_gui_target_group = new UnityEngine.Rect[] {
		new UnityEngine.Rect(this.dance_gui_track_x[0] + this.dance_gui_track_target_x_off, this.dance_gui_track_y_off[0], this.dance_gui_target_width, this.dance_gui_target_height),
		new UnityEngine.Rect(this.dance_gui_track_x[1] + this.dance_gui_track_target_x_off, this.dance_gui_track_y_off[1], this.dance_gui_target_width, this.dance_gui_target_height),
		new UnityEngine.Rect(this.dance_gui_track_x[2] + this.dance_gui_track_target_x_off, this.dance_gui_track_y_off[2], this.dance_gui_target_width, this.dance_gui_target_height),
		new UnityEngine.Rect(this.dance_gui_track_x[3] + this.dance_gui_track_target_x_off, this.dance_gui_track_y_off[3], this.dance_gui_target_width, this.dance_gui_target_height),
		new UnityEngine.Rect(75, this.dance_gui_track_y + this.dance_gui_target_track_offset, this.dance_gui_track_x[3] + this.dance_gui_target_width, this.dance_gui_target_height)
	}
	;
		// The arrow row group is (75, 420, 312, 52), just below the 420-high arrow area.
		dance_gui_arrow_display_group = new UnityEngine.Rect[] {
		new UnityEngine.Rect(this.dance_gui_track_x[0], this.dance_gui_track_y_off[0], dance_gui_arrow_width, dance_gui_arrow_height),
		new UnityEngine.Rect(this.dance_gui_track_x[1], this.dance_gui_track_y_off[1], dance_gui_arrow_width, dance_gui_arrow_height),
		new UnityEngine.Rect(this.dance_gui_track_x[2], this.dance_gui_track_y_off[2], dance_gui_arrow_width, dance_gui_arrow_height),
		new UnityEngine.Rect(this.dance_gui_track_x[3], this.dance_gui_track_y_off[3], dance_gui_arrow_width, dance_gui_arrow_height),
		new UnityEngine.Rect(75, this.dance_gui_track_y + this.dance_gui_track_height, this.dance_gui_track_x[3] + dance_gui_arrow_width, dance_gui_arrow_height)
	}
	;
		// Push order matters: OnGUI treats index 0 as the target group and index 1 as the arrow
		// group, matching dance_gui_group_type_target and dance_gui_group_type_arrow.
		this.dance_gui_group.Push(dance_gui_target_group);
		this.dance_gui_group.Push(dance_gui_arrow_display_group);
		// Score label area: x is -30, y is 20 + 60 - 24 = 56, width is 260 + 100 + 75 = 435, and
		// height is 24 times 4 = 96, room for three lines of labels plus one.
		this.dance_gui_move_score_display = new UnityEngine.Rect(this.dance_gui_move_score_x_offset, this.dance_gui_track_y + this.dance_gui_target_track_offset + this.dance_gui_move_score_y_offset, this.dance_gui_track_x[3] + this.dance_gui_move_score_width + 75, this.dance_gui_move_score_height * (this.dance_gui_move_score_display_lines + 1));
		// Rising arrow area at (75, 20, 312, 420). Its height divided by dance_gui_display_time
		// gives the scroll speed in pixels per millisecond.
		this.dance_gui_move_display = new UnityEngine.Rect(75, this.dance_gui_track_y, this.dance_gui_track_x[3] + dance_gui_arrow_width, this.dance_gui_track_y + this.dance_gui_track_height);
		this.dance_gui_arrow_style.normal.background = null as Texture2D;
		this.dance_gui_arrow_style.normal.textColor = Color.green;
		this.dance_gui_arrow_style.imagePosition = ImagePosition.ImageAbove;
		this.dance_gui_arrow_style.alignment = TextAnchor.UpperLeft;
		this.dance_gui_move_hit_style.normal.textColor = Color.white;
		this.dance_gui_move_hit_style.alignment = TextAnchor.UpperCenter;
	}

	/// <summary>
	/// Key down and up states last one frame, so hit input is polled here, and only while playing.
	/// Timing, misses and mode changes run in FixedUpdate.
	/// </summary>
	public void Update() {
		DanceUi _ = this;
		int mode = this.currMode;
		if (mode == dance_game_mode_invalid) {
			
		} else if (mode == dance_game_mode_idle) {
			
		} else if (mode == dance_game_mode_select_dance) {
			
		} else if (mode == dance_game_mode_countdown) {
			
		} else if (mode == dance_game_mode_playing) {
			_.DancePlayingInputUpdate();
		} else if (mode == dance_game_mode_ending) {
			
		} else if (mode == dance_game_mode_aborted) {
			
		} else if (mode == dance_game_mode_singleplayer_end_game) {
			
		} else if (mode == dance_game_mode_exit) {
			
		}
	}

	/// <summary>
	/// Runs the fixed-step clock. It stores the step length that the mode updates turn into
	/// milliseconds, ages target flashes, and asks the current mode's update for the next mode.
	/// </summary>
	public void FixedUpdate() {
		DanceUi _ = this;
		this.currDeltaTime = Time.fixedDeltaTime;
		for (int i = 0; i < this.currTargetFlashTime.Length; i++) {
			// A target shows its hit texture for 500 ms, then reverts to still. With 20 ms steps,
			// the count reaches 520 on the 26th step and the hit type clears.
			if (this.currTargetHitType[i] != NS_Dance.dance_hit_none) {
				this.currTargetFlashTime[i] = (int)(this.currTargetFlashTime[i] + Time.deltaTime * 1000);
				if (this.currTargetFlashTime[i] > this.dance_gui_target_flash_time) {
					this.currTargetFlashTime[i] = 0;
					this.currTargetHitType[i] = NS_Dance.dance_hit_none;
				}
			}
		}
		// Mode updates return the mode to be in, and invalid means no change. Idle advances to
		// song selection on the next step.
		int nextMode = dance_game_mode_invalid;
		int mode = this.currMode;
		if (mode == dance_game_mode_invalid) {
			
		} else if (mode == dance_game_mode_idle) {
			nextMode = dance_game_mode_select_dance;
		} else if (mode == dance_game_mode_select_dance) {
			
		} else if (mode == dance_game_mode_countdown) {
			nextMode = _.CountdownUpdate();
		} else if (mode == dance_game_mode_playing) {
			nextMode = _.DancePlayingUpdate();
		} else if (mode == dance_game_mode_ending) {
			nextMode = _.DanceEndingUpdate();
		} else if (mode == dance_game_mode_aborted) {
			
		} else if (mode == dance_game_mode_singleplayer_end_game) {
			
		} else if (mode == dance_game_mode_exit) {
			
		}
		if (nextMode != dance_game_mode_invalid)
			_.SetMode(nextMode);
	}

	public void PlayAgain() {
		DanceUi _ = this;
		// Plays the button sound, then idle hands over to song selection on the next fixed step.
		SnChannel.Play(this.sfx_dialog_button, "VO_Pool", 0, true);
		_.SetMode(dance_game_mode_idle);
	}

	/// <summary>
	/// From song selection or the end of a single-player game, this leaves the scene, loading the
	/// last level or IslandHub when none is recorded. During play, it stops the music and passes
	/// through ending, which starts the end animations, straight to idle. DanceEndingUpdate and
	/// rewards are therefore not reached.
	/// </summary>
	public void ExitGame() {
		DanceUi _ = this;
		this.uiObject.SendMessage("DisableLevelButtons");
		if (this.currMode == dance_game_mode_select_dance || this.currMode == dance_game_mode_singleplayer_end_game) {
			
			
			_.SetMode(dance_game_mode_exit);
			string c_backLevel = RsResourceManager.pLastLevel;
			if (c_backLevel != (null as string) && c_backLevel.Length > 0)
				RsResourceManager.LoadLevel(c_backLevel);
			else
				RsResourceManager.LoadLevel("IslandHub");
		}
		else {
			
			UnityRuntimeServices.Invoke(this.BgMusicScript, "StopMusic", new object[0], typeof(MonoBehaviour));
			_.SetMode(dance_game_mode_ending);
			_.SetMode(dance_game_mode_idle);
		}
	}

	/// <summary>
	/// Counts the timer down by frame time. Once it reaches 0 or below, it loads the song and level
	/// data, resets every per-song queue and clock, starts the music and idle animations, and
	/// returns playing.
	/// </summary>
	public int CountdownUpdate() {
		DanceUi _ = this;
		this.currCountDownTimer = this.currCountDownTimer - Time.deltaTime;
		if (this.currCountDownTimer > 0)
			return dance_game_mode_countdown;
		else {
			
			// Seeds Unity's random generator from the clock; for example, Time.time 12.345 gives
			// 1234.
			UnityEngine.Random.seed = Mathf.FloorToInt(Time.time * 100);
			this.currDance = NS_Dance.GetDanceData(this.currSongIndex, this.currLevel);
			this.dance_gui_display_time = NS_Dance.GetDanceViewTime(this.currSongIndex, this.currLevel);
			this.currTrackHolding = new bool[] {
		false,
		false,
		false,
		false
	}
	;
			this.currTargetFlashTime = new int[] {
		0,
		0,
		0,
		0
	}
	;
			this.currTargetHitType = new int[] {
		NS_Dance.dance_hit_none,
		NS_Dance.dance_hit_none,
		NS_Dance.dance_hit_none,
		NS_Dance.dance_hit_none
	}
	;
			this.currDanceTime = 0;
			this.currDanceMoveScoreTime = 0;
			this.currDanceMove = 0;
			this.currDanceMoveDisplay.Clear();
			this.currDanceMoveScore.Clear();
			// Scroll speed in pixels per millisecond: with the 420-high area and a 4000 ms view
			// time, it is 0.105.
			this.currDanceMoveDisplayUnit = this.dance_gui_move_display.height;
			this.currDanceMoveDisplayUnit /= this.dance_gui_display_time;
			// Score labels rise through 96 minus 24 = 72 pixels over 2000 ms, which is 0.036
			// pixels per millisecond.
			this.currDanceMoveScoreUnit = this.dance_gui_move_score_display.height - this.dance_gui_move_score_height;
			this.currDanceMoveScoreUnit /= this.dance_gui_move_score_time;
			// The display clock leads the dance clock so that an arrow queued at the bottom
			// reaches the target row at its move time. Example: 4000 minus 60 / 0.105 gives 3428
			// after truncation, and 420 minus 3428 times 0.105 is about 60, the target offset.
			this.currDanceMoveDisplayBeginTime = (int)(this.dance_gui_display_time - this.dance_gui_target_track_offset / this.currDanceMoveDisplayUnit);
			_.HoldArrowDataInit();
			if (RuntimeServices.ToBool(this.BgMusicScript)) {
				string danceMusic = NS_Dance.GetDanceSong(this.currSongIndex);
				UnityRuntimeServices.Invoke(this.BgMusicScript, "PlayMusic", new object[] {
			danceMusic
		}
		, typeof(MonoBehaviour));
			}
			// Cleared so the first playing step does not add time from before the song started.
			this.currDeltaTime = 0;
			_.CrossFadeAvatarAnimation("DanceIdle", WrapMode.Loop);
			if (RuntimeServices.ToBool(this.RobotScript))
				UnityRuntimeServices.Invoke(this.RobotScript, "CrossFadeAnimation", new object[] {
			"DanceIdle01",
			WrapMode.Loop
		}
		, typeof(MonoBehaviour));
			return dance_game_mode_playing;
		}
	}

	/// <summary>
	/// Lights 30 meter segments: segment i is bright when i times 0.03334 is at most val, so 0.5
	/// lights segments 0 to 14 and 1.0 lights all 30. Material index 10 is skipped and segments 10
	/// to 29 use materials 11 to 30, so the mesh needs at least 31 materials.
	/// </summary>
	public void DoDanceMeterUpdate(UnityEngine.GameObject meter, float val) {
		int i;
		float cur;
		UnityEngine.Texture texture = null as Texture;
		UnityEngine.MeshRenderer meshRenderer = (UnityEngine.MeshRenderer)meter.GetComponentInChildren(typeof(MeshRenderer));
		i = 0;
		for (; i < 30; i++) {
			cur = i;
			if (cur * 0.03334f > val)
				texture = dark_meter_textre;
			else
				texture = this.bright_meter_textre;
			if (i > 9)
				meshRenderer.materials[i + 1].mainTexture = texture;
			else
				meshRenderer.materials[i].mainTexture = texture;
		}
	}

	/// <summary>
	/// Spawns a flash near a point, using Random.Range's integer form, whose upper bound is
	/// excluded. The offsets are -200 to 199 on x, 50 to 299 above on y, and -100 to 99 on z.
	/// </summary>
	public void DoCameraFlash(float cx, float cy, float cz) {
		UnityEngine.Transform flash = (UnityEngine.Transform)UnityEngine.Object.Instantiate(this.flash_prefab);
		float flashX = cx + UnityEngine.Random.Range(0 - 200, 200);
		UnityEngine.Vector3 flashPos = flash.position;
		flashPos.x = flashX;
		flash.position = flashPos;
		float flashY = cy + UnityEngine.Random.Range(0 - 150, 100) + 200;
		flashPos = flash.position;
		flashPos.y = flashY;
		flash.position = flashPos;
		float flashZ = cz + UnityEngine.Random.Range(0 - 100, 100);
		flashPos = flash.position;
		flashPos.z = flashZ;
		flash.position = flashPos;
	}

	/// <summary>
	/// Converts a native 800 by 600 GUI position to screen pixels using the width and height
	/// ratios, centred on the arrow. It flips y because screen y grows upward, then spawns the
	/// effect 30 units past the near clip plane. Example: on a 1600 by 1200 screen, x 100 becomes
	/// (100 + 26) times 2 = 252.
	/// </summary>
	public void DoKeyHitFX(float screenX, float screenY) {
		float x = (screenX + dance_gui_arrow_width / 2) * (UnityEngine.Screen.width / this.native_horizontal_resolution);
		float y = (screenY + dance_gui_arrow_height / 2) * (UnityEngine.Screen.height / this.native_vertical_resolution);
		UnityEngine.Vector3 pos = UnityEngine.Camera.main.ScreenToWorldPoint(new UnityEngine.Vector3(x, UnityEngine.Screen.height - y, UnityEngine.Camera.main.nearClipPlane + 30));
		UnityEngine.Object.Instantiate(this.good_move_fx_prefab, pos, UnityEngine.Quaternion.identity);
	}

	public void DoKeyHoldFX(float screenX, float screenY, int moveKey) {
		
	}

	/// <summary>
	/// Scores input against one queue. Entries of 0 (unpaired hold ends) and moves already hit are
	/// skipped. A track hit earlier in the same frame is also skipped, so one press scores only the
	/// first matching move in queue order.
	/// </summary>
	public void DoKeyHitCheck(UnityScript.Lang.Array moveArray) {
		DanceUi _ = this;
		if (moveArray.length != 0) {
			
			
			int performanceScore = 0;
			for (int i = 0; i < moveArray.length; i++) {
				
				object danceMove = moveArray[i];
				if (RuntimeServices.EqualityOperator(danceMove, 0)) {
					continue;
				}
				
				
				if (NS_Dance.DanceMoveHit(RuntimeServices.UnboxInt32(danceMove)) == NS_Dance.dance_hit_none) {
					int c_danceMoveKey = NS_Dance.DanceMoveKey(RuntimeServices.UnboxInt32(danceMove));
					if ((this.currTrackHit & 1 << (c_danceMoveKey & 31)) == 0) {
						
						
						// Timing error in milliseconds between the move's time and the dance
						// clock, counting early and late alike.
						int c_danceMoveOff = Mathf.Abs(NS_Dance.DanceMoveTime(RuntimeServices.UnboxInt32(danceMove)) - currDanceTime);
						bool PCcheck;
						UnityEngine.WiiRemote wii_remote = UnityEngine.WiiInput.GetControllerState(0);
						// In the editor with no working Wii remote, the keyboard key named for the
						// track is read; otherwise the remote's swing test decides.
						if (UnityEngine.Application.isEditor && wii_remote.error != UnityEngine.WiiErrorStatus.None)
							PCcheck = Input.GetKeyDown(dance_key_input[c_danceMoveKey % 4]);
						else
							PCcheck = _.GetWiiInputHitCheck(this.dance_key_input[c_danceMoveKey % 4], wii_remote);
						bool currMoveHit;
						if (PCcheck) {
							
							// The first window that contains the error wins. At 0.105 pixels per
							// ms, the windows are about 124, 248, 371 and 495 ms, so an error of
							// 200 ms gives index 1. An error outside every window finds no match,
							// and the press does nothing.
							for (performanceScore = 0; performanceScore < this.dance_gui_hit_range.Length; performanceScore++) {
								if (this.dance_gui_hit_range[performanceScore] * dance_gui_arrow_height / this.currDanceMoveDisplayUnit > c_danceMoveOff) {
									// A tap arrow is scored at once: its target flashes, the move
									// is rewritten as hit, a label is queued on the score clock,
									// points and performance are added, and the track is marked
									// hit for this frame.
									if (!(c_danceMoveKey > NS_Dance.dance_key_marker_right)) {
										this.currTargetFlashTime[c_danceMoveKey] = 0;
										this.currTargetHitType[c_danceMoveKey] = performanceScore;
										moveArray[i] = NS_Dance.MakeDanceMoveHit(RuntimeServices.UnboxInt32(danceMove), performanceScore);
										this.currDanceMoveScore.Push(NS_Dance.MakeDanceMoveScore(RuntimeServices.UnboxInt32(danceMove), performanceScore, this.currDanceMoveScoreTime));
										this.currDanceScore[0] = this.currDanceScore[0] + this.dance_hit_score[performanceScore];
										this.uiObject.SendMessage("SetScore", this.currDanceScore[0]);
										currMoveHit = true;
										_.DancePerformanceHistoryAdd(performanceScore);
										this.currTrackHit |= 1 << (c_danceMoveKey & 31);
										if (performanceScore == NS_Dance.dance_hit_bad)
											this.currBadMove = true;
									}
									else if (!(c_danceMoveKey < NS_Dance.dance_key_marker_leftS) && !(c_danceMoveKey > NS_Dance.dance_key_marker_rightS)) {
										// A hold start pressed inside a window only marks the
										// track as holding; the start itself is not scored.
										this.currTrackHolding[c_danceMoveKey % 4] = true;
									}
									break;
								}
							}
						}
						// A hold end scores when its key is released inside a window while the
						// track is still holding. A release outside every window, or without
						// holding, leaves it unhit, and it is later counted as a miss.
						if (!(c_danceMoveKey < NS_Dance.dance_key_marker_leftE) && !(c_danceMoveKey > NS_Dance.dance_key_marker_rightE)) {
							if (Input.GetKeyUp(this.dance_key_input[c_danceMoveKey % 4])) {
								
								
								for (performanceScore = 0; performanceScore < this.dance_gui_hit_range.Length; performanceScore++) {
									
									if (this.dance_gui_hit_range[performanceScore] * dance_gui_arrow_height / this.currDanceMoveDisplayUnit > c_danceMoveOff) {
										
										
										if (this.currTrackHolding[c_danceMoveKey % 4]) {
											this.currTargetFlashTime[c_danceMoveKey % 4] = 0;
											this.currTargetHitType[c_danceMoveKey % 4] = performanceScore;
											moveArray[i] = NS_Dance.MakeDanceMoveHit(RuntimeServices.UnboxInt32(danceMove), performanceScore);
											this.currDanceMoveScore.Push(NS_Dance.MakeDanceMoveScore(RuntimeServices.UnboxInt32(danceMove), performanceScore, this.currDanceMoveScoreTime));
											this.currDanceScore[0] = this.currDanceScore[0] + this.dance_hit_score[performanceScore];
											this.uiObject.SendMessage("SetScore", this.currDanceScore[0]);
											currMoveHit = true;
											_.DancePerformanceHistoryAdd(performanceScore);
											this.currTrackHit |= 1 << (c_danceMoveKey % 4 & 31);
											if (performanceScore == NS_Dance.dance_hit_bad)
												this.currBadMove = true;
										}
										break;
									}
								}
							}
						}
					}
				
				}
			}
		}
	}

	/// <summary>
	/// Swing test for one direction; each call also tells the UI object whether a swing was seen.
	/// Left and right compare acceleration x with plus and minus wiiMoteTriggerThreshold. Up needs
	/// y above wiiMoteTriggerThresholdUp, and down needs y below the negative of
	/// wiiMoteTriggerThresholdDown.
	/// </summary>
	public bool GetWiiInputHitCheck(string dir, UnityEngine.WiiRemote wiiRemote) {
		string c_dir = dir;
		if (c_dir == this.dance_key_input[0]) {
			if (wiiRemote.acceleration.x > this.wiiMoteTriggerThreshold) {
				this.uiObject.SendMessage("SwungWiiRemote", true);
				return true;
			}
		}
		else if (c_dir == this.dance_key_input[1]) {
			if (wiiRemote.acceleration.y < this.wiiMoteTriggerThresholdDown * -1) {
				this.uiObject.SendMessage("SwungWiiRemote", true);
				return true;
			}
		}
		else if (c_dir == this.dance_key_input[2]) {
			if (wiiRemote.acceleration.y > this.wiiMoteTriggerThresholdUp) {
				this.uiObject.SendMessage("SwungWiiRemote", true);
				return true;
			}
		}
		else if (c_dir == this.dance_key_input[3]) 
			if (wiiRemote.acceleration.x < this.wiiMoteTriggerThreshold * -1) {
				this.uiObject.SendMessage("SwungWiiRemote", true);
				return true;
			}
			
		this.uiObject.SendMessage("SwungWiiRemote", false);
		return false;
	}

	/// <summary>
	/// Checks both hold queues: starts against presses and ends against releases.
	/// </summary>
	public void DoHoldKeyHitCheck() {
		DanceUi _ = this;
		_.DoKeyHitCheck(this.currDanceHoldStartDisplay);
		_.DoKeyHitCheck(this.currDanceHoldEndDisplay);
	}

	/// <summary>
	/// Reads input once per frame while playing; nothing is read while WiiFrameUpdate reports the
	/// game paused.
	/// </summary>
	public void DancePlayingInputUpdate() {
		DanceUi _ = this;
		if (WiiFrameUpdate.pIsGamePaused)
			return;
		// Cleared each frame so the one-hit-per-track rule in DoKeyHitCheck applies across all
		// three queues within a frame.
		this.currTrackHit = 0;
		_.DoKeyHitCheck(this.currDanceMoveDisplay);
		_.DoHoldKeyHitCheck();
		// Releasing a track's key anywhere ends its hold. DoKeyHitCheck has already read the
		// release for end markers earlier in this frame.
		for (int i = 0; i < this.dance_key_input.Length; i++) {
			
			if (Input.GetKeyUp(this.dance_key_input[i])) {
				
				if (this.currTrackHolding[i]) {
					this.currTrackHolding[i] = false;
				}
			}
		}
		_.DoDanceMeterUpdate(this.Meter, this.currDancePerformance[0]);
	}

	/// <summary>
	/// Runs one fixed step of play. It advances the clocks, queues upcoming moves, starts dance
	/// animations, scores misses and fades labels. It then updates the meter and flashes, picks
	/// mess-up or idle animations, and checks for a win or loss. Returns ending at the song's end
	/// marker or when performance reaches 0, otherwise playing.
	/// </summary>
	public int DancePlayingUpdate() {
		DanceUi _ = this;
		object i = null;
		bool didfall = false;
		this.currBadMove = false;
		// The step length is truncated to whole milliseconds: a 0.02 s step adds 20, and a 0.0166
		// s step adds 16.
		int deltaTime = (int)(this.currDeltaTime * 1000);
		int danceMove = 0;
		int danceMoveKey = 0;
		object pfBlue = UnityRuntimeServices.Invoke(this.roundScript, "FindItem", new object[] {
		"AniSandDollarBlue"
	}
	, typeof(MonoBehaviour));
		object pfGold = UnityRuntimeServices.Invoke(this.roundScript, "FindItem", new object[] {
		"AniSandDollarGold"
	}
	, typeof(MonoBehaviour));
		// Counts already held for this song before this round; they decide which sand dollars are
		// shown at the end.
		int wdAwarded = RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(this.mRewardSystemScript, "GetWDCount", new object[] {
		this.currSongIndex
	}
	, typeof(MonoBehaviour)));
		int gdAwarded = RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(this.mRewardSystemScript, "GetGDCount", new object[] {
		this.currSongIndex
	}
	, typeof(MonoBehaviour)));
		// All three clocks advance by the same amount, so the display clock keeps its lead over
		// the dance clock.
		this.currDanceTime = this.currDanceTime + deltaTime;
		this.currDanceMoveScoreTime = this.currDanceMoveScoreTime + deltaTime;
		this.currDanceMoveDisplayBeginTime = this.currDanceMoveDisplayBeginTime + deltaTime;
		// Records the dance clock of the first playing step; it is shown only in the debug stats.
		if (this.musicEndTime == 0)
			this.musicEndTime = this.currDanceTime;
		// Queues every move whose time is before the display clock. currDance must be in time
		// order and contain an end marker, which returns before the index passes it.
		while (NS_Dance.DanceMoveTime(this.currDance[this.currDanceMove]) < this.currDanceMoveDisplayBeginTime) {
			danceMove = this.currDance[this.currDanceMove];
			danceMoveKey = NS_Dance.DanceMoveKey(danceMove);
			// The end marker ends the round. Hold starts and hold ends go to the hold queues, and
			// every other key, tap or not, joins the arrow queue.
			if (NS_Dance.DanceMoveIsEnd(danceMove)) {
				
				// At the end marker, DisableExit is sent, the round component is enabled and
				// SetSandDollarVisible(true) runs, and the sand dollars already held are played. A
				// crowd sound follows by performance: below 0.63 disappointed; above 0.63 a cheer
				// plus the white sand dollar, and the gold one when the score reaches
				// currGoldScore.
				this.uiObject.SendMessage("DisableExit", true);
				RuntimeServices.SetProperty(this.roundScript, "enabled", true);
				_.SetSandDollarVisible(true);
				if (wdAwarded != 0)
					UnityRuntimeServices.Invoke(pfBlue, "Play", new object[] {
				1,
				-1,
				1
			}
			, typeof(MonoBehaviour));
				if (gdAwarded != 0)
					UnityRuntimeServices.Invoke(pfGold, "Play", new object[] {
				1,
				-1,
				1
			}
			, typeof(MonoBehaviour));
				if (this.currDancePerformance[0] < 0.63f)
					SnChannel.Play(this.sfx_crowd_disappointed, "VO_Pool", 0, true);
				if (this.currDancePerformance[0] > 0.63f) {
					SnChannel.Play(this.sfx_crowd_cheer, "VO_Pool", 0, true);
					UnityRuntimeServices.Invoke(pfBlue, "Play", new object[] {
				1,
				-1,
				1
			}
			, typeof(MonoBehaviour));
					if (!(this.currDanceScore[0] < this.currGoldScore))
						UnityRuntimeServices.Invoke(pfGold, "Play", new object[] {
				1,
				-1,
				1
			}
			, typeof(MonoBehaviour));
				}
				return dance_game_mode_ending;
			}
			else if (!(danceMoveKey > NS_Dance.dance_key_marker_rightS) && !(danceMoveKey < NS_Dance.dance_key_marker_leftS))
				_.SetHoldStartMarker(danceMove);
			else if (!(danceMoveKey > NS_Dance.dance_key_marker_rightE) && !(danceMoveKey < NS_Dance.dance_key_marker_leftE))
				_.SetHoldEndMarker(danceMove);
			else if (!(danceMoveKey > NS_Dance.dance_key_marker_right) && !(danceMoveKey < NS_Dance.dance_key_marker_left))
				this.currDanceMoveDisplay.Push(danceMove);
			else
				this.currDanceMoveDisplay.Push(danceMove);
			this.currDanceMove = this.currDanceMove + 1;
		}
		// Starts dance animations for queued moves that have reached the dance clock. It relies on
		// time order and stops at the first entry not yet due. Entries with an animation are
		// removed once reached; the others stay for scoring.
		i = 0;
		this.currDanceAnim = NS_Dance.dance_anim_none;
		while (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, this.currDanceMoveDisplay.length)) && NS_Dance.DanceMoveTime(RuntimeServices.UnboxInt32(this.currDanceMoveDisplay[RuntimeServices.UnboxInt32(i)])) < this.currDanceTime) {
			this.currDanceAnim = NS_Dance.DanceMoveAnim(RuntimeServices.UnboxInt32(this.currDanceMoveDisplay[RuntimeServices.UnboxInt32(i)]));
			if (this.currDanceAnim != NS_Dance.dance_anim_none) {
				
				// While a mess-up animation still has weight, the move's animation is skipped, but
				// the entry is still removed.
				if (!_.DanceFallState(0)) {
					
					
					if (RuntimeServices.ToBool(this.RobotScript))
						UnityRuntimeServices.Invoke(this.RobotScript, "CrossFadeAnimation", new object[] {
			NS_Dance.dance_anim_name[RuntimeServices.NormalizeArrayIndex(NS_Dance.dance_anim_name, this.currDanceAnim)],
			WrapMode.Once
		}
		, typeof(MonoBehaviour));
					_.CrossFadeAvatarAnimation(NS_Dance.dance_anim_name[RuntimeServices.NormalizeArrayIndex(NS_Dance.dance_anim_name, this.currDanceAnim)], WrapMode.Once);
					// Marks that an animation started this step, which skips the idle check below.
					didfall = true;
				}
				this.currDanceMoveDisplay.RemoveAt(RuntimeServices.UnboxInt32(i));
			}
			else
				i = RuntimeServices.InvokeBinaryOperator("op_Addition", i, 1);
		}
		// Moves older than this are past the top of the arrow area. With the example numbers, the
		// cut-off is 572 ms after a move's time, where its y is 0.
		int cleanTime = this.currDanceMoveDisplayBeginTime - this.dance_gui_display_time;
		i = 0;
		bool currMoveHit;
		while (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, this.currDanceMoveDisplay.length)) && NS_Dance.DanceMoveTime(RuntimeServices.UnboxInt32(this.currDanceMoveDisplay[RuntimeServices.UnboxInt32(i)])) < cleanTime) {
			danceMove = RuntimeServices.UnboxInt32(this.currDanceMoveDisplay[RuntimeServices.UnboxInt32(i)]);
			danceMoveKey = NS_Dance.DanceMoveKey(danceMove);
			// With the cheat on, each expiring arrow adds perfect points without checking whether
			// it was hit.
			if (this.cheat_perfect_arrrows) {
				this.currDanceScore[0] = this.currDanceScore[0] + this.dance_hit_score[NS_Dance.dance_hit_perfect];
				this.uiObject.SendMessage("SetScore", this.currDanceScore[0]);
			}
			else if (NS_Dance.DanceMoveHit(danceMove) == NS_Dance.dance_hit_none) {
				
				
				// An arrow that expires unhit is a miss: its target flashes bad, a miss label is
				// queued, 0 points are added, and the history and meter take a bad result.
				this.currTargetFlashTime[danceMoveKey % 4] = 0;
				this.currTargetHitType[danceMoveKey % 4] = NS_Dance.dance_hit_bad;
				this.currDanceMoveScore.Push(NS_Dance.MakeDanceMoveScore(danceMove, NS_Dance.dance_hit_none, this.currDanceMoveScoreTime));
				this.currDanceScore[0] = this.currDanceScore[0] + this.dance_hit_score[NS_Dance.dance_hit_none];
				this.uiObject.SendMessage("SetScore", this.currDanceScore[0]);
				currMoveHit = true;
				_.DancePerformanceHistoryAdd(NS_Dance.dance_hit_bad);
				this.currBadMove = true;
			}
			this.currDanceMoveDisplay.RemoveAt(RuntimeServices.UnboxInt32(i));
		}
		
		// Unlike the arrow loop, this scans every hold pair, so an unpaired end of 0 does not stop
		// it. Only pairs whose end has expired are removed, and an unhit end counts as a miss.
		i = 0;
		while (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, _.GetHoldMarkerCount()))) {
			danceMove = _.GetHoldEndMarker(RuntimeServices.UnboxInt32(i));
			if (danceMove != 0 && NS_Dance.DanceMoveTime(danceMove) < cleanTime) {
				
				
				danceMoveKey = NS_Dance.DanceMoveKey(danceMove);
				if (NS_Dance.DanceMoveHit(danceMove) == NS_Dance.dance_hit_none) {
					
					
					this.currTargetFlashTime[danceMoveKey % 4] = 0;
					this.currTargetHitType[danceMoveKey % 4] = NS_Dance.dance_hit_bad;
					this.currDanceMoveScore.Push(NS_Dance.MakeDanceMoveScore(danceMove, NS_Dance.dance_hit_none, this.currDanceMoveScoreTime));
					this.currDanceScore[0] = this.currDanceScore[0] + this.dance_hit_score[NS_Dance.dance_hit_none];
					this.uiObject.SendMessage("SetScore", this.currDanceScore[0]);
					currMoveHit = true;
					_.DancePerformanceHistoryAdd(NS_Dance.dance_hit_bad);
					this.currBadMove = true;
				}
				_.RemoveHoldMarkerAt(RuntimeServices.UnboxInt32(i));
			}
			else
				i = RuntimeServices.InvokeBinaryOperator("op_Addition", i, 1);
		}
		// Drops score labels older than 2000 ms on the score clock from the front, relying on
		// labels being queued in time order.
		cleanTime = this.currDanceMoveScoreTime - this.dance_gui_move_score_time;
		while (this.currDanceMoveScore.length != 0 && NS_Dance.DanceMoveTime(RuntimeServices.UnboxInt32(this.currDanceMoveScore[0])) < cleanTime)
			this.currDanceMoveScore.Shift();
		_.DoDanceMeterUpdate(this.Meter, this.currDancePerformance[0]);
		// When the flash timer runs out, a flash is spawned and the next gap is set to ((1 -
		// performance) times 0.8 + 0.1) times 5000, times a random 0.5 to 1.5. Performance 0.5
		// gives 1250 to 3750 ms and 1.0 gives 250 to 750 ms, so better dancing brings more
		// flashes.
		if (this.cameraFlashTimer > 0) {
			
			this.cameraFlashTimer = this.cameraFlashTimer - deltaTime;
			if (!(this.cameraFlashTimer > 0)) {
				
				DanceUi _2 = this;
				_2.DoCameraFlash(avatarDancer.transform.position.x, avatarDancer.transform.position.y, avatarDancer.transform.position.z);
				this.cameraFlashTimer = (int)(((1.0f - this.currDancePerformance[0]) * 0.8f + 0.1f) * this.cameraFlashInterval * UnityEngine.Random.Range(0.5f, 1.5f));
			}
		}
		// A mess-up is considered only after a bad or missed move this step, and not while one is
		// still playing.
		if (this.currBadMove && !_.DanceFallState(0)) 
			didfall = _.CheckMessUp();
		bool okToIdle;
		UnityEngine.AnimationState lastAnim;
		// If no animation started this step, the avatar and robot return to idle loops when
		// nothing is playing. They also return when the last started animation has faded below 0.1
		// weight past 70 percent of its length, or when its state cannot be found. A weighted
		// DanceIdle leaves things as they are.
		if (!didfall) {
			
			okToIdle = false;
			if (_.IsAvatarAnimating()) {
				
				
				if (!_.DanceIdleState(0)) {
					lastAnim = _.GetAvatarAnimationState(this.lastAnimName);
					if (lastAnim) {
						
						if (lastAnim.weight < 0.1f && lastAnim.normalizedTime > 0.7f)
							okToIdle = true;
					}
					else
						okToIdle = true;
				}
			}
			else
				okToIdle = true;
			if (okToIdle) {
				
				
				if (RuntimeServices.ToBool(this.RobotScript))
					UnityRuntimeServices.Invoke(this.RobotScript, "CrossFadeAnimation", new object[] {
			"DanceIdle02",
			WrapMode.Loop
		}
		, typeof(MonoBehaviour));
				_.CrossFadeAvatarAnimation("DanceIdle", WrapMode.Loop);
			}
		}
		// Between 0 and 0.63 only the round title changes; at exactly 0 the round is lost at once;
		// otherwise the title reads complete.
		if (this.currDancePerformance[0] < 0.63f && this.currDancePerformance[0] > 0) {
			
			
			UnityRuntimeServices.Invoke(this.songComplete, "SetText", new object[] {
		"Song Incomplete!"
	}
	, typeof(MonoBehaviour));
		} else if (this.currDancePerformance[0] == 0) {
			
			// A loss plays the sand dollars already held and enables the round component. It
			// explains the result by what the song had already given, and sets loseScenario so
			// DanceEndingUpdate awards nothing.
			if (wdAwarded != 0)
				UnityRuntimeServices.Invoke(pfBlue, "Play", new object[] {
			1,
			-1,
			1
		}
		, typeof(MonoBehaviour));
			
			if (gdAwarded != 0)
				UnityRuntimeServices.Invoke(pfGold, "Play", new object[] {
			1,
			-1,
			1
		}
		, typeof(MonoBehaviour));
			this.uiObject.SendMessage("DisableExit", true);
			SnChannel.Play(this.sfx_crowd_disappointed, "VO_Pool", 0, true);
			RuntimeServices.SetProperty(this.roundScript, "enabled", true);
			this.loseScenario = true;
			UnityRuntimeServices.Invoke(this.BgMusicScript, "PlayBackground", new object[0], typeof(MonoBehaviour));
			object notEarnedText = UnityRuntimeServices.Invoke(this.roundScript, "FindItem", new object[] {
		"NotEarnedText"
	}
	, typeof(MonoBehaviour));
			if (wdAwarded > 0 && gdAwarded == 0) {
				
				if (this.sfx_dialog_tryAgain != (null as AudioClip))
					SnChannel.Play(this.sfx_dialog_tryAgain, "VO_Pool", 0, true);
				UnityRuntimeServices.Invoke(notEarnedText, "SetText", new object[] {
			"Try to earn the gold sand dollar."
		}
		, typeof(MonoBehaviour));
			}
			else if (wdAwarded > 0 && gdAwarded > 0) {
				
				if (this.sfx_dialog_alreadyEarned != (null as AudioClip))
					SnChannel.Play(this.sfx_dialog_alreadyEarned, "VO_Pool", 0, true);
				UnityRuntimeServices.Invoke(notEarnedText, "SetText", new object[] {
			"You already earned the sand dollars."
		}
		, typeof(MonoBehaviour));
			}
			else {
				if (this.sfx_dialog_earnedNothing != (null as AudioClip))
					SnChannel.Play(this.sfx_dialog_earnedNothing, "VO_Pool", 0, true);
				UnityRuntimeServices.Invoke(notEarnedText, "SetText", new object[] {
			"You didn't earn sand dollars."
		}
		, typeof(MonoBehaviour));
			}
			UnityRuntimeServices.Invoke(this.songComplete, "SetText", new object[] {
		"Song Incomplete!"
	}
	, typeof(MonoBehaviour));
			return dance_game_mode_ending;
		} else
			UnityRuntimeServices.Invoke(this.songComplete, "SetText", new object[] {
		"Song Complete!"
	}
	, typeof(MonoBehaviour));
		return dance_game_mode_playing;
	}

	/// <summary>
	/// Keeps the score clock running so the last labels fade, and awards rewards once per round
	/// unless the round was lost. Moves to single-player end game once every label has been
	/// dropped, at most 2000 ms after the last one was queued.
	/// </summary>
	public int DanceEndingUpdate() {
		DanceUi _ = this;
		int deltaTime = (int)(this.currDeltaTime * 1000);
		this.currDanceMoveScoreTime = this.currDanceMoveScoreTime + deltaTime;
		this.uiObject.SendMessage("DisableLevelButtons");
		if (!this.givingRewards && !this.loseScenario)
			_.GiveRewards();
		int cleanTime = this.currDanceMoveScoreTime - this.dance_gui_move_score_time;
		while (this.currDanceMoveScore.length != 0 && NS_Dance.DanceMoveTime(RuntimeServices.UnboxInt32(this.currDanceMoveScore[0])) < cleanTime)
			this.currDanceMoveScore.Shift();
		if (this.currDanceMoveScore.length != 0)
			return dance_game_mode_ending;
		return dance_game_mode_singleplayer_end_game;
	}

	/// <summary>
	/// Draws the native 800 by 600 layout scaled by screen height and centred on x. Nothing is
	/// drawn in exit mode or before the dance table is ready.
	/// </summary>
	public void OnGUI() {
		DanceUi _ = this;
		if (this.currMode == dance_game_mode_exit || !this.dance_table_ready)
			return;
		UnityEngine.GUI.depth = 19;
		object i = null;
		int j;
		int k;
		int l;
		object dance_gui_group_object;
		object dance_gui_group_length;
		UnityEngine.GUIStyle dance_gui_level_text_number_style = new UnityEngine.GUIStyle();
		float dance_ui_scale_factor = UnityEngine.Screen.height / this.native_vertical_resolution;
		UnityEngine.Vector3 dance_ui_scale_vector = new UnityEngine.Vector3(dance_ui_scale_factor, dance_ui_scale_factor, (float)
											1);
		// Example: on a 1280 by 720 screen, the scale is 1.2, the layout is 960 wide, and it is
		// shifted 160 pixels right.
		float dance_ui_offset_x = (UnityEngine.Screen.width - this.native_horizontal_resolution * dance_ui_scale_factor) * 0.5f;
		UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(dance_ui_offset_x, 0, 0), UnityEngine.Quaternion.identity, dance_ui_scale_vector);
		if (this.currMode != dance_game_mode_select_dance) {
			
			i = 0;
			// In each group, the last rect gives the bounds and the rects before it are per-track
			// boxes; a group with no track boxes is skipped. The group index chooses between
			// target boxes and still arrows.
			for (; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, this.dance_gui_group.length)); i = RuntimeServices.InvokeBinaryOperator("op_Addition", i, 1)) {
				dance_gui_group_object = this.dance_gui_group[RuntimeServices.UnboxInt32(i)];
				dance_gui_group_length = RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.GetProperty(dance_gui_group_object, "Length"), 1);
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", dance_gui_group_length, 0))) {
					UnityEngine.GUI.BeginGroup((UnityEngine.Rect)RuntimeServices.GetSlice(dance_gui_group_object, string.Empty, new object[] {
				dance_gui_group_length
			}
			));
					for (j = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", j, dance_gui_group_length)); j++) {
						k = RuntimeServices.UnboxInt32(i);
						if (RuntimeServices.EqualityOperator(k, dance_gui_group_type_target)) {
							UnityEngine.GUI.skin = null as GUISkin;
							// Track index j doubles as the key type for the texture choice, and
							// currTargetHitType[j] shows the flash set by a recent hit or miss.
							UnityEngine.GUI.Box((UnityEngine.Rect)RuntimeServices.GetSlice(dance_gui_group_object, string.Empty, new object[] {
						j
					}
					), _.DanceMoveHitTargetTexture(j, this.currTargetHitType[j]), this.dance_gui_arrow_style);
						}
						else if (RuntimeServices.EqualityOperator(k, dance_gui_group_type_arrow)) {
							UnityEngine.GUI.skin = null as GUISkin;
							l = j;
							if (l == dance_key_type_up)
								UnityEngine.GUI.Box((UnityEngine.Rect)RuntimeServices.GetSlice(dance_gui_group_object, string.Empty, new object[] {
						j
					}
					), this.dance_arrow_up_still, this.dance_gui_arrow_style);
							else if (l == dance_key_type_down)
								UnityEngine.GUI.Box((UnityEngine.Rect)RuntimeServices.GetSlice(dance_gui_group_object, string.Empty, new object[] {
						j
					}
					), this.dance_arrow_down_still, this.dance_gui_arrow_style);
							else if (l == dance_key_type_left)
								UnityEngine.GUI.Box((UnityEngine.Rect)RuntimeServices.GetSlice(dance_gui_group_object, string.Empty, new object[] {
						j
					}
					), this.dance_arrow_left_still, this.dance_gui_arrow_style);
							else if (l == dance_key_type_right)
								UnityEngine.GUI.Box((UnityEngine.Rect)RuntimeServices.GetSlice(dance_gui_group_object, string.Empty, new object[] {
						j
					}
					), this.dance_arrow_right_still, this.dance_gui_arrow_style);
						}
					}
					UnityEngine.GUI.EndGroup();
				}
			}
		}
		int dance_gui_level_text_number_x = default(int), dance_gui_level_text_number_y = default(int);
		string dance_gui_level_text_number_string;
		if (this.currMode != dance_game_mode_select_dance) {
			
			dance_gui_level_text_number_x = 100;
			dance_gui_level_text_number_y = 450;
			UnityEngine.GUI.skin = this.dance_outcome;
			dance_gui_level_text_number_style.alignment = TextAnchor.MiddleCenter;
			dance_gui_level_text_number_style.normal.textColor = this.dance_gui_level_text_color[RuntimeServices.NormalizeArrayIndex(this.dance_gui_level_text_color, this.currLevel)];
			dance_gui_level_text_number_string = this.dance_gui_level_text[RuntimeServices.NormalizeArrayIndex(this.dance_gui_level_text, this.currLevel)];
			UnityEngine.GUI.Label(new UnityEngine.Rect(dance_gui_level_text_number_x, dance_gui_level_text_number_y, 300, 100), dance_gui_level_text_number_string, dance_gui_level_text_number_style);
		}
		if (NS_App.debug_dance_stats) {
			
			UnityEngine.GUI.skin = null;
			dance_gui_level_text_number_style.alignment = TextAnchor.MiddleLeft;
			dance_gui_level_text_number_style.normal.textColor = Color.blue;
			UnityEngine.GUI.Label(new UnityEngine.Rect(dance_gui_level_text_number_x + 100, dance_gui_level_text_number_y + 65, 200, 20), "Music End:\t\t\t" + this.musicEndTime, dance_gui_level_text_number_style);
			UnityEngine.GUI.Label(new UnityEngine.Rect(dance_gui_level_text_number_x + 100, dance_gui_level_text_number_y + 85, 200, 20), "Dance:\t\t\t\t" + this.currDanceTime, dance_gui_level_text_number_style);
			UnityEngine.GUI.Label(new UnityEngine.Rect(dance_gui_level_text_number_x + 100, dance_gui_level_text_number_y + 105, 200, 20), "Arrow Start:\t" + this.currDanceMoveDisplayBeginTime, dance_gui_level_text_number_style);
			if (RuntimeServices.ToBool(this.RobotScript))
				UnityRuntimeServices.Invoke(typeof(UnityEngine.GUI), "Label", new object[] {
			new UnityEngine.Rect(dance_gui_level_text_number_x + 300, dance_gui_level_text_number_y + 85, 400, 20),
			RuntimeServices.InvokeBinaryOperator("op_Addition", "Last Anim: ", RuntimeServices.Invoke(this.RobotScript, "GetLastAnimation", new object[0])),
			dance_gui_level_text_number_style
		}
		, typeof(MonoBehaviour));
		}
		bool currMoveHit;
		int danceMove;
		int danceMoveKey;
		int track;
		UnityEngine.Rect danceMoveRect;
		float arrowPosX;
		float arrowPosY;
		int moveHit;
		if (this.currMode == dance_game_mode_playing) {
			
			// An arrow's y is the area height minus how far the move lags the display clock.
			// Arrows therefore rise from the bottom when queued toward the target row at 60.
			UnityEngine.GUI.BeginGroup(this.dance_gui_move_display);
			UnityEngine.GUI.skin = null;
			currMoveHit = default(bool);
			danceMove = default(int);
			danceMoveKey = default(int);
			track = default(int);
			danceMoveRect = default(UnityEngine.Rect);
			arrowPosX = default(float);
			arrowPosY = default(float);
			moveHit = default(int);
			i = 0;
			while (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, this.currDanceMoveDisplay.length))) {
				currMoveHit = false;
				danceMove = RuntimeServices.UnboxInt32(this.currDanceMoveDisplay[RuntimeServices.UnboxInt32(i)]);
				danceMoveKey = NS_Dance.DanceMoveKey(danceMove);
				track = danceMoveKey % 4;
				arrowPosX = this.dance_gui_track_x[RuntimeServices.NormalizeArrayIndex(this.dance_gui_track_x, track)];
				if (danceMoveKey != NS_Dance.dance_key_marker_none) {
					moveHit = NS_Dance.DanceMoveHit(danceMove);
					arrowPosY = this.dance_gui_move_display.height - (this.currDanceMoveDisplayBeginTime - NS_Dance.DanceMoveTime(danceMove)) * this.currDanceMoveDisplayUnit;
					// A hit arrow spawns the hit effect where it is and is removed in this pass,
					// after being drawn one last time.
					if (moveHit != NS_Dance.dance_hit_none) {
						
						
						currMoveHit = true;
						_.DoKeyHitFX(this.dance_gui_move_display.x + arrowPosX, this.dance_gui_move_display.y + arrowPosY);
					}
					danceMoveRect = new UnityEngine.Rect(arrowPosX, arrowPosY, dance_gui_arrow_width, dance_gui_arrow_height);
					if (NS_App.debug_dance_stats)
						UnityEngine.GUI.Box(danceMoveRect, new UnityEngine.GUIContent(NS_Dance.DanceMoveTime(danceMove).ToString(), _.DanceMoveHitArrowTexture(track, moveHit)), this.dance_gui_arrow_style);
					else
						UnityEngine.GUI.Box(danceMoveRect, _.DanceMoveHitArrowTexture(track, moveHit), this.dance_gui_arrow_style);
				}
				if (currMoveHit)
					this.currDanceMoveDisplay.RemoveAt(RuntimeServices.UnboxInt32(i));
				else
					i = RuntimeServices.InvokeBinaryOperator("op_Addition", i, 1);
			}
			// While a track is held, its bar's top stays at the target row. The bar runs to the
			// end marker or, with no end yet, to the track bottom, less a per-track clip. Example:
			// a top at 100 on the left track gives a length of at most 420 - 100 - 22 = 298.
			i = 0;
			UnityEngine.Rect holdMarkerRect;
			float hold_arrow_begin, hold_arrow_end, end_arrow_off;
			while (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, _.GetHoldMarkerCount()))) {
				currMoveHit = false;
				danceMove = _.GetHoldStartMarker(RuntimeServices.UnboxInt32(i));
				danceMoveKey = NS_Dance.DanceMoveKey(danceMove);
				track = danceMoveKey % 4;
				arrowPosX = this.dance_gui_track_x[RuntimeServices.NormalizeArrayIndex(this.dance_gui_track_x, track)];
				moveHit = NS_Dance.dance_hit_none;
				arrowPosY = this.dance_gui_move_display.height - (this.currDanceMoveDisplayBeginTime - NS_Dance.DanceMoveTime(danceMove)) * this.currDanceMoveDisplayUnit;
				int endMarker = _.GetHoldEndMarker(RuntimeServices.UnboxInt32(i));
				float cutMarkerPosY = 0;
				hold_arrow_begin = !this.currTrackHolding[RuntimeServices.NormalizeArrayIndex(this.currTrackHolding, track)] ? arrowPosY : Mathf.Max(arrowPosY, this.dance_gui_target_track_offset);
				hold_arrow_end = 0.0f;
				if (endMarker != 0) {
					
					moveHit = NS_Dance.DanceMoveHit(endMarker);
					cutMarkerPosY = this.dance_gui_move_display.height - (this.currDanceMoveDisplayBeginTime - NS_Dance.DanceMoveTime(endMarker)) * this.currDanceMoveDisplayUnit;
					end_arrow_off = cutMarkerPosY - hold_arrow_begin;
					hold_arrow_end = Mathf.Min(end_arrow_off, this.dance_gui_track_y + this.dance_gui_track_height - hold_arrow_begin - dance_gui_arrow_hold_clip_end_yoffset[RuntimeServices.NormalizeArrayIndex(dance_gui_arrow_hold_clip_end_yoffset, track)]);
				}
				else
					hold_arrow_end = this.dance_gui_track_y + this.dance_gui_track_height - hold_arrow_begin - dance_gui_arrow_hold_clip_end_yoffset[RuntimeServices.NormalizeArrayIndex(dance_gui_arrow_hold_clip_end_yoffset, track)];
				holdMarkerRect = new UnityEngine.Rect(arrowPosX, hold_arrow_begin + dance_gui_arrow_hold_yoffset[RuntimeServices.NormalizeArrayIndex(dance_gui_arrow_hold_yoffset, track)], dance_gui_arrow_hold_width[RuntimeServices.NormalizeArrayIndex(dance_gui_arrow_hold_width, track)], hold_arrow_end);
				UnityEngine.GUI.DrawTexture(holdMarkerRect, _.DanceMoveHoldArrowTexture(danceMoveKey));
				// A scored end marker spawns the effect at the end arrow, and the pair is removed.
				if (moveHit != NS_Dance.dance_hit_none) {
					
					
					currMoveHit = true;
					_.DoKeyHitFX(this.dance_gui_move_display.x + arrowPosX, this.dance_gui_move_display.y + cutMarkerPosY);
				}
				danceMoveRect = new UnityEngine.Rect(arrowPosX, arrowPosY, dance_gui_arrow_width, dance_gui_arrow_height);
				UnityEngine.GUI.Box(danceMoveRect, _.DanceMoveHitArrowTexture(track, moveHit), this.dance_gui_arrow_style);
				if (endMarker != 0) {
					
					danceMoveRect = new UnityEngine.Rect(arrowPosX, cutMarkerPosY, dance_gui_arrow_width, dance_gui_arrow_height);
					UnityEngine.GUI.Box(danceMoveRect, _.DanceMoveHitArrowTexture(track, moveHit), this.dance_gui_arrow_style);
				}
				if (currMoveHit)
					_.RemoveHoldMarkerAt(RuntimeServices.UnboxInt32(i));
				else
					i = RuntimeServices.InvokeBinaryOperator("op_Addition", i, 1);
			}
			UnityEngine.GUI.EndGroup();
		}
		float danceMoveScoreDestY;
		float danceMoveScorgPosX;
		UnityEngine.Rect danceMoveScoreRect;
		int danceMoveScoreHit;
		// Hit labels rise from y 72 to 0 over their 2000 ms life, drawn 75 to the right of their
		// track's x in the hit type's text and colour. They keep drawing during ending.
		if (this.currMode == dance_game_mode_playing || this.currMode == dance_game_mode_ending) {
			
			UnityEngine.GUI.BeginGroup(this.dance_gui_move_score_display);
			UnityEngine.GUI.skin = this.dance_move_score;
			i = 0;
			for (; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, this.currDanceMoveScore.length)); i = RuntimeServices.InvokeBinaryOperator("op_Addition", i, 1)) {
				danceMoveScoreDestY = this.dance_gui_move_score_display.height - this.dance_gui_move_score_height - (this.currDanceMoveScoreTime - NS_Dance.DanceMoveTime(RuntimeServices.UnboxInt32(this.currDanceMoveScore[RuntimeServices.UnboxInt32(i)]))) * this.currDanceMoveScoreUnit;
				danceMoveScorgPosX = this.dance_gui_track_x[RuntimeServices.NormalizeArrayIndex(this.dance_gui_track_x, NS_Dance.DanceMoveKey(RuntimeServices.UnboxInt32(this.currDanceMoveScore[RuntimeServices.UnboxInt32(i)])) % 4)];
				danceMoveScoreRect = new UnityEngine.Rect(danceMoveScorgPosX + 75, danceMoveScoreDestY, this.dance_gui_move_score_width, this.dance_gui_move_score_height);
				danceMoveScoreHit = NS_Dance.DanceMoveHit(RuntimeServices.UnboxInt32(this.currDanceMoveScore[RuntimeServices.UnboxInt32(i)]));
				this.dance_gui_move_hit_style.normal.textColor = this.dance_gui_hit_text_color[RuntimeServices.NormalizeArrayIndex(this.dance_gui_hit_text_color, danceMoveScoreHit)];
				UnityEngine.GUI.Label(danceMoveScoreRect, this.dance_gui_hit_text[RuntimeServices.NormalizeArrayIndex(this.dance_gui_hit_text, danceMoveScoreHit)], this.dance_gui_move_hit_style);
			}
			UnityEngine.GUI.EndGroup();
		}
		int countdown;
		if (this.currMode == dance_game_mode_countdown) {
			
			// Shows 3, 2 and 1 as the timer runs from 2.999 down to 0.
			countdown = (int)(this.currCountDownTimer + 1);
			UnityEngine.GUI.skin = this.dance_timer;
			UnityEngine.GUI.Label(new UnityEngine.Rect(this.dance_gui_track_x[0] + dance_gui_arrow_width / 2 + 75, (float)
				0, this.dance_gui_track_x[3] - this.dance_gui_track_x[0], 600), countdown.ToString());
		}
	}

	/// <summary>
	/// Level buttons set the level, and START begins the chosen song. START also sends
	/// OnCheckForTaskCompletion, only on the first start, and copies the stats cheat into
	/// NS_App.debug_dance_stats. It plays the intro movie if OnSetFirstTime arrived since the last
	/// start, and otherwise goes to countdown.
	/// </summary>
	public void GetButtonPressed(string buttonPressed) {
		DanceUi _ = this;
		if (buttonPressed == "EASY")
			this.currLevel = NS_Dance.dance_level_easy;
		if (buttonPressed == "MEDIUM")
			this.currLevel = NS_Dance.dance_level_medium;
		if (buttonPressed == "HARD")
			this.currLevel = NS_Dance.dance_level_hard;
		if (buttonPressed == "START") {
			
			this.uiObject.SendMessage("unselectSong", this.currSongIndex);
			if (!this.game_played) {
				this.game_played = true;
				this.gameObject.SendMessage("OnCheckForTaskCompletion", UnityEngine.SendMessageOptions.DontRequireReceiver);
			}
			if (this.isFirstTime)
				_.SetMode(dance_game_mode_IntroMovie);
			else
				_.SetMode(dance_game_mode_countdown);
			this.isFirstTime = false;
			NS_App.debug_dance_stats = this.cheat_Show_Stat;
		}
	}

	/// <summary>
	/// Sets the shared dialog skin before asking NS_GUI for a two-button dialog, and returns its
	/// result unchanged.
	/// </summary>
	public int GUIYesNoDialog(string message) {
		NS_GUI.dialog_skin = this.dance_dialog;
		return NS_GUI.Dialog(message, new string[] {
		"YES",
		"NO"
	}
	);
	}

	public void OnSetFirstTime() {
		this.isFirstTime = true;
	}

	/// <summary>
	/// After the intro movie, the usual countdown starts.
	/// </summary>
	public void OnMovieDone() {
		DanceUi _ = this;
		_.SetMode(dance_game_mode_countdown);
	}

	/// <summary>
	/// Only an unlocked song becomes current and enables the level buttons. A locked one plays
	/// lockedVO and leaves the selection as it was.
	/// </summary>
	public void OnSelectSong(int sid) {
		bool bUnlock = true;
		if (NS_Dance.GetUnlock(sid) == bUnlock) {
			
			
			this.uiObject.SendMessage("PlayTutorial", "tnKrSelectLevel");
			SnChannel.Play(this.sfx_song_select, "VO_Pool", 0, true);
			this.currSongIndex = sid;
			this.uiObject.SendMessage("EnableLevelButtons");
		}
		else
			SnChannel.Play(this.lockedVO, "VO_Pool", true, null as GameObject);
	}

	/// <summary>
	/// Awards this song's sand dollars through the reward system and sets the round screen text and
	/// counters. The flag is set first so DanceEndingUpdate calls this once per round; RestartGame
	/// clears it.
	/// </summary>
	public void GiveRewards() {
		givingRewards = true;
		this.rewardSystem = GameObject.Find("PfRewardSystem");
		if (this.rewardSystem != (null as GameObject) && !(this.mRewardSystemScript == null)) {
			
			
			// Makes the current song the reward system's active lesson before its level and reward
			// info are read.
			RuntimeServices.SetProperty(this.mRewardSystemScript, "pCurrentActiveLesson", this.currSongIndex);
			object rewardInfo = UnityRuntimeServices.Invoke(this.mRewardSystemScript, "GetRewardLevelInfo", new object[0], typeof(MonoBehaviour));
			object levelInfo = UnityRuntimeServices.Invoke(this.mRewardSystemScript, "GetLevelInfo", new object[0], typeof(MonoBehaviour));
			if (!(levelInfo == null) && !(rewardInfo == null)) {
				
				object pfBlue = UnityRuntimeServices.Invoke(this.roundScript, "FindItem", new object[] {
				"AniSandDollarBlue"
			}
			, typeof(MonoBehaviour));
				object pfGold = UnityRuntimeServices.Invoke(this.roundScript, "FindItem", new object[] {
				"AniSandDollarGold"
			}
			, typeof(MonoBehaviour));
				int numWD = RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(this.mRewardSystemScript, "GetWDCount", new object[] {
				this.currSongIndex
			}
			, typeof(MonoBehaviour)));
				int numGD = RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(this.mRewardSystemScript, "GetGDCount", new object[] {
				this.currSongIndex
			}
			, typeof(MonoBehaviour)));
				object notEarnedText = UnityRuntimeServices.Invoke(this.roundScript, "FindItem", new object[] {
				"NotEarnedText"
			}
			, typeof(MonoBehaviour));
				object goldPlaceholer = UnityRuntimeServices.Invoke(pfBlue, "FindChildItemAt", new object[] {
				0
			}
			, typeof(MonoBehaviour));
				object bluePlaceholer = UnityRuntimeServices.Invoke(pfGold, "FindChildItemAt", new object[] {
				0
			}
			, typeof(MonoBehaviour));
				// The counts are read before any award, so these texts describe what the song had
				// already given. Later texts replace them when something is awarded or nothing is
				// earned.
				if (numWD != 0 && numGD != 0) {
					
					
					if (this.sfx_dialog_alreadyEarned != (null as AudioClip))
						SnChannel.Play(this.sfx_dialog_alreadyEarned, "VO_Pool", 0, true);
					UnityRuntimeServices.Invoke(notEarnedText, "SetText", new object[] {
				"You already earned the sand dollars."
			}
			, typeof(MonoBehaviour));
				}
				else if (numWD > 0) {
					
					
					if (this.sfx_dialog_tryAgain != (null as AudioClip))
						SnChannel.Play(this.sfx_dialog_tryAgain, "VO_Pool", 0, true);
					UnityRuntimeServices.Invoke(notEarnedText, "SetText", new object[] {
				"Try to earn the gold sand dollar."
			}
			, typeof(MonoBehaviour));
				}
				// White needs none held for this song and performance above 0.63; gold also needs
				// a score of at least currGoldScore. Example: with white already held, performance
				// 0.7 and the gold score reached, gold is awarded with the gold-only message.
				if (numWD == 0 && this.currDancePerformance[0] > 0.63f) {
					
					
					
					UnityRuntimeServices.Invoke(levelInfo, "IncrementWD", new object[] {
				RuntimeServices.GetProperty(rewardInfo, "_IncrSD")
			}
			, typeof(MonoBehaviour));
					UnityRuntimeServices.Invoke(goldPlaceholer, "SetText", new object[] {
				RuntimeServices.InvokeBinaryOperator("op_Addition", string.Empty, RuntimeServices.GetProperty(levelInfo, "mNumWD"))
			}
			, typeof(MonoBehaviour));
					if (this.sfx_dialog_earnedWhite != (null as AudioClip))
						SnChannel.Play(this.sfx_dialog_earnedWhite, "VO_Pool", 0, true);
					UnityRuntimeServices.Invoke(notEarnedText, "SetText", new object[] {
				"You earned white sand dollars!"
			}
			, typeof(MonoBehaviour));
					Debug.Log("SD awarded");
				}
				else
					UnityRuntimeServices.Invoke(goldPlaceholer, "SetText", new object[] {
				string.Empty
			}
			, typeof(MonoBehaviour));
				if (numGD == 0 && this.currDancePerformance[0] > 0.63f && !(this.currDanceScore[0] < this.currGoldScore)) {
					
					
					
					UnityRuntimeServices.Invoke(levelInfo, "IncrementGD", new object[] {
				RuntimeServices.GetProperty(rewardInfo, "_IncrGD")
			}
			, typeof(MonoBehaviour));
					UnityRuntimeServices.Invoke(bluePlaceholer, "SetText", new object[] {
				RuntimeServices.InvokeBinaryOperator("op_Addition", string.Empty, RuntimeServices.GetProperty(levelInfo, "mNumGD"))
			}
			, typeof(MonoBehaviour));
					if (numWD == 0) {
						
						if (this.sfx_dialog_earnedBoth != (null as AudioClip))
							SnChannel.Play(this.sfx_dialog_earnedBoth, "VO_Pool", 0, true);
						UnityRuntimeServices.Invoke(notEarnedText, "SetText", new object[] {
					"Well done! You earned both sand dollars!"
				}
				, typeof(MonoBehaviour));
					}
					else {
						if (this.sfx_dialog_earnedGold != (null as AudioClip))
							SnChannel.Play(this.sfx_dialog_earnedGold, "VO_Pool", 0, true);
						UnityRuntimeServices.Invoke(notEarnedText, "SetText", new object[] {
					"You earned gold sand dollars!"
				}
				, typeof(MonoBehaviour));
					}
					Debug.Log("GD awarded");
				}
				else
					UnityRuntimeServices.Invoke(bluePlaceholer, "SetText", new object[] {
				string.Empty
			}
			, typeof(MonoBehaviour));
				// Performance above 0 but not above 0.63 ends with the nothing-earned message,
				// replacing the texts above.
				if (!(this.currDancePerformance[0] > 0.63f) && this.currDancePerformance[0] > 0) {
					if (this.sfx_dialog_earnedNothing != (null as AudioClip))
						SnChannel.Play(this.sfx_dialog_earnedNothing, "VO_Pool", 0, true);
					UnityRuntimeServices.Invoke(notEarnedText, "SetText", new object[] {
				"You didn't earn sand dollars."
			}
			, typeof(MonoBehaviour));
				}
				// Runs after any increments above.
				UnityRuntimeServices.Invoke(this.mRewardSystemScript, "SetRewardStatus", new object[0], typeof(MonoBehaviour));
			}
		}
	}
	
	/// <summary>
	/// For each song the song menu reports, replays the white and gold animations on that song's
	/// item when the song has at least one of that kind.
	/// </summary>
	public void RetrieveRewards() {
		this.rewardSystem = GameObject.Find("PfRewardSystem");
		if (this.rewardSystem != (null as GameObject) && !(this.mRewardSystemScript == null)) {
			
			
			object songUi = this.uiObject.GetComponent("MenuDanceSongs");
			object numSongsItem = UnityRuntimeServices.Invoke(songUi, "GetNumItems", new object[0], typeof(MonoBehaviour));
			for (int i = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, numSongsItem)); i++) {
				int numWD = RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(this.mRewardSystemScript, "GetWDCount", new object[] {
				i
			}
			, typeof(MonoBehaviour)));
				int numGD = RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(this.mRewardSystemScript, "GetGDCount", new object[] {
				i
			}
			, typeof(MonoBehaviour)));
				UiItem songPfObject = (UiItem)RuntimeServices.Coerce(UnityRuntimeServices.Invoke(songUi, "FindItemAt", new object[] {
				i
			}
			, typeof(MonoBehaviour)), typeof(UiItem));
				int numChildren = songPfObject.GetNumChildren();
				UiAnim2D whiteAnim = (UiAnim2D)songPfObject.FindChildItem("AniSandDollarWhite");
				UiAnim2D goldAnim = (UiAnim2D)songPfObject.FindChildItem("AniSandDollarGold");
				if (!(numWD < 1))
					whiteAnim.Play(1, -1, 1);
				if (!(numGD < 1))
					goldAnim.Play(1, -1, 1);
			}
		}
	}

	/// <summary>
	/// Calls Play on both round-screen sand dollar items with 0 as the first argument, where the
	/// end-of-round code passes 1, and clears their count labels. GiveRewards fills the labels
	/// again at the next ending.
	/// </summary>
	public void RollbackSandDollars() {
		object pfBlue = UnityRuntimeServices.Invoke(this.roundScript, "FindItem", new object[] {
		"AniSandDollarBlue"
	}
	, typeof(MonoBehaviour));
		object pfGold = UnityRuntimeServices.Invoke(this.roundScript, "FindItem", new object[] {
		"AniSandDollarGold"
	}
	, typeof(MonoBehaviour));
		object goldPlaceholer = UnityRuntimeServices.Invoke(pfBlue, "FindChildItemAt", new object[] {
		0
	}
	, typeof(MonoBehaviour));
		object bluePlaceholer = UnityRuntimeServices.Invoke(pfGold, "FindChildItemAt", new object[] {
		0
	}
	, typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(pfBlue, "Play", new object[] {
		0,
		-1,
		1
	}
	, typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(pfGold, "Play", new object[] {
		0,
		-1,
		1
	}
	, typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(goldPlaceholer, "SetText", new object[] {
		string.Empty
	}
	, typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(bluePlaceholer, "SetText", new object[] {
		string.Empty
	}
	, typeof(MonoBehaviour));
	}

	/// <summary>
	/// Reads the gold score for the current song and level from the reward system and shows it on
	/// the given label. Call it after currSongIndex and currLevel are set, since both are read
	/// here. DancePlayingUpdate and GiveRewards compare currDanceScore with this value.
	/// </summary>
	public void SetGoldScore(object goldScoreBoard) {
		this.currGoldScore = RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(RuntimeServices.GetSlice(this.mRewardSystemScript, "_RewardLevelInfo", new object[] {
		this.currSongIndex
	}
	), "_GoldDollars", new object[] {
		this.currLevel
	}
	));
		UnityRuntimeServices.Invoke(goldScoreBoard, "SetText", new object[] {
		RuntimeServices.InvokeBinaryOperator("op_Addition", string.Empty, this.currGoldScore)
	}
	, typeof(MonoBehaviour));
	}

	public void Main() {
		
	}

	/// <summary>
	/// Bit set in currDanceFlags[0] when a mess-up animation starts.
	/// </summary>
	public static int dance_player_fall_mask = 1;
	
	/// <summary>
	/// Track and key type indices, in the same order as dance_key_input and dance_gui_track_x.
	/// </summary>
	public static int dance_key_type_left = 0;
	
	public static int dance_key_type_down = 1;
	
	public static int dance_key_type_up = 2;
	
	public static int dance_key_type_right = 3;
	
	public static int dance_key_type_count = 4;
	
	public static int dance_key_type_none = dance_key_type_count;
	
	public static int dance_gui_group_type_target = 0;
	
	public static int dance_gui_group_type_arrow = 1;
	
	public static int dance_gui_arrow_width = 52;
	
	public static int dance_gui_arrow_height = 52;
	
	/// <summary>
	/// Per-track hold bar width used by OnGUI, in left, down, up, right order.
	/// </summary>
	public static int[] dance_gui_arrow_hold_width = new int[] {
	52,
	40,
	40,
	51
}
;
	
	/// <summary>
	/// Per-track distance from a hold bar's top edge to where it is drawn.
	/// </summary>
	public static int[] dance_gui_arrow_hold_yoffset = new int[] {
	20,
	22,
	28,
	20
}
;
	
	/// <summary>
	/// Per-track amount cut from the bottom of a hold bar that would otherwise reach the track end.
	/// </summary>
	public static int[] dance_gui_arrow_hold_clip_end_yoffset = new int[] {
	22,
	26,
	22,
	22
}
;
	
	/// <summary>
	/// With this on, each expiring arrow is scored as perfect.
	/// </summary>
	public bool cheat_perfect_arrrows;
	
	/// <summary>
	/// Copied into NS_App.debug_dance_stats at START, which turns on the timing labels in OnGUI.
	/// </summary>
	public bool cheat_Show_Stat;
	
	public static int dance_gui_dialog_result_none = 0;
	
	public static int dance_gui_dialog_result_yes = 1;
	
	public static int dance_gui_dialog_result_no = 2;
	
	/// <summary>
	/// Layout size the GUI is drawn for; OnGUI and DoKeyHitFX scale from it.
	/// </summary>
	public float native_horizontal_resolution;
	
	public float native_vertical_resolution;
	
	/// <summary>
	/// Game modes held in currMode; they are only compared for equality.
	/// </summary>
	public static int dance_game_mode_invalid = -1;
	
	public static int dance_game_mode_idle = 0;
	
	public static int dance_game_mode_select_dance = 1;
	
	public static int dance_game_mode_countdown = 2;
	
	public static int dance_game_mode_playing = 3;
	
	public static int dance_game_mode_ending = 4;
	
	public static int dance_game_mode_aborted = 7;
	
	public static int dance_game_mode_singleplayer_end_game = 8;
	
	public static int dance_game_mode_exit = 10;
	
	public static int dance_game_mode_IntroMovie = 13;
	
	public UnityEngine.GameObject uiObject;
	
	public bool dance_table_ready;
	
	public bool isFirstTime;
	
	public bool game_played;
	
	public float wiiMoteTriggerThreshold;
	
	public float wiiMoteTriggerThresholdUp;
	
	public float wiiMoteTriggerThresholdDown;
	
	public UnityEngine.GUISkin dance_timer;
	
	public UnityEngine.GUISkin dance_score;
	
	public UnityEngine.GUISkin dance_move_score;
	
	public UnityEngine.GUISkin dance_outcome;
	
	public UnityEngine.GUISkin dance_dialog;
	
	public UnityEngine.AudioClip lockedVO;
	
	public UnityEngine.Texture dance_arrow_left_still;
	
	public UnityEngine.Texture dance_arrow_left_correct;
	
	public UnityEngine.Texture dance_arrow_left_wrong;
	
	public UnityEngine.Texture dance_arrow_left_hold;
	
	public UnityEngine.Texture dance_arrow_down_still;
	
	public UnityEngine.Texture dance_arrow_down_correct;
	
	public UnityEngine.Texture dance_arrow_down_wrong;
	
	public UnityEngine.Texture dance_arrow_down_hold;
	
	public UnityEngine.Texture dance_arrow_up_still;
	
	public UnityEngine.Texture dance_arrow_up_correct;
	
	public UnityEngine.Texture dance_arrow_up_wrong;
	
	public UnityEngine.Texture dance_arrow_up_hold;
	
	public UnityEngine.Texture dance_arrow_right_still;
	
	public UnityEngine.Texture dance_arrow_right_correct;
	
	public UnityEngine.Texture dance_arrow_right_wrong;
	
	public UnityEngine.Texture dance_arrow_right_hold;
	
	public UnityEngine.Texture dance_target_left_still;
	
	public UnityEngine.Texture dance_target_left_correct;
	
	public UnityEngine.Texture dance_target_left_wrong;
	
	public UnityEngine.Texture dance_target_down_still;
	
	public UnityEngine.Texture dance_target_down_correct;
	
	public UnityEngine.Texture dance_target_down_wrong;
	
	public UnityEngine.Texture dance_target_up_still;
	
	public UnityEngine.Texture dance_target_up_correct;
	
	public UnityEngine.Texture dance_target_up_wrong;
	
	public UnityEngine.Texture dance_target_right_still;
	
	public UnityEngine.Texture dance_target_right_correct;
	
	public UnityEngine.Texture dance_target_right_wrong;
	
	public UnityEngine.Texture bright_meter_textre;
	
	public UnityEngine.Texture dark_meter_textre;
	
	public UnityEngine.Transform flash_prefab;
	
	public UnityEngine.GameObject good_move_fx_prefab;
	
	public UnityEngine.GameObject spotlight_prefab;
	
	public UnityEngine.GameObject robot_prefab;
	
	public UnityEngine.GameObject console_prefab;
	
	public UnityEngine.AudioClip YesNoVO;
	
	public UnityEngine.AudioClip sfx_song_select;
	
	public UnityEngine.AudioClip sfx_dialog_button;
	
	public UnityEngine.AudioClip sfx_crowd_cheer;
	
	public UnityEngine.AudioClip sfx_crowd_disappointed;
	
	public UnityEngine.AudioClip sfx_dialog_earnedNothing;
	
	public UnityEngine.AudioClip sfx_dialog_earnedWhite;
	
	public UnityEngine.AudioClip sfx_dialog_earnedGold;
	
	public UnityEngine.AudioClip sfx_dialog_earnedBoth;
	
	public UnityEngine.AudioClip sfx_dialog_alreadyEarned;
	
	public UnityEngine.AudioClip sfx_dialog_tryAgain;
	
	public string[] dance_gui_level_text;
	
	public UnityEngine.Color[] dance_gui_level_text_color;
	
	public string[] dance_key_input;
	
	public int dance_gui_display_time;
	
	public int[] dance_hit_score;
	
	public int dance_hit_performance_history_size;
	
	public float[] dance_hit_performance;
	
	public string[] dance_gui_hit_text;
	
	public UnityEngine.Color[] dance_gui_hit_text_color;
	
	public float[] dance_gui_hit_range;
	
	public int dance_gui_track_height;
	
	public int dance_gui_track_y;
	
	public int dance_gui_track_target_x_off;
	
	public int[] dance_gui_track_x;
	
	public int[] dance_gui_track_y_off;
	
	public int dance_gui_score_width;
	
	public int dance_gui_score_height;
	
	public static UnityEngine.Rect[] dance_gui_score_group;
	
	public int dance_gui_target_flash_time;
	
	public int dance_gui_target_width;
	
	public int dance_gui_target_height;
	
	public int dance_gui_target_track_offset;
	
	public static UnityEngine.Rect[] dance_gui_target_group;
	
	public UnityEngine.GUIStyle dance_gui_arrow_style;
	
	public static UnityEngine.Rect[] dance_gui_arrow_display_group;
	
	public UnityEngine.GUIStyle dance_gui_move_hit_style;
	
	public int dance_gui_move_score_time;
	
	public int dance_gui_move_score_x_offset;
	
	public int dance_gui_move_score_y_offset;
	
	public int dance_gui_move_score_width;
	
	public int dance_gui_move_score_height;
	
	public int dance_gui_move_score_display_lines;
	
	public UnityEngine.Rect dance_gui_move_score_display;
	
	public UnityEngine.Rect dance_gui_move_display;
	
	public UnityScript.Lang.Array dance_gui_group;
	
	public UnityEngine.GameObject avatarDancer;
	
	public object BgMusicScript;
	
	public UnityEngine.GameObject MusicPlayer;
	
	public object MusicPlayerScript;
	
	public UnityEngine.GameObject Robot;
	
	public object RobotScript;
	
	public object SpotLightScript;
	
	public object CommScript;
	
	public UnityEngine.GameObject Stage;
	
	public UnityEngine.GameObject Meter;
	
	/// <summary>
	/// Changed only through SetMode, which runs each mode's entry actions.
	/// </summary>
	private int currMode;
	
	private int currLevel;
	
	/// <summary>
	/// Per-track milliseconds since the last hit, and the hit type the target box shows until 500
	/// ms have passed.
	/// </summary>
	private int[] currTargetFlashTime;
	
	private int[] currTargetHitType;
	
	/// <summary>
	/// Song moves from NS_Dance.GetDanceData, read in order through currDanceMove.
	/// </summary>
	private int[] currDance;
	
	private int currDanceMove;
	
	/// <summary>
	/// Dance clock in milliseconds since the song began, advanced in fixed steps.
	/// </summary>
	private int currDanceTime;
	
	private float currDeltaTime;
	
	private UnityScript.Lang.Array currDancePerformanceHistory;
	
	/// <summary>
	/// Moves queued for drawing and scoring, kept in time order.
	/// </summary>
	private UnityScript.Lang.Array currDanceMoveDisplay;
	
	private float currDanceMoveDisplayUnit;
	
	/// <summary>
	/// Display clock, leading currDanceTime by the lead set in CountdownUpdate.
	/// </summary>
	private int currDanceMoveDisplayBeginTime;
	
	/// <summary>
	/// Score clock, separate from the dance clock so labels keep fading during ending.
	/// </summary>
	private int currDanceMoveScoreTime;
	
	private UnityScript.Lang.Array currDanceMoveScore;
	
	private float currDanceMoveScoreUnit;
	
	private int currDanceAnim;
	
	private int[] currDanceScore;
	
	private int[] currDanceFlags;
	
	/// <summary>
	/// Index 0 is player 0's performance, kept between 0 and 1.
	/// </summary>
	private float[] currDancePerformance;
	
	private int currSongIndex;
	
	private string[] currMessUpAnim;
	
	private bool currBadMove;
	
	/// <summary>
	/// One bit per track, set when a track scores a hit in the current frame.
	/// </summary>
	private int currTrackHit;
	
	private float currCountDownTimer;
	
	private int musicEndTime;
	
	private int cameraFlashInterval;
	
	private int cameraFlashTimer;
	
	private int cameraFlashTimer2;
	
	private UnityScript.Lang.Array currDanceHoldStartDisplay;
	
	private UnityScript.Lang.Array currDanceHoldEndDisplay;
	
	private int[] currDanceHoldStartMarker;
	
	/// <summary>
	/// Per track, true from a hold start pressed inside a window until that key is released.
	/// </summary>
	private bool[] currTrackHolding;
	
	public bool sandDollarMenuVisible;
	
	public object mRewardSystemScript;
	
	public UnityEngine.GameObject rewardSystem;
	
	/// <summary>
	/// True once GiveRewards has run this round.
	/// </summary>
	public bool givingRewards;
	
	public int currGoldScore;
	
	public int totalWhiteSandDollars;
	
	public int totalGoldSandDollars;
	
	public int currentTotalWhiteSandDollars;
	
	public int currentTotalGoldSandDollars;
	
	public int noOfSongs;
	
	public UnityEngine.GameObject roundPrefab;
	
	public object roundScript;
	
	public object songComplete;
	
	/// <summary>
	/// Set when performance falls to 0. It blocks rewards in DanceEndingUpdate and is cleared by
	/// RestartGame.
	/// </summary>
	public bool loseScenario;
	
	private string lastAnimName;
}
