/*
 * Holds the dwell time in SaveGame under "Dwell_Time". The getter reloads it on every read, giving
 * 1 when nothing is saved. The setter clamps to 0.1–10 before saving, so 12 is stored as 10.
 */
using UnityEngine;
using BayatGames.SaveGameFree;

public class Setting_Manager : MonoBehaviour
{
	public static float Dwell_Time
	{
		get
		{
			dwell_time = SaveGame.Load<float>("Dwell_Time", 1f);
			return dwell_time;
		}
		set
		{
			value = Mathf.Clamp(value, Min_Dwelltime, Max_Dwelltime);
			// セーブ
            dwell_time = value;
            SaveGame.Save<float>("Dwell_Time", dwell_time);
		}
	}
	// 最大滞在時間
	public static float Max_Dwelltime {get; private set;} = 10f;
	// 最小滞在時間
	public static float Min_Dwelltime {get; private set;} = 0.1f;
	// 滞在時間
	private static float dwell_time;


    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
