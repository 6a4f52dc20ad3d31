/*
 * Inspector values that BattleController uses when a battle opens without an argument.
 */
using UnityEngine;

public class BattleTest : ScriptableObject {
	[Range(1,99)]
	public int playerLevel;
	public Equipment weapon;
	public Equipment shield;
	
	[Range(0,9)]
	public int potionCount;
	
	public Stage stage;
}
