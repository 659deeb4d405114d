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
        AudioSource audioSources;
        [SerializeField] AudioClip DwellSE;
        [SerializeField] AudioClip FoundSE;
        // Start is called before the first frame update
        void Start()
        {
            audioSources = GetComponent<AudioSource>();
        }

        // Update is called once per frame
        void Update()
        {

        }
        public void PlayDwellSE()
        {
            audioSources.PlayOneShot(DwellSE);
        }
        public void PlayFoundSE()
        {
            audioSources.PlayOneShot(FoundSE);
        }
        public void Play(AudioClip clip)
        {
            audioSources.PlayOneShot(clip);
        }
    }

}
