/*
 * Runs a nine-stage catching game in one of three modes picked by Game_Select.GameMode: catch
 * listed fruits in set amounts, catch number balls that add up to a target total, or catch number
 * balls in a shown order. Awake resets the shared static state, builds every stage's target up
 * front and opens the rule screen. OnCollisionEnter destroys each object that reaches this
 * collider and, by its name, counts it down against the target, or else calls Miss. When the
 * target is met it calls Clear, which advances stage_level, speeds up falling and loads the next
 * target. Clear then chains Next1, and at times Next2, through Invoke to reopen the stage screen,
 * while Update redraws the counters and pulses the current stage marker every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class FruitCounter : MonoBehaviour
{
	//if move で使用
	string[] fruits_name = { "Apple(Clone)", "Banana(Clone)", "Grape(Clone)"};
	/// <summary>
	/// Mode 1 uses this single key, whose value is the number still left to reach.
	/// </summary>
	string[] num_name = { "Number" };
	/// <summary>
	/// Mode 2 names; index z here is also the index into Prefab_ImageNumbers in Display_TakeOder
	/// and Set_NextNumberBall.
	/// </summary>
	string[] num_name2 = { "One(Clone)", "Two(Clone)", "Three(Clone)", "Four(Clone)", "Five(Clone)", "Six(Clone)", "Seven(Clone)", "Eight(Clone)", "Nine(Clone)" };
	List<GameObject> order_ImageArray = new List<GameObject>();
	/// <summary>
	/// Mode 2 order for the current stage: slots 0..stage_level hold the expected ball names, the
	/// rest stay null, and element points at the next one to catch.
	/// </summary>
	string[] num_stage = new string[9];
	const float left_x = -95f;
	const float center_x = 0f;
	const float right_x = 95f;
	const float upper_y = 55f;
	const float center_y = 0f;
	const float under_y = -55f;
	/// <summary>
	/// A 3x3 grid in reading order, so order image i goes to slot i; for example i = 4 lands at (0,
	/// 0), the centre, and stage 9's nine images fill the whole grid.
	/// </summary>
	readonly Vector2[] NumberImagePosArray = {
	new Vector2(left_x, upper_y), new Vector2(center_x, upper_y), new Vector2(right_x, upper_y),
	new Vector2(left_x, center_y), new Vector2(center_x, center_y), new Vector2(right_x, center_y),
	new Vector2(left_x, under_y), new Vector2(center_x, under_y), new Vector2(right_x, under_y),
	};
	/// <summary>
	/// Kept so the previous stage's order images can be destroyed before the next order is drawn.
	/// </summary>
	List<GameObject> list_TakeOrderImage = new List<GameObject>();
	//ルールの英語対応用
	string key_Start = "START";

	/// <summary>
	/// Both keys are read once in Awake from Localize._localizeData for the current language,
	/// giving text_Start and text_Next that Update shows.
	/// </summary>
	string key_Next = "NEXT";
	//課題３
	//ゲーム設定
	Dictionary<string, int> dic = null;
	/// <summary>
	/// One dictionary per stage, indexed by stage_level, for modes 0 and 1.
	/// </summary>
	List<Dictionary<string, int>> Dic_List = null;
	/// <summary>
	/// dic points at the same object as the Dic_List entry and is counted down during play, while
	/// dic_Q is a copy made at stage start that keeps the original targets for the "caught/target"
	/// texts.
	/// </summary>
	Dictionary<string, int> dic_Q = null;

	//ステージ
	[SerializeField]
	public Image[] stage = null;
	//ステージヒント
	[SerializeField]
	public Image[] hint = null;

	[SerializeField]
	public Image[] hint2 = null;

	//現在のステージ
	public static int stage_level;

	//ステージ更新用時間変数
	float stage_time;

	//クリア時の表示
	public Text clear_text = null;

	//ステージ表示用UI
	public GameObject StageUI;

	//現在のステージ
	public Text stage_Text = null;

	//ルール画面の表示名
	public GameObject RuleUI = null;

	//ゲーム開始時の表示
	public TextMeshProUGUI next;
	/// <summary>
	/// Played whenever the D key toggles the count and hint panels.
	/// </summary>
	public AudioSource Decision_SE;

	//ゲーム汎用テキストコンポーネント
	Game_Text GT;

	/// <summary>
	/// Index k holds the image of number k + 1, matching num_name2.
	/// </summary>
	[SerializeField]
	private GameObject[] Prefab_ImageNumbers = new GameObject[8];

	/// <summary>
	/// Set_NextNumberBall destroys only the last entry before adding a new one, so only the newest
	/// ball image is alive.
	/// </summary>
	List<GameObject> list_ImageNumber = new List<GameObject>();

	/// <summary>
	/// Local position on CountCanvas for the next-ball image.
	/// </summary>
	readonly Vector3 Instance_Point = new Vector3(375f, 20f, 0f);

	readonly Vector3 ImageNumber_Scale = new Vector3(0.45f, 0.45f, 1f);

	/// <summary>
	/// Resets the static stage_level, miss and Fall.speed as well as instance state, so a scene
	/// reload starts from stage 1. Dic_List must be filled before the mode branches below read
	/// Dic_List[stage_level].
	/// </summary>
	public void Awake()
    {
		//ルールの英語対応
		text_Start = Localize._localizeData[key_Start][Localize.Get_Key_Lanage(Localize.langage)];
		text_Next = Localize._localizeData[key_Next][Localize.Get_Key_Lanage(Localize.langage)];

		// A null slot means no expected ball at that position.
		num_stage = new string[9];
		for (int i = 0; i < num_stage.Length; i++)
		{
			num_stage[i] = null;
		}

		// GT is used by Clear to call Destroy_Method.
		GT = FindObjectOfType<Game_Text>();
		Apple_num = 0;
		Banana_num = 0;
		Grape_num = 0;
		total_num = 0;
		plus_num = 0;
		element = 0;

		// Five lives; each Miss lowers miss first and then hides truck[miss], so truck[4] is
		// hidden first and truck[0] last.
		miss = 5;
		for (int i = 0; i < truck.Length; i++)
		{
			truck[i].SetActive(true);
		}
		img.color = Color.clear;

		//デフォルトは設定ON
		this.CountUI.SetActive(true);

		//デフォルトは設定OFF
		this.HintUI.SetActive(false);
		// false matches the state set just above: count panel shown, hint panel hidden.
		this.D_Push = false;

		stage_level = 0;
		Fall.speed = -3.0f;

		fruits_Image1.sprite = null;
		fruits_Image2.sprite = null;
		fruits_Image3.sprite = null;

		// The sprites were just set to null, so this always runs and hides slots 2 and 3 until
		// Update fills them.
		if (fruits_Image2.sprite == null)
		{
			fruits_Image2.color = new Color(1f, 1f, 1f, 0f);
		}
		if (fruits_Image3.sprite == null)
		{
			fruits_Image3.color = new Color(1f, 1f, 1f, 0f);
		}

		num_Image1.sprite = null;
		num_Image2.sprite = null;
		num_Image3.sprite = null;
		num_Image4.sprite = null;
		num_Image5.sprite = null;
		num_Image6.sprite = null;
		num_Image7.sprite = null;
		num_Image8.sprite = null;
		num_Image9.sprite = null;

		// Same as for the fruit slots: every number slot but the first starts invisible.
		if (num_Image2.sprite == null)
		{
			num_Image2.color = new Color(1f, 1f, 1f, 0f);
		}
		if (num_Image3.sprite == null)
		{
			num_Image3.color = new Color(1f, 1f, 1f, 0f);
		}
		if (num_Image4.sprite == null)
		{
			num_Image4.color = new Color(1f, 1f, 1f, 0f);
		}
		if (num_Image5.sprite == null)
		{
			num_Image5.color = new Color(1f, 1f, 1f, 0f);
		}
		if (num_Image6.sprite == null)
		{
			num_Image6.color = new Color(1f, 1f, 1f, 0f);
		}
		if (num_Image7.sprite == null)
		{
			num_Image7.color = new Color(1f, 1f, 1f, 0f);
		}
		if (num_Image8.sprite == null)
		{
			num_Image8.color = new Color(1f, 1f, 1f, 0f);
		}
		if (num_Image9.sprite == null)
		{
			num_Image9.color = new Color(1f, 1f, 1f, 0f);
		}

		Dic_List = new List<Dictionary<string, int>>();

		// i is the stage index 0..8; the display settings inside repeat on every pass but give the
		// same result.
		for (int i = 0; i < 9; i++)
        {
			if (Game_Select.GameMode == 0)
            {
				//最初はフィールド数
				fruits_Image1.color = new Color(1f, 1f, 1f, 1f);
				num_Image1.color = new Color(1f, 1f, 1f, 0f);

				//数字ボールはOFF
				text_Array.SetActive(false);
				Box.color = new Color(1f, 1f, 1f, 0f);

				// A new dictionary per stage, so stages never share entries.
				dic = new Dictionary<string, int>();    //辞書型導入
				switch (i)
				{
					case 0:
						// Random.Range with ints excludes the upper bound, so (1, 4) gives 1 to 3;
						// stages 0, 1 and 2 ask for one fruit in the bands 1-3, 4-6 and 7-9.
						dic.Add(fruits_name[Random.Range(0, fruits_name.Length)], Random.Range(1, 4));    //辞書のkeyに設定する成分の名前を格納
						break;
					case 1:
						dic.Add(fruits_name[Random.Range(0, fruits_name.Length)], Random.Range(4, 7));    //辞書のkeyに設定する成分の名前を格納
						break;
					case 2:
						dic.Add(fruits_name[Random.Range(0, fruits_name.Length)], Random.Range(7, 10));    //辞書のkeyに設定する成分の名前を格納
						break;
					case 3:
						// Needs two different fruits: a repeat does j-- and draws again, so the
						// loop ends only after two distinct keys are added; stages 6-8 need three
						// of three, so every fruit appears.
						for (int j = 0; j < 2; j++)
                        {
							int a = Random.Range(0, fruits_name.Length);
							int b = Random.Range(1, 4);
							if (dic.ContainsKey(fruits_name[a]))
							{
								j--; //既に登録済みなら数え直し
							}
							else if (!dic.ContainsKey(fruits_name[a])) //新規登録なら登録
							{
								dic.Add(fruits_name[a], b);
							}
						}
						break;
					case 4:
						for (int j = 0; j < 2; j++)
                        {
							int a = Random.Range(0, fruits_name.Length);
							int b = Random.Range(4, 7);
							if (dic.ContainsKey(fruits_name[a]))
							{
								j--; //既に登録済みなら数え直し
							}
							else if (!dic.ContainsKey(fruits_name[a])) //新規登録なら登録
							{
								dic.Add(fruits_name[a], b);
							}
						}
						break;
					case 5:
						for (int j = 0; j < 2; j++)
						{
							int a = Random.Range(0, fruits_name.Length);
							int b = Random.Range(7, 10);
							if (dic.ContainsKey(fruits_name[a]))
							{
								j--; //既に登録済みなら数え直し
							}
							else if (!dic.ContainsKey(fruits_name[a])) //新規登録なら登録
							{
								dic.Add(fruits_name[a], b);
							}
						}
						break;
					case 6:
						for (int j = 0; j < 3; j++)
						{
							int a = Random.Range(0, fruits_name.Length);
							int b = Random.Range(1, 4);
							if (dic.ContainsKey(fruits_name[a]))
							{
								j--; //既に登録済みなら数え直し
							}
							else if (!dic.ContainsKey(fruits_name[a])) //新規登録なら登録
							{
								dic.Add(fruits_name[a], b);
							}
						}
						break;
					case 7:
						for (int j = 0; j < 3; j++)
						{
							int a = Random.Range(0, fruits_name.Length);
							int b = Random.Range(4, 7);
							if (dic.ContainsKey(fruits_name[a]))
							{
								j--; //既に登録済みなら数え直し
							}
							else if (!dic.ContainsKey(fruits_name[a])) //新規登録なら登録
							{
								dic.Add(fruits_name[a], b);
							}
						}
						break;
					case 8:
						for (int j = 0; j < 3; j++)
						{
							int a = Random.Range(0, fruits_name.Length);
							int b = Random.Range(7, 10);
							if (dic.ContainsKey(fruits_name[a]))
							{
								j--; //既に登録済みなら数え直し
							}
							else if (!dic.ContainsKey(fruits_name[a])) //新規登録なら登録
							{
								dic.Add(fruits_name[a], b);
							}
						}
						break;
				}
				Dic_List.Add(dic);
			}
			else if (Game_Select.GameMode == 1)
            {
				//画像はなし
				fruits_Image1.color = new Color(1f, 1f, 1f, 0f);
				num_Image1.color = new Color(1f, 1f, 1f, 0f);

				//数字ボールはOFF
				text_Array.SetActive(false);
				Box.color = new Color(1f, 1f, 1f, 1f);

				dic = new Dictionary<string, int>();    //辞書型導入
				switch (i)
				{
					case 0:
						// Stage i draws its total from 3i+1 to 3i+3; for example stage 4 uses
						// Range(13, 16) and gives 13, 14 or 15.
						dic.Add(num_name[0], Random.Range(1, 4));    //辞書のkeyに設定する成分の名前を格納
						break;
					case 1:
						dic.Add(num_name[0], Random.Range(4, 7));    //辞書のkeyに設定する成分の名前を格納
						break;
					case 2:
						dic.Add(num_name[0], Random.Range(7, 10));    //辞書のkeyに設定する成分の名前を格納
						break;
					case 3:
						dic.Add(num_name[0], Random.Range(10, 13));    //辞書のkeyに設定する成分の名前を格納
						break;
					case 4:
						dic.Add(num_name[0], Random.Range(13, 16));    //辞書のkeyに設定する成分の名前を格納
						break;
					case 5:
						dic.Add(num_name[0], Random.Range(16, 19));    //辞書のkeyに設定する成分の名前を格納
						break;
					case 6:
						dic.Add(num_name[0], Random.Range(19, 22));    //辞書のkeyに設定する成分の名前を格納
						break;
					case 7:
						dic.Add(num_name[0], Random.Range(22, 25));    //辞書のkeyに設定する成分の名前を格納
						break;
					case 8:
						dic.Add(num_name[0], Random.Range(25, 28));    //辞書のkeyに設定する成分の名前を格納
						break;
				}
				Dic_List.Add(dic);
			}
		}
/* ============================
 * ゲームモード３
 * --------------------------- */
		if (Game_Select.GameMode == 2)
		{
			//最初の表示設定
			this.Apple_count_Text.text = "Next";

			//画像はなし
			fruits_Image1.color = new Color(1f, 1f, 1f, 0f);
			num_Image1.color = new Color(1f, 1f, 1f, 1f);

			//箱の透明度
			Box.color = new Color(1f, 1f, 1f, 0f);

			// stage_level is 0 here, so one number from One to Three is drawn.
			List<int> order_numbers = new List<int>();
			for (int i = 0; i < stage_level + 1; i++)
			{
				int z = Random.Range(0, 3);
				num_stage[i] = num_name2[z];
				order_numbers.Add(z);
			}
			// element was reset to 0 above, so the first expected ball is shown.
			Set_NextNumberBall(element);
			Display_TakeOder(order_numbers.ToArray());
		}
