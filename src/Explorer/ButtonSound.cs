using UnityEngine;
using UnityEngine.UI;

namespace Explorer{
    public class ButtonSound : MonoBehaviour
    {
        public bool PlayingSE;
        [SerializeField] AudioClip DecisionSE;
    	[SerializeField] AudioClip SelectSE;
    	AudioSource audioSource;
        // Start is called before the first frame update
        void Start()
        {
        	audioSource = GetComponent<AudioSource>();
        }

        // Update is called once per frame
        void Update()
        {
            // Mirrors the source's isPlaying state each frame for other scripts to read.
            PlayingSE = audioSource.isPlaying;
        }
        public void SoundDecisionSE()
        {
        	audioSource.PlayOneShot(DecisionSE);
        }
        public void SoundSelectSE()
        {
        	audioSource.PlayOneShot(SelectSE);
        }
    }
}
