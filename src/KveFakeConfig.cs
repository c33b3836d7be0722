/*
 * Static arrays with no logic: four troop type IDs and twelve display names.
 */
using UnityEngine;

public class KveFakeConfig {

	public static int[] fakeTroopTypes = new int[]{
		4001001, 4002001, 4003001, 4004001,
	};
	public static string[] fakeTroopNames = new string[]{
		"Tom", "Jack", "Rose", "Leob",
		"Senna", "Hamilton",
		"DirtPaul",
		"Duncan", "Harden", "Irving", "Jordan",
		"James",
	};
}
