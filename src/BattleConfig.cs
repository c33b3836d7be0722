/*
 * Holds shared battle constants and small lookups: integer codes for boat roles, fog states, gas
 * bomb states and base animation states, round timings, a fixed id-to-number table, and helpers
 * for boat names and position indices.
 */
using UnityEngine;
using System.Collections.Generic;

public static class BattleConfig 
{
	public class BoatType
	{
		public const int k_Attack = 1;
		public const int k_Attack_Backup = 2;
		public const int k_Defend = 3;
		public const int k_Defend_Backup = 4;
	}
	
	public class SkillFogState
	{
		public const int k_None = 0;
		public const int k_In = 1;
		public const int k_Keep = 2;
		public const int k_Out = 3;
	}
	
	public class GasBombState
	{
		public const int k_BombStop = 0;
		public const int k_BombUp = 1;
		public const int k_BombReleaseGas = 2;
		public const int k_BombGasAround = 3;
		public const int k_BombLight = 4;
		public const int k_BombShake = 5;
	}

	public class BattleTime
	{
		public const float RoundTime = 5f;
		public const float RoundAttackTime = 3.5f;
	}

	public class BaseAnimState
	{
		public const int Normal = 0;
		public const int NormalToBattle = 1;
		public const int Battle = 2;
		public const int BattleToNormal = 3;
	}

	public static Dictionary<int, int> TroopDict = new Dictionary<int, int>()
	{
		{4001001, 2},
		{4001002, 6},
		{4001003, 10},
		{4001004, 2},

		{4002001, 3},
		{4002002, 7},
		{4002003, 11},
		{4002004, 3},

		{4003001, 1},
		{4003002, 5},
		{4003003, 9},
		{4003004, 1},

		{4004001, 0},
		{4004002, 4},
		{4004003, 8},
		{4004004, 0},

		//城堡
		{4901001, 12},
		{4901002, 12},
		{4901003, 12},
		{4901004, 12},
	};

	/// <summary>
	/// Substrings are tested in the order shown, so a name with several keywords gets the first
	/// match. A name with none returns null.
	/// </summary>
	public static string GetShootPoint(string boatname)
	{
		if (boatname.Contains("destroyer")) {//导弹
			return "Missiles Launch";
		} else if (boatname.Contains("gunboat")) {//炮弹
			return "Cannon Launch";
		} else if (boatname.Contains("submarine")) {//炸药
			return "Torpedo Launch";
		} else if (boatname.Contains("hovercraft")) {//子弹
			return "Rifle Launch";
		}

		return null;
	}

	/// <summary>
	/// True for positions 0–3 and 12–15. For example, 2 and 13 are primary, while 4 and 16 are not.
	/// </summary>
	public static bool isPosPrimary(int pos)
	{
		return (pos >=0 && pos < 4)||(pos>=12&&pos<16);//这是争夺x值比较小的队伍
	}

	public static bool isPosP2(int pos)
	{
		// Any position of 12 or more counts, with no upper bound.
		return pos >= 12;
	}

	public static int getBackPosByTargetIndex(int targetindex)
	{
		// Even indices give 0 and all others give 1. A negative odd index has remainder -1, so it
		// also gives 1.
		if (targetindex % 2 == 0) {
			return 0;
		}

		return 1;
	}
}
