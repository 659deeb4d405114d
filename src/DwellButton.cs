using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Clicks its Button after the pointer rests on it for two seconds and shows the progress on the
/// slider. Pointer enter sets on and plays Select_SE, and pointer exit clears it.
/// </summary>
public class DwellButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	const float enter = 2f;
	float time;
	bool on;

	[SerializeField] Slider slider;
	AudioSource Select_SE;
	Button this_Button;

    // Use this for initialization
    void Start()
    {
		this.Select_SE = GameObject.Find("Select_SE").GetComponent<AudioSource>();
		this.this_Button = this.GetComponent<Button>();
		this_Button.onClick.AddListener(() => {Time_Reset();});
		Time_Reset();
    }

    /// <summary>
    /// Runs once per physics step, where Time.deltaTime is the fixed step, e.g. 0.02 s, so 100
    /// steps reach the 2 s limit.
    /// </summary>
    void FixedUpdate()
    {
		//ポインタが合わさっている間
		if (on)
		{
			// 経過時間の加算
			time += Time.deltaTime;

			// 経過時間をスライダーの値に反映
			slider.value = time;

			//経過時間が2秒経ったらボタン実行
			if (time >= enter)
			{
				// Resetting also clears on, so after one activation the pointer must leave and
				// re-enter before the next dwell starts.
				Time_Reset();
				//ボタン実行
				GetComponent<Button>().onClick.Invoke();
			}
		}
		else
		{
			this.Time_Reset();
		}
    }

	// ポインタが合わさった時
	public void OnPointerEnter(PointerEventData eventData)
	{
		on = true;
		Select_SE.Play();
	}
	// ポインタが離れた時
	public void OnPointerExit(PointerEventData eventData)
	{

		on = false;
	}

	// 経過時間とスライダーをリセットする
	private void Time_Reset()
	{
		time = 0f;
		slider.value = 0;
		slider.maxValue = enter;
		on = false;
	}
}
