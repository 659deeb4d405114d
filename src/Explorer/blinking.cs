/*
 * Hides or flashes this object's renderer according to intervalMode: 0 keeps it hidden, 1 toggles
 * it every second and 2 every 0.3 seconds, with an optional sound each time it appears.
 */
using UnityEngine;

namespace Explorer
{
    public class blinking : MonoBehaviour
    {

        [SerializeField] bool HasSE;
        [SerializeField] AudioClip SEClip;
        AudioSource audioSource;
        float nextTime;

        public int intervalMode;
        // Start is called before the first frame update
        Renderer renderer;
        void Start()
        {
            renderer = GetComponent<Renderer>();
            // intervalMode is public, so other code can change it after Start resets it to 0.
            intervalMode = 0;

            if (HasSE)
            {
                audioSource = GetComponent<AudioSource>();
            }
        }

        float delta;
        // Update is called once per frame
        void Update()
        {
            switch (intervalMode)
            {
                case 0:
                    renderer.enabled = false;
                    break;

                case 1:
                    delta += Time.deltaTime;
                    // nextTime starts at 0, so the first toggle happens on the first frame in a
                    // flashing mode; delta and nextTime carry over between modes and do not
                    // advance in mode 0.
                    if (delta > nextTime)
                    {
                        renderer.enabled = (!renderer.enabled);
                        nextTime = nextTime + 1; // カウントアップはスキップしない。
                        // The sound plays only on the toggle from hidden to visible.
                        if (HasSE && renderer.enabled) audioSource.PlayOneShot(SEClip);
                    }
                    break;


                case 2:
                    delta += Time.deltaTime;
                    if (delta > nextTime)
                    {
                        renderer.enabled = (!renderer.enabled);
                        // Toggles fall once delta passes 0, 0.3, 0.6 seconds and so on, with at
                        // most one toggle per frame.
                        nextTime = nextTime + 0.3f; // カウントアップはスキップしない。
                        if (HasSE && renderer.enabled) audioSource.PlayOneShot(SEClip);
                    }
                    break;
                default:
                    break;

            }
        }
    }
}
