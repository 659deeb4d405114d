using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Opens and closes the edit canvas; the canvas starts hidden.
/// </summary>
public class GameManager : MonoBehaviour
{
	private AudioSource audioSource;
	/// <summary>
	/// The open and close buttons' sound, assigned in the scene.
	/// </summary>
	[SerializeField] private AudioClip ButtonSE;
	[SerializeField] private Button Edit_OpenButton;
	[SerializeField] private Button Edit_CloseButton;
	[SerializeField] private Canvas Edit_Canvas;

    // Start is called before the first frame update
    void Start()
    {
        this.audioSource = this.GetComponent<AudioSource>();
		// Disabling the Canvas component hides it while its object stays active.
		this.Edit_Canvas.enabled = false;

		AddEvenet();        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	private void AddEvenet()
    {
		Edit_OpenButton.onClick.AddListener(() => {audioSource.PlayOneShot(ButtonSE); Controll_Canvas(Edit_Canvas, true);});
		Edit_CloseButton.onClick.AddListener(() => {audioSource.PlayOneShot(ButtonSE); Controll_Canvas(Edit_Canvas, false);});
    }

	private void Controll_Canvas(Canvas target_canvas, bool do_open)
	{
		target_canvas.enabled = do_open;
	}
}
