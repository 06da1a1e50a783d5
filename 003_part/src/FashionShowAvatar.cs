/*
 * Data record for one show entrant: its avatar object, per-slot scores, per-assignment score and
 * win/loss lists, and running totals. `CatWalkController` adds catwalk gesture points into
 * `_GesturePoints`, `_NonOptimalScore` and `_OptimalScore`.
 */
using System.Collections.Generic;
using UnityEngine;

public class FashionShowAvatar{

	public string _Name;
	public GameObject _Avatar;
	public int _ScoreTops;
	public int _ScoreLegs;
	public int _ScoreFeet;
	public int _ScoreHat;	
	public List<float> _AssignmentScores = new List<float>();
	public List<eGameState> _WinLoss = new List<eGameState>();
	public int _OptimalScore;
	public int _NonOptimalScore;
	public int _GesturePoints;
	public AvatarData.InstanceInfo _InstanceInfo = new AvatarData.InstanceInfo();
}