/* ============================
 * ゲームモード１＆２と共通設定
 * --------------------------- */
		if (Game_Select.GameMode == 0)
        {
			//デバッグ表示
			for (int i = 0; i < Dic_List.Count; i++)
			{
				foreach (KeyValuePair<string, int> pair in Dic_List[i])
				{
					Debug.Log("Stage : " + (i + 1) + " = " + pair.Key + " : " + pair.Value);
				}
			}

			//最初の表示設定
			dic = Dic_List[stage_level];
			// Copy constructor, so dic_Q keeps the targets while dic is decremented.
			dic_Q = new Dictionary<string, int>(Dic_List[stage_level]);
		}
		else if(Game_Select.GameMode == 1)
        {
			//デバッグ表示
			for (int i = 0; i < Dic_List.Count; i++)
			{
				foreach (KeyValuePair<string, int> pair in Dic_List[i])
				{
					Debug.Log("Stage : " + (i + 1) + " = " + pair.Value);
				}
			}

			//最初の表示設定
			dic = Dic_List[stage_level];
			dic_Q = new Dictionary<string, int>(Dic_List[stage_level]);

			//ヒントは非表示
			for (int i = 0; i < hint.Length; i++)
			{
				hint[i].color = new Color(1f, 1f, 1f, 0f);
			}
			//ヒント２は非表示
			for (int i = 0; i < hint2.Length; i++)
			{
				hint2[i].color = new Color(1f, 1f, 1f, 0f);
			}
		}
		else if (Game_Select.GameMode == 2)
        {
			//ヒントは非表示
			for (int i = 0; i < hint.Length; i++)
			{
				hint[i].color = new Color(1f, 1f, 1f, 0f);
			}
			//ヒント２は非表示
			for (int i = 0; i < hint2.Length; i++)
			{
				hint2[i].color = new Color(1f, 1f, 1f, 0f);
			}
		}

		//最初はステージ数（初代ステージの初代板は水色時間は0）
		for (int i = 0; i < stage.Length; i++)
		{
			stage[i].color = new Color(0.0f, 0.0f, 0.0f, 0f);
		}

		// The rule screen is shown every time the component wakes.
		Rule_Open();
	}

	public void Rule_Open()
    {
		this.RuleUI.SetActive(true);
	}

	public void Stage_Open()
	{
		this.StageUI.SetActive(true);
	}

	public void Update()
    {
		if (next == null)
		{
			// Falls back to a lookup by object name when the field is not assigned.
			next = GameObject.Find("Text_Start").GetComponent<TextMeshProUGUI>();
		}

		//ルールの英語対応
		if (stage_level < 1)
		{
			this.next.text = text_Start + "[→]";
		}
		else
		{
			this.next.text = text_Next + "[→]";
		}

		//現在のステージ
		//時間経過につれ明るさを変更
		stage_time += Time.deltaTime * 3.0f;
		// Stages 1-3, 4-6 and 7-9 each share one colour; Clear uses the same bands.
		if (stage_level < 3)
		{
			stage[stage_level].color = new Color(0.4941177f, 0.882353f, 0.8509805f, Mathf.Sin(stage_time) + 0.7f);
		}
		else if (stage_level < 6)
		{
			stage[stage_level].color = new Color(1f, 0.9574206f, 0.4009434f, Mathf.Sin(stage_time) + 0.7f);
		}
		else if (stage_level < 9)
		{
			stage[stage_level].color = new Color(1f, 0.3142647f, 0.2877358f, Mathf.Sin(stage_time) + 0.7f);
		}

		//次ステージ透明化
		img.color = Color.Lerp(img.color, Color.clear, Time.deltaTime);

		//課題２
		//Ｄキー入力時
		if (Game_Select.GameMode != 2 && Input.GetKeyDown(KeyCode.D)) //課題５
        {
			//効果音：SE（ポーズ解除）
			Decision_SE.PlayOneShot(Decision_SE.clip);

			//処理分岐
			if (this.D_Push == false)
            {
				this.CountUI.SetActive(false); //非表示
				HintUI.SetActive(true);
				this.D_Push = true;
			}
            else if (this.D_Push == true)
            {
				HintUI.SetActive(false);
				this.CountUI.SetActive(true); //表示
				this.D_Push = false;
			}
		}
		
		//ステージ表示を更新
			//ステージ数
			this.stage_Text.text = "Stage : " + (stage_level + 1);
		if (Game_Select.GameMode == 0)
		{
			//テキストにリンゴの現在値を表示
			Apple_count_Text.text = "×" + Apple_num;
			Banana_count_Text.text = "×" + Banana_num;
			Grape_count_Text.text = "×" + Grape_num;

			// On the first frame each key takes the first slot whose sprite is still null. On
			// later frames every key but a single one falls through to the last slot, yet the last
			// key in enumeration order is written last, so each slot ends up showing what it
			// showed before. Clear empties the sprites so the next stage fills them again.
			foreach (string keyword in dic.Keys)   //とりあえず設定されているキーを1つ表示
			{
				//リンゴ
				if (keyword == "Apple(Clone)")
				{
					// With a single target fruit it always goes in slot 1.
					if (dic.Keys.Count == 1)
					{
						fruits_Image1.sprite = sprite[0];
						fruits_text1.text = "☓     " + dic_Q[keyword];
						Apple_full_Text.text = Apple_num + "/" + dic_Q[keyword];
					}
					else if (dic.Keys.Count == 2)    
					{
						if (fruits_Image1.sprite == null)
						{
							fruits_Image1.sprite = sprite[0];
							fruits_text1.text = "☓     " + dic_Q[keyword];
							Apple_full_Text.text = Apple_num + "/" + dic_Q[keyword];
						}
						else
						{
							fruits_Image2.color = new Color(1f, 1f, 1f, 1f);

							fruits_Image2.sprite = sprite[0];
							fruits_text2.text = "☓     " + dic_Q[keyword];
							Apple_full_Text.text = Apple_num + "/" + dic_Q[keyword];
						}
					}
					else if (dic.Keys.Count == 3)
                    {
						if (fruits_Image1.sprite == null)
						{
							fruits_Image1.sprite = sprite[0];
							fruits_text1.text = "☓     " + dic_Q[keyword];
							Apple_full_Text.text = Apple_num + "/" + dic_Q[keyword];
						}
						else if (fruits_Image2.sprite == null)
						{
							fruits_Image2.color = new Color(1f, 1f, 1f, 1f);

							fruits_Image2.sprite = sprite[0];
							fruits_text2.text = "☓     " + dic_Q[keyword];
							Apple_full_Text.text = Apple_num + "/" + dic_Q[keyword];
						}
						else
						{
							fruits_Image3.color = new Color(1f, 1f, 1f, 1f);

							fruits_Image3.sprite = sprite[0];
							fruits_text3.text = "☓     " + dic_Q[keyword];
							Apple_full_Text.text = Apple_num + "/" + dic_Q[keyword];
						}
					}
				}
				//バナナ
				else if (keyword == "Banana(Clone)")
                {
					if (dic.Keys.Count == 1)
					{
						fruits_Image1.sprite = sprite[1];
						fruits_text1.text = "☓     " + dic_Q[keyword];
						Banana_full_Text.text = Banana_num + "/" + dic_Q[keyword];
					}
					else if (dic.Keys.Count == 2)
					{
						if (fruits_Image1.sprite == null)
						{
							fruits_Image1.sprite = sprite[1];
							fruits_text1.text = "☓     " + dic_Q[keyword];
							Banana_full_Text.text = Banana_num + "/" + dic_Q[keyword];
						}
						else
						{
							fruits_Image2.color = new Color(1f, 1f, 1f, 1f);

							fruits_Image2.sprite = sprite[1];
							fruits_text2.text = "☓     " + dic_Q[keyword];
							Banana_full_Text.text = Banana_num + "/" + dic_Q[keyword];
						}
					}
					else if (dic.Keys.Count == 3)
					{
						if (fruits_Image1.sprite == null)
						{
							fruits_Image1.sprite = sprite[1];
							fruits_text1.text = "☓     " + dic_Q[keyword];
							Banana_full_Text.text = Banana_num + "/" + dic_Q[keyword];
						}
						else if (fruits_Image2.sprite == null)
						{
							fruits_Image2.color = new Color(1f, 1f, 1f, 1f);

							fruits_Image2.sprite = sprite[1];
							fruits_text2.text = "☓     " + dic_Q[keyword];
							Banana_full_Text.text = Banana_num + "/" + dic_Q[keyword];
						}
						else
						{
							fruits_Image3.color = new Color(1f, 1f, 1f, 1f);

							fruits_Image3.sprite = sprite[1];
							fruits_text3.text = "☓     " + dic_Q[keyword];
							Banana_full_Text.text = Banana_num + "/" + dic_Q[keyword];
						}
					}
				}
				//ブドウ
				else if (keyword == "Grape(Clone)")
				{
					if (dic.Keys.Count == 1)
					{
						fruits_Image1.sprite = sprite[2];
						fruits_text1.text = "☓     " + dic_Q[keyword];
						Grape_full_Text.text = Grape_num + "/" + dic_Q[keyword];
					}
					else if (dic.Keys.Count == 2)
					{
						if (fruits_Image1.sprite == null)
						{
							fruits_Image1.sprite = sprite[2];
							fruits_text1.text = "☓     " + dic_Q[keyword];
							Grape_full_Text.text = Grape_num + "/" + dic_Q[keyword];
						}
						else
						{
							fruits_Image2.color = new Color(1f, 1f, 1f, 1f);

							fruits_Image2.sprite = sprite[2];
							fruits_text2.text = "☓     " + dic_Q[keyword];
							Grape_full_Text.text = Grape_num + "/" + dic_Q[keyword];
						}
					}
					else if (dic.Keys.Count == 3)
					{
						if (fruits_Image1.sprite == null)
						{
							fruits_Image1.sprite = sprite[2];
							fruits_text1.text = "☓     " + dic_Q[keyword];
							Grape_full_Text.text = Grape_num + "/" + dic_Q[keyword];
						}
						else if (fruits_Image2.sprite == null)
						{
							fruits_Image2.color = new Color(1f, 1f, 1f, 1f);

							fruits_Image2.sprite = sprite[2];
							fruits_text2.text = "☓     " + dic_Q[keyword];
							Grape_full_Text.text = Grape_num + "/" + dic_Q[keyword];
						}
						else
						{
							fruits_Image3.color = new Color(1f, 1f, 1f, 1f);

							fruits_Image3.sprite = sprite[2];
							fruits_text3.text = "☓     " + dic_Q[keyword];
							Grape_full_Text.text = Grape_num + "/" + dic_Q[keyword];
						}
					}
				}
			}
		}
		else if (Game_Select.GameMode == 1)
		{
			//合計数字
			this.Apple_count_Text.text = "Total";
			Banana_count_Text.text = total_num + "";

			foreach (string keyword in dic.Keys)   //とりあえず設定されているキーを1つ表示
			{
				// total_num counts up from 0 while dic_Q holds the target.
				if(keyword == "Number")
				{
					//テキストに現在の合計数字値を表示
					total_num_text.text = dic_Q[keyword] + "";

					//left_infoで使用
					Banana_full_Text.text = total_num + "/" + dic_Q[keyword];
				}
			}
		}
		else if (Game_Select.GameMode == 2)
		{
			this.Apple_count_Text.text = "Next";
		}
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so obj.gameObject.name can still be read
	/// below.
	/// </summary>
	public void OnCollisionEnter(Collision obj) //フルーツが目的の場所に当たった時
	{
		Destroy(obj.gameObject); //フルーツを削除
		if (Game_Select.GameMode == 0)
		{
			// These counters go up for every catch, wanted or not.
			if (obj.gameObject.name == "Apple(Clone)")
			{
				Apple_num += 1;
			}
			else if (obj.gameObject.name == "Banana(Clone)")
			{
				Banana_num += 1;
			}
			else if (obj.gameObject.name == "Grape(Clone)")
			{
				Grape_num += 1;
			}

			//正しい成分量一致確認
			if (dic.ContainsKey(obj.gameObject.name)) //正解判定
			{
				//キーに値をプラスする予定
				if (obj.gameObject.name == "Apple(Clone)")
				{
					int m = dic["Apple(Clone)"]; //取り出して
					// Once a fruit's count reaches 0, more of it count as misses; for a target of
					// 2 apples the third apple calls Miss.
					if (m > 0)
					{
						//エフェクト
						GenerateEffect();
						//効果音（ポジティブ）
						Score_SE.PlayOneShot(Score_SE.clip);
						m--; //減らす
						dic["Apple(Clone)"] = m; //更新
						VibemanState.Write_Messeage("9");
					}
					else
					{
						Miss();
					}
				}
				else if (obj.gameObject.name == "Banana(Clone)")
				{
					int m = dic["Banana(Clone)"]; //取り出して
					if (m > 0)
					{
						//エフェクト
						GenerateEffect();
						//効果音（ポジティブ）
						Score_SE.PlayOneShot(Score_SE.clip);
						m--; //減らす
						dic["Banana(Clone)"] = m; //更新
						VibemanState.Write_Messeage("9");
					}
					else
					{
						Miss();
					}
				}
				else if (obj.gameObject.name == "Grape(Clone)")
				{
					int m = dic["Grape(Clone)"]; //取り出して
					if (m > 0)
					{
						//エフェクト
						GenerateEffect();
						//効果音（ポジティブ）
						Score_SE.PlayOneShot(Score_SE.clip);
						m--; //減らす
						dic["Grape(Clone)"] = m; //更新
						VibemanState.Write_Messeage("9");
					}
					else
					{
						Miss();
					}
				}
			}
			else
			{
				Miss();
			}

			//全部0になったら
			bool all_zero = true;
			foreach (string key in dic.Keys)
			{
				if (dic[key] != 0)
				{
					all_zero = false;
				}
			}
			if (all_zero)
			{
				Clear();
			}
		}

		else if (Game_Select.GameMode == 1)
        {
			// A name not listed leaves plus_num as it was, which is 0 after any earlier reset.
			switch (obj.gameObject.name)
			{
				case "One(Clone)":
					plus_num = 1;
					break;
				case "Two(Clone)":
					plus_num = 2;
					break;
				case "Three(Clone)":
					plus_num = 3;
					break;
				case "Four(Clone)":
					plus_num = 4;
					break;
				case "Five(Clone)":
					plus_num = 5;
					break;
				case "Six(Clone)":
					plus_num = 6;
					break;
				case "Seven(Clone)":
					plus_num = 7;
					break;
				case "Eight(Clone)":
					plus_num = 8;
					break;
				case "Nine(Clone)":
					plus_num = 9;
					break;
			}

			//プラス
			total_num += plus_num;

			//正しい成分量一致確認
			int m = dic["Number"];
			m = m - plus_num;
				//正解判定
			if (m > 0)
			{
				//エフェクト
				GenerateEffect();
				//効果音（ポジティブ）
				Score_SE.PlayOneShot(Score_SE.clip);
				dic["Number"] = m; //更新
				plus_num = 0;
				VibemanState.Write_Messeage("9");
			}
			else if (m == 0)
			{
				Clear();
				VibemanState.Write_Messeage("9");
			}
			else if (m < 0)
			{
				// Overshoot: the remainder and total_num go back to their values before the catch,
				// then a miss is counted.
				m = m + plus_num;
				dic["Number"] = m; //更新
				total_num -= plus_num;
				plus_num = 0;
				Miss();
			}
		}
		else if (Game_Select.GameMode == 2)
		{
			// Only the ball at position element in the order counts; any other name is a miss.
			if (num_stage[element] == obj.gameObject.name)
			{
				//エフェクト
				GenerateEffect();
				//効果音（ポジティブ）
				Score_SE.PlayOneShot(Score_SE.clip);

				VibemanState.Write_Messeage("9");

				element++;

				// Stops before element runs past the end of num_stage.
				if (element < num_stage.Length)
				{
					Set_NextNumberBall(element);
				}
			}
			else
			{
				Miss();
			}

			//全部0になったら
			if (element > stage_level)
			{
				Clear();
			}
		}
	}

	/// <summary>
	/// Replaces the shown order with one image per entry, order_numbers[i] choosing the prefab and
	/// i choosing the grid slot.
	/// </summary>
	void Display_TakeOder(int[] order_numbers)
    {
		var SCALE = new Vector3(0.6f, 0.6f, 1f);
		for (int i = 0; i < list_TakeOrderImage.Count; i++)
        {
			Destroy(list_TakeOrderImage[i]);
        }
		list_TakeOrderImage = new List<GameObject>();
		for (int i = 0; i < order_numbers.Length; i++)
        {
			// The position given here is overwritten by localPosition once the image is parented
			// to StageCanvas.
			var t = Instantiate(Prefab_ImageNumbers[order_numbers[i]], NumberImagePosArray[i], Quaternion.identity);
			t.transform.SetParent(StageCanvas.transform);
			t.GetComponent<RectTransform>().localPosition = NumberImagePosArray[i];
			t.GetComponent<RectTransform>().localScale = SCALE;
			list_TakeOrderImage.Add(t);
		}
	}

	/// <summary>
	/// Swaps the next-ball image for the one matching num_stage[element].
	/// </summary>
	void Set_NextNumberBall(int element)
	{
		Debug.Log($"element: {element}");
		Debug.Log($"object:{num_stage[element]}");
		
		if (list_ImageNumber.Count > 0)
		{
			Destroy(list_ImageNumber[list_ImageNumber.Count - 1]);
		}

		switch (num_stage[element])
		{
			case "One(Clone)":
				list_ImageNumber.Add(Instantiate(Prefab_ImageNumbers[0]));
				break;
			case "Two(Clone)":
				list_ImageNumber.Add(Instantiate(Prefab_ImageNumbers[1]));
				break;
			case "Three(Clone)":
				list_ImageNumber.Add(Instantiate(Prefab_ImageNumbers[2]));
				break;
			case "Four(Clone)":
				list_ImageNumber.Add(Instantiate(Prefab_ImageNumbers[3]));
				break;
			case "Five(Clone)":
				list_ImageNumber.Add(Instantiate(Prefab_ImageNumbers[4]));
				break;
			case "Six(Clone)":
				list_ImageNumber.Add(Instantiate(Prefab_ImageNumbers[5]));
				break;
			case "Seven(Clone)":
				list_ImageNumber.Add(Instantiate(Prefab_ImageNumbers[6]));
				break;
			case "Eight(Clone)":
				list_ImageNumber.Add(Instantiate(Prefab_ImageNumbers[7]));
				break;
			case "Nine(Clone)":
				list_ImageNumber.Add(Instantiate(Prefab_ImageNumbers[8]));
				break;
		}

		// The entry just added is the last one in the list.
		list_ImageNumber[list_ImageNumber.Count - 1].transform.SetParent(CountCanvas.transform);
		var rt = list_ImageNumber[list_ImageNumber.Count - 1].GetComponent<RectTransform>();
		rt.localPosition = Instance_Point;
		rt.localScale = ImageNumber_Scale;
	}

	public AudioSource Score_SE;

	public AudioSource Level_Up_SE;

	public GameObject Effect;

	public GameObject Level_Up_Effect;

	//取得した果物の個数
	int Apple_num;

	int Banana_num;

	int Grape_num;

	//取得した合計数字
	int total_num;

	//取得した結果
	int plus_num;

	//ゲーム課題用

	public Text Apple_count_Text;

	public GameObject CountUI;

	public Text total_num_text;

	public Text Banana_count_Text;

	public Text Grape_count_Text;

	public Image Box;

	//ゲーム課題達成確認用

	public Text Apple_full_Text;

	public Text Banana_full_Text;

	public Text Grape_full_Text;

	//課題２
	public GameObject HintUI = null;

	// false は、HomeView.Dはオフ
	// true は、HomeView.Dはオン
	private bool D_Push;

	[SerializeField]
	public Sprite[] sprite;

	[SerializeField]
	public Sprite[] num;

	public Image fruits_Image1;
	public Image fruits_Image2;
	public Image fruits_Image3;

	public Image num_Image1;
	public Image num_Image2;
	public Image num_Image3;
	public Image num_Image4;
	public Image num_Image5;
	public Image num_Image6;
	public Image num_Image7;
	public Image num_Image8;
	public Image num_Image9;

	[SerializeField]
	private GameObject text_Array;

	//文字（矢印を押してと入れる）
	public Text fruits_text1;
	public Text fruits_text2;
	public Text fruits_text3;

	//ミスのトラック
	[SerializeField]
	public GameObject[] truck;

	//ミス回数
	public static int miss;

	public Image img;

	public AudioSource Failure_SE;

	int element;

	//ルールの英語対応用
	string text_Start;
	string text_Next;

	[SerializeField]
	private Canvas StageCanvas;

	[SerializeField]
	private Canvas CountCanvas;

	void GenerateEffect()//エフェクトのインスタンス
	{
		//エフェクトを生成
		GameObject eff = Instantiate(Effect);
		// エフェクトのx,y座標をプレイヤーと同じにする
		eff.transform.position = this.gameObject.transform.position;
	}

	void GenerateLevel_Effect()//エフェクトのインスタンス
	{
		//エフェクトを生成
		GameObject eff = Instantiate(Level_Up_Effect);
		// エフェクトのx,y座標をプレイヤーと同じにする
		eff.transform.position = this.gameObject.transform.position;
	}

	/// <summary>
	/// Runs when a stage's target is met: marks the stage done, makes play faster, resets counters
	/// and loads the next target.
	/// </summary>
	public void Clear()
	{
		GenerateLevel_Effect();
		//効果音（レベルアップ）
		Level_Up_SE.PlayOneShot(Level_Up_SE.clip);

		GT.Destroy_Method();

		//クリア時：クリア時間リセット
		//最初はステージ数（初代ステージの初代板は水色時間は0）
		if (stage_level < 3)
		{
			stage[stage_level].color = new Color(0.4941177f, 0.882353f, 0.8509805f, 1f);
		}
		else if (stage_level < 6)
		{
			stage[stage_level].color = new Color(1f, 0.9574206f, 0.4009434f, 1f);
		}

		else if (stage_level < 9)
		{
			stage[stage_level].color = new Color(1f, 0.3142647f, 0.2877358f, 1f);
		}

		Game_Text.fruits_count = 0.0f;

		//少しずつ早くする。
		stage_level += 1;
		Fall.speed -= 0.5f;

		//生成間隔を短縮しすぎること（最高のステージで設定し、それ以下のステージは上記の式を使う）
		Game_Text.fall_time -= 0.3f;

		//次ステージ表示
		img.color = new Color(1f, 1f, 0.9f, 0.5f);

		//文字を全部削除
		fruits_Image1.sprite = null;
		fruits_Image2.sprite = null;
		fruits_Image3.sprite = null;

		num_Image1.sprite = null;
		num_Image2.sprite = null;
		num_Image3.sprite = null;
		num_Image4.sprite = null;
		num_Image5.sprite = null;
		num_Image6.sprite = null;
		num_Image7.sprite = null;
		num_Image8.sprite = null;
		num_Image9.sprite = null;

		num_stage = new string[9];
		for (int i = 0; i < num_stage.Length; i++)
		{
			num_stage[i] = null;
		}

		Apple_num = 0;
		Banana_num = 0;
		Grape_num = 0;
		total_num = 0;
		plus_num = 0;
		element = 0;

		Apple_full_Text.text = "";
		Banana_full_Text.text = "";
		Grape_full_Text.text = "";

		// After the ninth clear stage_level is 9, the texts are emptied and Next1 is not
		// scheduled.
		if (stage_level > 8)
		{
			clear_text.text = "";
			fruits_text1.text = "";
			fruits_text2.text = "";
			fruits_text3.text = "";

			Apple_full_Text.text = "";
			Banana_full_Text.text = "";
			Grape_full_Text.text = "";
		}
		else
		{
			clear_text.text = "Clear !";
			Invoke("Next1", 2f);
		}

		// The number range widens with level: levels 0-2 draw One to Three, 3-5 One to Five, 6-8
		// One to Nine.
		if (Game_Select.GameMode == 2)
		{
			List<int> order_numbers = new List<int>();
			for (int i = 0; i < stage_level + 1; i++)
			{
				if (stage_level < 3)
				{
					int z = Random.Range(0, 3);
					num_stage[i] = num_name2[z];
					order_numbers.Add(z);
					Debug.Log(num_stage[i]);
				}
				else if (stage_level < 6)
				{
					int z = Random.Range(0, 5);
					num_stage[i] = num_name2[z];
					order_numbers.Add(z);
					Debug.Log(num_stage[i]);
				}
				else if (stage_level < 9)
				{
					int z = Random.Range(0, 9);
					num_stage[i] = num_name2[z];
					order_numbers.Add(z);
					Debug.Log(num_stage[i]);
				}
			}
			Set_NextNumberBall(element);
			Display_TakeOder(order_numbers.ToArray());
		}
		else if (stage_level < Dic_List.Count)
		{
			//次のステージ設定
			dic = Dic_List[stage_level];
			dic_Q = new Dictionary<string, int>(Dic_List[stage_level]);
		}
	}

	//スコア３・６だったらヒートマップ作製
	public void Next1()
	{
		//ステージクリア非表示
		clear_text.text = "";
		Button_Rule.start = false;

		// After the third and sixth clears a heat map is shown for 5 seconds before Next2 goes on.
		if (stage_level == 3 || stage_level == 6)
        {
			//ヒートマップ作製
			FindObjectOfType<GazeView>().HeatMapCreating();

			//5秒後にヒートマップを閉じる
			Invoke("Next2", 5.0f);
		}
        else
		{
			//ステージ表示
			Invoke("Stage_Open", 0.5f);
			Button_Rule.start = true;
		}
	}

	/// <summary>
	/// Hides the heat map and line canvases, starts gaze tracking again and then reopens the stage
	/// screen as Next1 does.
	/// </summary>
	public void Next2()
	{
		//ヒートマップキャンバス非表示（描画はそのまま)
		GazeView gaze = FindObjectOfType<GazeView>();
		gaze.hm_canvas.SetActive(false);
		gaze.line_canvas.SetActive(false);
		//視線計測を再開（削除した後、改めて作成し直す上に、非表示化したせいでstartが動いてないから）
		gaze.Start();

		//ステージ表示
		Invoke("Stage_Open", 0.5f);
		Button_Rule.start = true;
	}

	//ミス！
	public void Miss()
	{
		miss -= 1;
		truck[miss].SetActive(false);
		img.color = new Color(0.8f, 0f, 0f, 0.5f);
		//効果音（ネガティブ）
		Failure_SE.PlayOneShot(Failure_SE.clip);
	}
}
