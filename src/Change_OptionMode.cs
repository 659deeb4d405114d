/*
 * Switches between a game options panel and an images options panel. Set_Game and Set_Images only
 * record the mode. Update applies it every frame, activating the chosen panel with a black button
 * and hiding the other with a grey one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Change_OptionMode : MonoBehaviour
{
	[SerializeField] private GameObject Panel_GameOption;
	[SerializeField] private Image Button_Game;
	[SerializeField] private GameObject Panel_ImagesOption;
	[SerializeField] private Image Button_Images;
	/// <summary>
	/// Defaults to Game, the first enum value, so the game panel shows until Set_Images is called.
	/// </summary>
	private OptionMode optionMode;
	private enum OptionMode
	{
		Game,
		Images,
	}

    void Start()
    {
        
    }

    void Update()
    {
        Display_Game(optionMode == OptionMode.Game);
		Display_Images(optionMode == OptionMode.Images);
    }

	public void Set_Game()
	{
		optionMode = OptionMode.Game;
	}

	public void Set_Images()
	{
		optionMode = OptionMode.Images;
	}

	private void Display_Game(bool flag)
	{
		if(flag)
		{
			Panel_GameOption.SetActive(true);
			Button_Game.color = Color.black;
		}
		else
		{
			Panel_GameOption.SetActive(false);
			Button_Game.color = Color.gray;
		}
	}

	private void Display_Images(bool flag)
	{
		if(flag)
		{
			Panel_ImagesOption.SetActive(true);
			Button_Images.color = Color.black;
		}
		else
		{
			Panel_ImagesOption.SetActive(false);
			Button_Images.color = Color.grey;
		}
	}
}
