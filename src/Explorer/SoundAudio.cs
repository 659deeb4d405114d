using UnityEngine;
namespace Explorer{
    /// <summary>
    /// Se管理
    /// </summary>
    public class SoundAudio : MonoBehaviour
    {
        /// <summary>
        /// One AudioSource plays every effect; PlayOneShot lets the sounds overlap.
        /// </summary>
        AudioSource audioSource;
        [SerializeField] AudioClip DwellSE;
        [SerializeField] AudioClip FoundSE;
        // Start is called before the first frame update
        void Start()
        {
            audioSource = GetComponent<AudioSource>();
        }

        // Update is called once per frame
        void Update()
        {

        }
        public void PlayDwellSE()
        {
            audioSource.PlayOneShot(DwellSE);
        }
        public void PlayFoundSE()
        {
            audioSource.PlayOneShot(FoundSE);
        }
        public void Play(AudioClip clip)
        {
            audioSource.PlayOneShot(clip);
        }
    }

}
