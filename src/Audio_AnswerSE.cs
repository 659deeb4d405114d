using UnityEngine;

public class Audio_AnswerSE : MonoBehaviour
{
    private AudioSource audioSource;
    [SerializeField]
    public AudioClip SE_GetRight;
    [SerializeField]
    public AudioClip SE_GetNoRight;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = this.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Play(AudioClip se)
    {
        audioSource.PlayOneShot(se);
    }


}
