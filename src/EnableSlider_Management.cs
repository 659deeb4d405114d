using UnityEngine;
using UnityEngine.UI;
using TMPro;
using BayatGames.SaveGameFree;

/// <summary>
/// Uses a 0–1 whole-number slider as an On/Off switch and stores its value in one of two places.
/// When this_Setting is None the value goes to SaveGame under the key passed to Slider_Init;
/// otherwise it goes through SettingRepository as a string. Slider_Init loads and shows the stored
/// value, and Slider_ValueChange reads the slider back, relabels it and saves it.
/// </summary>
public class EnableSlider_Management : MonoBehaviour
{
	[SerializeField] private Slider enable_Slider;
	[SerializeField] private TextMeshProUGUI enable_Txt;
	[SerializeField] private SettingRepository.GeneralSetting this_Setting;
	/// <summary>
	/// This field hides the inherited Object.name, so name in this class is the save key, not the
	/// GameObject's name.
	/// </summary>
	private string name = "";
	public int value {get; private set;}

	void Start()
	{
		this.enable_Slider.minValue = 0f;
		this.enable_Slider.maxValue = 1f;
		this.enable_Slider.wholeNumbers = true;
	}

	public void Slider_Init(string name)
	{
		this.name = name;
		// 外部のスクリプトオブジェクト作成時はインスペクターで登録を推奨
		if(this_Setting == SettingRepository.GeneralSetting.None)
		{
			// 値を整数でセーブデータから取得
			value = SaveGame.Load<int>(this.name, 0);
		}
		else 
		{
			// 数値はリポジトリから取得
			value = int.Parse(SettingRepository.Load(this_Setting));
		}
		enable_Slider.value = value;
		if(value == 1)
		{
			enable_Txt.text = "On";
		}
		else
		{
			enable_Txt.text = "Off";
		}
	}

	// valueのみ変化
	public void Slider_ValueChange()
	{
		if(enable_Slider.value == 1)
		{
			enable_Txt.text = "On";
		}
		else
		{
			enable_Txt.text = "Off";
		}
		value = (int)enable_Slider.value;
		// 外部のスクリプトでのスライダーの利用時はインスペクター
		if(this_Setting == SettingRepository.GeneralSetting.None)
		{
			SaveGame.Save<int>(name, value);
		}
		else 
		{
			SettingRepository.Save(this_Setting, value.ToString());
		}
		Debug.Log("Enable slider Value Change");
	}
}
