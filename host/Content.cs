/*
 * Holds the game's enemy, stage and equipment tables as space-aligned text, and the small parsers
 * that turn their cells into values. Rows splits a table into lines and skips blank ones,
 * including the empty first line that each verbatim string starts with. It then splits each line
 * on runs of spaces. I, F, E and List convert single cells. Scene reads cells by position, so the
 * column comment above each table fixes the order the rows must keep.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// The values the game's assets hold, one line a row. A level-1 player (HP 20, attack 7, defence 3 with
/// the first weapon and shield) one-shots the Zako0 of stage 1 and takes 1 damage a hit from it.
/// </summary>
static class Content {
	// kind hp attack defense level experience money drop dropProbability size air fourDirections speed
	// attackPointCost reach area power hit critical movable senior evolve
	public const string Enemies = @"
Zako0         6   4   0   1 1.0    5 Potion     10 1 0 1 2 3 1 0 1.0 0.85 0.05 1 0 -
Zako1        20  14   6   8 1.0   20 Potion     10 1 0 1 2 3 1 0 1.0 0.85 0.05 1 0 -
Zako2        50  30  16  18 1.0   50 Potion     10 1 0 1 2 3 1 0 1.0 0.85 0.05 1 0 -
Ghost0        5   5   0   2 1.0    6 AttackUp   10 1 1 0 2 3 1 0 1.0 0.80 0.05 1 0 -
Ghost1       18  16   5   9 1.0   24 AttackUp   10 1 1 0 2 3 1 0 1.0 0.80 0.05 1 0 -
Ghost2       45  32  14  19 1.0   60 AttackUp   10 1 1 0 2 3 1 0 1.0 0.80 0.05 1 0 -
Quick0        5   4   1   2 1.0    6 SpeedUp    10 1 0 0 4 3 1 0 1.0 0.85 0.05 1 0 -
Quick1       18  14   6   9 1.0   24 SpeedUp    10 1 0 0 4 3 1 0 1.0 0.85 0.05 1 0 -
Quick2       44  30  15  19 1.0   60 SpeedUp    10 1 0 0 4 3 1 0 1.0 0.85 0.05 1 0 -
Berserker0   10   7   1   3 1.2    8 AttackUp   15 1 0 0 2 4 1 0 1.5 0.85 0.20 1 0 -
Berserker1   28  18   7  10 1.2   30 AttackUp   15 1 0 0 2 4 1 0 1.5 0.85 0.20 1 0 -
Berserker2   60  38  18  20 1.2   70 AttackUp   15 1 0 0 2 4 1 0 1.5 0.85 0.20 1 0 -
Wizard0       7   6   0   3 1.2    9 CellMagic  15 1 0 1 2 4 2 1 1.0 0.90 0.05 1 0 -
Wizard1      20  16   5  10 1.2   32 CellMagic  15 1 0 1 2 4 2 1 1.0 0.90 0.05 1 0 -
Wizard2      48  34  14  20 1.2   72 CellMagic  15 1 0 1 2 4 2 1 1.0 0.90 0.05 1 0 -
Shooter0      7   5   1   3 1.2    9 DefenseUp  15 1 0 0 2 4 3 0 1.0 0.90 0.05 1 0 -
Shooter1     22  16   6  11 1.2   32 DefenseUp  15 1 0 0 2 4 3 0 1.0 0.90 0.05 1 0 -
Shooter2     50  32  15  21 1.2   72 DefenseUp  15 1 0 0 2 4 3 0 1.0 0.90 0.05 1 0 -
Canon0       14   9   2   4 1.5   12 CellPotion 20 1 0 0 2 5 4 1 1.0 0.90 0.05 0 0 -
Canon1       34  20   8  12 1.5   40 CellPotion 20 1 0 0 2 5 4 1 1.0 0.90 0.05 0 0 -
Canon2       70  40  20  22 1.5   90 CellPotion 20 1 0 0 2 5 4 1 1.0 0.90 0.05 0 0 -
Boss0        40   8   2   5 3.0   50 Potion    100 1 0 0 2 3 1 0 1.5 0.90 0.10 1 1 -
Boss1        70  12   4   8 3.0   80 Potion    100 2 0 0 2 3 1 1 1.5 0.90 0.10 1 1 -
Boss2       100  16   6  11 3.0  120 Potion    100 1 1 0 2 3 2 0 1.5 0.90 0.10 1 1 -
Boss3       140  20   9  14 3.0  160 Potion    100 2 0 0 2 3 1 1 1.5 0.90 0.10 1 1 -
Boss4       180  26  12  18 3.0  200 Potion    100 1 0 0 4 3 1 0 1.5 0.90 0.10 1 1 -
Boss5       240  32  15  22 3.0  260 Potion    100 2 0 0 2 3 2 1 1.5 0.90 0.10 1 1 -
Boss6       300  40  18  26 3.0  300 Potion      0 2 0 0 2 3 1 1 1.5 0.90 0.10 1 1 Boss6Evolved
Boss6Evolved 400 48  22  30 4.0  500 Potion    100 2 0 0 2 3 2 1 1.5 0.90 0.10 1 1 -";

	// id area floors floorType enemies enemyCount items itemCount boss
	public const string Stages = @"
 1 Highway      2 WallOnly   Zako0                    1 Potion                     1 -
 2 Highway      2 WallOnly   Zako0,Ghost0             1 Potion,AttackUp            1 -
 3 Highway      3 HoleOnly   Zako0,Ghost0             2 Potion,DefenseUp           1 -
 4 Highway      3 WallOnly   Zako0,Ghost0,Quick0      2 Potion,CellPotion          2 -
 5 Highway      4 WallOrHole Zako0,Ghost0,Quick0      2 Potion,SpeedUp,CellMagic   2 Boss0
 6 Town         2 WallOnly   Zako0,Quick0             2 Potion,AttackUp            1 -
 7 Town         2 WallOnly   Quick0,Berserker0        2 Potion,DefenseUp           1 -
 8 Town         3 HoleOnly   Ghost0,Berserker0        2 Potion,CellPotion          2 -
 9 Town         3 WallOrHole Quick0,Berserker0,Zako0  2 Potion,SpeedUp             2 -
10 Town         4 WallOnly   Berserker0,Ghost0        2 Potion,CellMagic,AttackUp  2 Boss1
11 SilverMine   2 WallOnly   Wizard0,Zako0            2 Potion,DefenseUp           1 -
12 SilverMine   2 HoleOnly   Wizard0,Berserker0       2 Potion,CellPotion          1 -
13 SilverMine   3 WallOnly   Shooter0,Quick0          2 Potion,SpeedUp             2 -
14 SilverMine   3 WallOrHole Wizard0,Shooter0         3 Potion,CellMagic           2 -
15 SilverMine   4 WallOnly   Shooter0,Berserker0      3 Potion,AttackUp,DefenseUp  2 Boss2
16 Shrine       2 HoleOnly   Ghost0,Canon0            2 Potion,CellPotion          1 -
17 Shrine       2 WallOnly   Canon0,Wizard0           2 Potion,SpeedUp             1 -
18 Shrine       3 WallOrHole Zako1,Ghost1             2 Potion,CellMagic           2 -
19 Shrine       3 HoleOnly   Ghost1,Quick1            2 Potion,AttackUp            2 -
20 Shrine       4 WallOnly   Zako1,Quick1,Canon0      3 Potion,DefenseUp,SpeedUp   2 Boss3
21 Swamp        2 HoleOnly   Zako1,Berserker1         2 Potion,CellPotion          1 -
22 Swamp        2 WallOrHole Berserker1,Wizard1       2 Potion,CellMagic           1 -
23 Swamp        3 HoleOnly   Wizard1,Shooter1         2 Potion,SpeedUp             2 -
24 Swamp        3 WallOnly   Shooter1,Canon1          3 Potion,AttackUp            2 -
25 Swamp        4 WallOrHole Canon1,Ghost1,Quick1     3 Potion,DefenseUp,CellMagic 2 Boss4
26 MountainPass 2 WallOnly   Zako2,Quick1             2 Potion,CellPotion          1 -
27 MountainPass 2 HoleOnly   Zako2,Ghost2             2 Potion,SpeedUp             1 -
28 MountainPass 3 WallOrHole Quick2,Berserker2        2 Potion,AttackUp            2 -
29 MountainPass 3 WallOnly   Wizard2,Shooter2         3 Potion,DefenseUp           2 -
30 MountainPass 4 HoleOnly   Berserker2,Canon2        3 Potion,CellMagic,SpeedUp   2 Boss5
31 DarkCastle   2 WallOnly   Zako2,Ghost2,Quick2      2 Potion,CellPotion          1 -
32 DarkCastle   3 WallOrHole Berserker2,Wizard2       2 Potion,AttackUp            2 -
33 DarkCastle   3 HoleOnly   Shooter2,Canon2          3 Potion,DefenseUp           2 -
34 DarkCastle   4 WallOnly   Quick2,Wizard2,Canon2    3 Potion,SpeedUp,CellMagic   2 -
35 DarkCastle   5 WallOrHole Zako2,Ghost2,Berserker2  3 Potion,CellPotion,AttackUp 2 Boss6";

	// id type price strength starCount name
	public const string Equipments = @"
1 Weapon    0  2  0 Wooden Sword
2 Weapon  100  5  0 Iron Sword
3 Weapon  300  9  3 Steel Sword
4 Weapon  800 14 10 Silver Sword
5 Weapon 2000 20 25 Holy Sword
6 Weapon 5000 28 50 Dragon Sword
1 Shield    0  1  0 Wooden Shield
2 Shield  100  3  0 Iron Shield
3 Shield  300  6  3 Steel Shield
4 Shield  800 10 10 Silver Shield
5 Shield 2000 15 25 Holy Shield
6 Shield 5000 22 50 Dragon Shield";

	/// <summary>
	/// With columns &gt; 0 the split stops at that many cells, so the last cell keeps the rest of
	/// the line, spaces included; this is how an equipment name like "Wooden Sword" stays in one
	/// cell. The line is trimmed first so the last cell carries no surrounding whitespace. Without
	/// a limit, RemoveEmptyEntries absorbs the leading spaces of the stage rows and the padding
	/// between columns. Each enemy row therefore gives 22 cells, each stage row 9, and each
	/// equipment row 6 when read with a limit of 6.
	/// </summary>
	public static IEnumerable<string[]> Rows(string table, int columns = 0) {
		foreach (var line in table.Split('\n')) {
			// Lines holding only whitespace, such as the empty first line of each table, yield no
			// row.
			if (line.Trim().Length > 0) {
				yield return columns > 0 ? line.Trim().Split(' ', columns, StringSplitOptions.RemoveEmptyEntries) : line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			}
		}
	}

	/// <summary>
	/// Invariant culture makes the parse independent of the machine's number format.
	/// </summary>
	public static int I(string s) { return int.Parse(s, CultureInfo.InvariantCulture); }
	/// <summary>
	/// Invariant culture keeps "1.0" and "0.85" parsing with a dot as the decimal separator
	/// whatever the current culture is.
	/// </summary>
	public static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	/// <summary>
	/// The cell must match an enum member name, as in "Potion" or "HoleOnly", or Enum.Parse throws.
	/// </summary>
	public static T E<T>(string s) where T : struct { return Enum.Parse<T>(s); }
	/// <summary>
	/// A comma-separated cell like "Zako0,Ghost0" becomes two enum values in that order. Because
	/// cells are split on spaces, a list cell cannot contain spaces around its commas.
	/// </summary>
	public static T[] List<T>(string s) where T : struct { return s.Split(',').Select(E<T>).ToArray(); }
}
