/*
 * Edits the shared dwell time held by Setting_Manager through a text box, up and down buttons, a
 * slider and the arrow keys, and mirrors the value in the box, the slider and a label. Every path
 * clamps to Setting_Manager's range before saving. The buttons, the box and the slider each play
 * their own sound; the arrow keys play none themselves.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DwellTimeClass : MonoBehaviour
{

	[SerializeField] private Button UpButton;
	[SerializeField] private Button DownButton;
	[SerializeField] private Slider slider;
	[SerializeField] private TMP_InputField Textbox_Dwelltime;
	private AudioSource audioSource;
	[SerializeField] private AudioClip ButtonSE;
	[SerializeField] private AudioClip TextboxSE;
	[SerializeField] private AudioClip SliderSE;
	[SerializeField] private TextMeshProUGUI Text_DwellTime;

	void Start()
	{
		this.audioSource = this.GetComponent<AudioSource>();

		// 初期値の反映
		Textbox_Dwelltime.text = Setting_Manager.Dwell_Time.ToString("f1");
		Text_DwellTime.text = Setting_Manager.Dwell_Time.ToString("f1");
		slider.maxValue = Setting_Manager.Max_Dwelltime;
		slider.minValue = Setting_Manager.Min_Dwelltime;
		// Set before the listeners are added, so this first assignment does not run
		// Change_SliderValue or play the slider sound.
		slider.value = Setting_Manager.Dwell_Time;

		// Eventの登録
		Textbox_Dwelltime.onEndEdit.AddListener((a) => {Edit_Textbox(); audioSource.PlayOneShot(TextboxSE);});
		UpButton.onClick.AddListener(() => {Set_Dwelltime(Setting_Manager.Dwell_Time + 0.1f); audioSource.PlayOneShot(ButtonSE);});
		DownButton.onClick.AddListener(() => {Set_Dwelltime(Setting_Manager.Dwell_Time - 0.1f); audioSource.PlayOneShot(ButtonSE);});
		slider.onValueChanged.AddListener((a) => {Change_SliderValue(); audioSource.PlayOneShot(SliderSE);});
	}

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
			Set_Dwelltime(Setting_Manager.Dwell_Time + 0.1f);
        }
		if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			Set_Dwelltime(Setting_Manager.Dwell_Time - 0.1f);
		}
    }

	private void Edit_Textbox()
    {
		// クランプ
        float textbox_value;
		// Trailing 's' characters are trimmed so the box's own "2.5s" format parses back; text
		// that still fails to parse keeps the current value.
		if(!float.TryParse(Textbox_Dwelltime.text.TrimEnd('s'), out textbox_value))
		{
			textbox_value = Setting_Manager.Dwell_Time;
		}
		// Example: typing "12.5s" gives 12.5, which is clamped to 10, and "0" becomes 0.1.
		textbox_value = Mathf.Clamp(textbox_value, Setting_Manager.Min_Dwelltime, Setting_Manager.Max_Dwelltime);
		// 切りだした値を登録
		Setting_Manager.Dwell_Time = textbox_value;
		// Uiを変更
		Application_UI(textbox_value);
    }
	private void Change_SliderValue()
    {
		float slider_value = slider.value;
        Setting_Manager.Dwell_Time = slider_value;
		Textbox_Dwelltime.text = slider_value.ToString("f1") + "s";
		Text_DwellTime.text = slider_value.ToString("f1") + "s";
    }
	private void Set_Dwelltime(float value)
    {
		// クランプ
		value = Mathf.Clamp(value, Setting_Manager.Min_Dwelltime, Setting_Manager.Max_Dwelltime);
		// 滞在時間登録
		Setting_Manager.Dwell_Time = value;
		// Ui変化
		Application_UI(value);
    }
	private void Application_UI(float value)
    {
		Textbox_Dwelltime.text = value.ToString("f1") + "s";
		// Changing the slider fires onValueChanged, so button, arrow-key and text edits also run
		// Change_SliderValue and play the slider sound whenever the value moves.
		slider.value = value;
		Text_DwellTime.text = value.ToString("f1") + "s";
    }

}
