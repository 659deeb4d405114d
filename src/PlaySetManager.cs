/*
 * Keeps the chosen play set as a saved, zero-based index. Start loads it into the dropdown.
 * Select_PlaySet reads the dropdown caption, saves the choice through SaveGame and plays a select
 * sound.
 */
using UnityEngine;
using BayatGames.SaveGameFree;
using TMPro;

public class PlaySetManager : MonoBehaviour
{
    [SerializeField] TMP_Dropdown dropdown;
    AudioSource audioSource;
    [SerializeField] AudioClip SE_Select;

    public static int Play_Set { get; set; }

    // Start is called before the first frame update
    void Start()
    {

        Play_Set = SaveGame.Load<int>("Play_Set", 0);
        // The saved number is used directly as the dropdown index, so the options must be in set
        // order.
        dropdown.value = Play_Set;

        audioSource = GameObject.Find("SE_AudioObject").GetComponent<AudioSource>();

    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public static void Set_Playset(int value)
    {
        Play_Set = value;
        SaveGame.Save("Play_Set", Play_Set);
    }


    public void Select_PlaySet()
    {
      string caption = dropdown.captionText.text;
      // The last two characters of the caption must be digits. For example, a caption ending in
      // "03" is stored as index 2. A caption shorter than two characters, or one ending in
      // non-digits, throws.
      Set_Playset(int.Parse(caption.Substring(caption.Length - 2)) - 1);
      Debug.Log("オブジェクト名" + this.gameObject.name);

      audioSource.PlayOneShot(SE_Select);
    }
}
