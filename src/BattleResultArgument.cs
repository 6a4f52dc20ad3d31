/*
 * Holds the outcome of one battle, which BattleResultController.OnWillAppear receives as its
 * parameter object. Only the constructor can set its values.
 */
using UnityEngine;


public class BattleResultArgument {
	public BattleResultArgument(bool success, int money, int exp, Stage stage, int starCount) {
		Success 	= success;
		Money       = money;
		Experience	= exp;
		Stage       = stage;
        StarCount   = starCount;
	}
	public bool  Success    { get; private set; }
	public int   Money      { get; private set; }
	public int   Experience { get; private set; }
	public Stage Stage      { get; private set; }
	public int StarCount    { get; private set; }
}
