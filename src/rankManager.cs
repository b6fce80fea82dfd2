/*
 * Maps an experience total to a rank. updateRankState fills the static thresholds and labels, then
 * stores the matching index and label in PlayerPrefs under rankIndex and currentRank. The static
 * fields hold values only after the first call.
 */
using UnityEngine;

[System.Serializable]
public class rankManager : MonoBehaviour {

	public static int rank_lvl_1_min;
	public static int rank_lvl_2_min;
	public static int rank_lvl_3_min;
	public static int rank_lvl_4_min;
	public static int rank_lvl_5_min;

	public static string rank_lvl_0_lable;
	public static string rank_lvl_1_lable;
	public static string rank_lvl_2_lable;
	public static string rank_lvl_3_lable;
	public static string rank_lvl_4_lable;
	public static string rank_lvl_5_lable;

	public static void updateRankState(int exp){
		// The thresholds are 4000 apart. Each band's minimum is inclusive and the next band's
		// minimum is exclusive.
		rank_lvl_1_min = 4000;
		rank_lvl_2_min = 8000;
		rank_lvl_3_min = 12000;
		rank_lvl_4_min = 16000;
		rank_lvl_5_min = 20000;
		rank_lvl_0_lable = "Soldier [lvl 0]";
		rank_lvl_1_lable = "Private [lvl 1]";
		rank_lvl_2_lable = "Lieutenant [lvl 2]";
		rank_lvl_3_lable = "Captain [lvl 3]";
		rank_lvl_4_lable = "Colonel [lvl 4]";
		rank_lvl_5_lable = "General [lvl 5]";
		// For example, exp 8000 fails the first two tests and lands in band 2, Lieutenant. A
		// negative exp matches no branch and leaves both stored prefs unchanged.
		if(exp >= 0 && exp < rank_lvl_1_min){
			PlayerPrefs.SetInt("rankIndex", 0);
			PlayerPrefs.SetString("currentRank", rank_lvl_0_lable);
		}else if(exp >= rank_lvl_1_min && exp < rank_lvl_2_min){
			PlayerPrefs.SetInt("rankIndex", 1);
			PlayerPrefs.SetString("currentRank", rank_lvl_1_lable);
		}else if(exp >= rank_lvl_2_min && exp < rank_lvl_3_min){
			PlayerPrefs.SetInt("rankIndex", 2);
			PlayerPrefs.SetString("currentRank", rank_lvl_2_lable);
		}else if(exp >= rank_lvl_3_min && exp < rank_lvl_4_min){
			PlayerPrefs.SetInt("rankIndex", 3);
			PlayerPrefs.SetString("currentRank", rank_lvl_3_lable);
		}else if(exp >= rank_lvl_4_min && exp < rank_lvl_5_min){
			PlayerPrefs.SetInt("rankIndex", 4);
			PlayerPrefs.SetString("currentRank", rank_lvl_4_lable);
		}else if(exp >= rank_lvl_5_min){
			PlayerPrefs.SetInt("rankIndex", 5);
			PlayerPrefs.SetString("currentRank", rank_lvl_5_lable);
		}
	}

}
