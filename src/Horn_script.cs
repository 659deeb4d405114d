/*
 * Plays an engine sound on wake if CatchObject_Button.tb is set, and a horn when something
 * collides with this object.
 */
using UnityEngine;

public class Horn_script : MonoBehaviour
{
    public AudioSource Horn_SE;
    public AudioSource Engine_SE;
    float time;

    void Awake()
    {
        time = 0;

        if (CatchObject_Button.tb)
        {
            Engine_SE.PlayOneShot(Engine_SE.clip);
        }
    }
    private void Update()
    {
        time += Time.deltaTime;
    }
    public void OnCollisionEnter(Collision Object)
    {
        // The horn sounds at most once per three seconds of frame time accumulated by Update.
        if (time >= 3)
        {
            Horn_SE.PlayOneShot(Horn_SE.clip);
            time = 0;
        }
    }
}
