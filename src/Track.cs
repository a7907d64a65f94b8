/*
 * Holds race settings shared across scenes as statics, plus each mark's recommended speed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Track : MonoBehaviour {
	public static string lvl_name = "Level_2";
	public static int loop_count = 3;
	public static List<int> bots_type = new List<int>();

	public float recomended_speed = 1;
}
