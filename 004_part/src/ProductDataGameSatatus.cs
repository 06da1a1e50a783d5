/*
 * A serializable record of one game and level, holding the dollar and gold rewards and a
 * completion counter. ProductData finds entries by matching GameName and GameLevel. It keeps the
 * completion counter on each game's level-0 entry.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

[Serializable]
public class ProductDataGameSatatus
{  
	private int gameNameField;
	private int gameLevelField;
	private int dollarRewardField;
	private int goldRewardField;
	private int allDollarsCompletionField;

	public int GameName { get { return gameNameField; } set { gameNameField = value; } }
	public int GameLevel { get { return gameLevelField; } set { gameLevelField = value; } }
	public int DollarReward { get { return dollarRewardField; } set { dollarRewardField = value; } }
	public int GoldReward { get { return goldRewardField; } set { goldRewardField = value; } }
	public int DollarsCompletion { get { return allDollarsCompletionField; } set { allDollarsCompletionField = value; } }
}
