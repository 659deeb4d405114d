/*
 * Lets the player pick a sound file for each dropdown and saves the picks as one comma-separated
 * line of full paths. Start loads or creates the save file, lists the audio files in the selection
 * folder and fills every dropdown with the same file names. It then selects each saved path and
 * wires up the listen buttons and dropdown changes. Index 0 of Paths_Sound is always the empty
 * entry, shown as "Null" and meaning no sound.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class SaveProcess_Audio : MonoBehaviour
{
	[SerializeField] private Dropdown[] sound_Dropdown;
	/// <summary>
	/// Both paths are appended to Application.dataPath, so "/../" places them beside that folder
	/// rather than inside it.
	/// </summary>
	private string Path_Savefile = "/../YOUR_RESOURCES/SaveData/AudioData.csv";
	private string Path_Folder = "/../YOUR_RESOURCES/Selection/";
	private string[] Paths_Sound;
	private string[] Registrat_Sounds;
	private AudioSource audioSource;
	[SerializeField] private Button[] Listen_Button;

	private void Start()
	{
		this.audioSource = this.GetComponent<AudioSource>();
		// セーブデータのロード
		try
		{
			// A missing, unreadable or empty file sends control to the catch block, which recreates
			// the file with ten empty entries; the file is closed first.
			using (FileStream fileStream =  new FileStream(Application.dataPath + Path_Savefile, FileMode.Open, FileAccess.Read))
			using (StreamReader streamReader = new StreamReader(fileStream))
			{
				string read_one_line = streamReader.ReadLine();
				// Set_Dropdown indexes these entries by dropdown position, so the line needs at
				// least as many entries as there are dropdowns.
				Registrat_Sounds = read_one_line.Split(',');
				streamReader.Close();
				fileStream.Close();
			}
		}
		catch
		{
			// ファイルが無いときの処理
			string[] new_write_string = new string[10];
			for (int i = 0; i < new_write_string.Length; i++)
			{
				new_write_string[i] = "";
			}
            FileStream fileStream = new FileStream(Application.dataPath + Path_Savefile, FileMode.Create, FileAccess.Write);
            StreamWriter streamWriter = new StreamWriter(fileStream);
            // Joining ten empty strings writes nine commas, which split back into ten empty
            // entries.
            streamWriter.WriteLine(string.Join(",", new_write_string));
            streamWriter.Close();
            fileStream.Close();
			Registrat_Sounds = new_write_string;
		}

		// ファイルパスの取得と反映
		Paths_Sound = Get_File(Application.dataPath + Path_Folder, new string[] {"*.mp3", "*.mov", "*.ogg"});
		Set_Option(Paths_Sound);

		// ドロップダウンの値のセット
		Set_Dropdown(Paths_Sound, Registrat_Sounds);

		// リスンボタンにリスンイベントを登録
		for (int i = 0; i < Listen_Button.Length; i++)
		{
			int local_num = i;
			// local_num copies i so each lambda keeps its own index; capturing i would leave every
			// button reading the loop's final value. Button i plays dropdown i.
			Listen_Button[i].onClick.AddListener(() => {this.StartCoroutine(Listening(sound_Dropdown[local_num]));});
		}

		// ドロップダウンの変更を検知
		for (int i = 0; i < sound_Dropdown.Length; i++)
		{
			int local_num = i;
			// Registered after Set_Dropdown so that selecting the saved entries does not rewrite
			// the file.
			sound_Dropdown[i].onValueChanged.AddListener((a) => {Select_Option(local_num);});
		}
	}

	void Update()
	{
		
	}

	// ドロップダウンの変更による処理
	private void Select_Option(int question_num)
    {
		// Choosing index 0 stores the empty entry, so that slot is saved as no sound.
		string selected_file = Paths_Sound[sound_Dropdown[question_num].value];
		Registrat_Sounds[question_num] = selected_file;
		StreamWriter streamWriter = new StreamWriter(Application.dataPath + Path_Savefile, false);
		streamWriter.WriteLine(string.Join(",", Registrat_Sounds));
		streamWriter.Close();
    }

	// ドロップダウンの選択肢をファイル名で登録
	private void Set_Option(string[] options)
    {
		for (int i = 0; i < sound_Dropdown.Length; i++)
		{
			sound_Dropdown[i].ClearOptions();
			for (int j = 0; j < options.Length; j++)
			{
				if(options[j] == "")
				{
					sound_Dropdown[i].options.Add(new Dropdown.OptionData(){text="Null"});
				}
				else
				{
					sound_Dropdown[i].options.Add(new Dropdown.OptionData(){text=Path.GetFileName(options[j])});
				}
			}
		}
    }

	private void Set_Dropdown(string[] all_option, string[] load_data)
    {
		for (int i = 0; i < sound_Dropdown.Length; i++)
		{
			// Example: a saved path no longer in the folder gives -1 and falls back to 0, "Null".
			int select_value = System.Array.IndexOf(all_option, load_data[i]);
			if(select_value >= 0)
			{
				sound_Dropdown[i].value = select_value;
			}
			else
			{
				sound_Dropdown[i].value = 0;
			}
			// Set directly because assigning a value equal to the current one does not refresh the
			// caption, which would otherwise keep its text from before ClearOptions.
			sound_Dropdown[i].captionText.text = sound_Dropdown[i].options[sound_Dropdown[i].value].text;
		}
    }

	// ファイルパスの取得
    string[] Get_File(string path, string[] file_types)
    {
		List<string> all_files = new List<string>();
		all_files.Add("");
		foreach(string file_type in file_types)
		{
			all_files.AddRange(Directory.GetFiles(path, file_type));
		}
		return all_files.ToArray();
    }

	// リスナー検知
	public IEnumerator Listening(Dropdown dropdown)
	{
		int selected_num = dropdown.value;
		if(selected_num == 0)
			yield break;

		string target_sound = Paths_Sound[selected_num];
		using (var www = new WWW("file:///" + target_sound))
		{
			// The whole file is loaded before the clip is made, so the clip outlives the request.
			yield return www;
			AudioClip audioClip = www.GetAudioClip(true, false);
			audioSource.PlayOneShot(audioClip);
		}
	}

}
