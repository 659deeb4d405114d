/*
 * Records which game mode the player picked and opens the scene for it. The choice is kept in the
 * static GameMode field and also saved under the key "Select", and Awake reads that saved value
 * back when the object loads. The number keys 0 to 2 (in Update) and each Click_ method do the
 * same steps in the same order: play the decision sound, set GameMode, save it, then load a scene.
 * Modes 0 to 2 all open "Fruits_catch", so in this code they differ only in the stored number.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class Game_Select : MonoBehaviour
{
    /// <summary>
    /// Being static, the value is not reset when the next scene loads.
    /// </summary>
    public static int GameMode;
    public AudioSource Decision_SE;     // シーンを移動する際のボタンのSE

    private void Awake()
    {
        // Reads the saved "Select" entry, or 0 when nothing has been saved yet, as on a first
        // launch.
        GameMode = BayatGames.SaveGameFree.SaveGame.Load<int>("Select",0);
    } 

     // Update is called once per frame
    void Update()
    {
        // Keys 0, 1 and 2 repeat Click_0, Click_1 and Click_2 exactly, so either way gives the
        // same mode and save.
        if(Input.GetKeyDown(KeyCode.Alpha0))
        {
            Decision_SE.PlayOneShot(Decision_SE.clip);
            GameMode = 0;
            // Saving before LoadScene keeps the choice stored for the next launch as well as in
            // the static field.
            BayatGames.SaveGameFree.SaveGame.Save("Select",GameMode);

            Debug.Log("GameMode : Fruits_Catch");
            SceneManager.LoadScene("Fruits_catch");
        }

        if(Input.GetKeyDown(KeyCode.Alpha1))
        {
            Decision_SE.PlayOneShot(Decision_SE.clip);
            GameMode = 1;
	        BayatGames.SaveGameFree.SaveGame.Save("Select",GameMode);

            Debug.Log("GameMode : Number");
            SceneManager.LoadScene("Fruits_catch");
        }

        if(Input.GetKeyDown(KeyCode.Alpha2))
        {
            Decision_SE.PlayOneShot(Decision_SE.clip);
            GameMode = 2;
	        BayatGames.SaveGameFree.SaveGame.Save("Select",GameMode);

            Debug.Log("GameMode : Order");
            SceneManager.LoadScene("Fruits_catch");
        }
    }

    // 通常モードに移動
    public void Click_0()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        GameMode = 0;
	    BayatGames.SaveGameFree.SaveGame.Save("Select",GameMode);

        Debug.Log("GameMode : Fruits_Catch");
        SceneManager.LoadScene("Fruits_catch");
    }

    // 数字数えモードに移動
    public void Click_1()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        GameMode = 1;
	    BayatGames.SaveGameFree.SaveGame.Save("Select",GameMode);

        Debug.Log("GameMode : Number");
        SceneManager.LoadScene("Fruits_catch");
    }

    // 順番モードに移動
    public void Click_2()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        GameMode = 2;
	    BayatGames.SaveGameFree.SaveGame.Save("Select",GameMode);

        Debug.Log("GameMode : Order");
        SceneManager.LoadScene("Fruits_catch");
    }

    // エクスプローラノーマルモードに移動
    public void Click_ExplorerNomal()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        // Modes 3 and 4 each open their own scene instead of "Fruits_catch".
        GameMode = 3;
        BayatGames.SaveGameFree.SaveGame.Save("Select",GameMode);

        Debug.Log("GameMode : Order");
        SceneManager.LoadScene("Explorer_NomalMode");
    }

    // エクスプローラダークネスモードに移動
    public void Click_ExplorerDarkness()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        GameMode = 4;
        BayatGames.SaveGameFree.SaveGame.Save("Select",GameMode);

        Debug.Log("GameMode : Order");
        SceneManager.LoadScene("DarknessMode");
    }

    // チョイスマニアに移動
    public void Click_Choice()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        GameMode = 4;
        BayatGames.SaveGameFree.SaveGame.Save("Select",GameMode);

        Debug.Log("GameMode : Order");
        SceneManager.LoadScene("ChoiceScene");
    }
}
