/*
 * Plays this object's sound once, a set delay after its particle system is first seen playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Explorer
{
    public class Burst : MonoBehaviour
    {

        bool First;
        ParticleSystem ps;

        [SerializeField]
        float waiteTime;
        void Start()
        {
            ps = GetComponent<ParticleSystem>();
            First = true;
        }

        // Update is called once per frame
        void Update()
        {
            // StartCoroutine runs Action up to its first yield at once, so First is already false
            // before the next frame and only one coroutine starts.
            if (ps.isPlaying && First) StartCoroutine(Action(waiteTime));
        }

        IEnumerator Action(float time)
        {
            First = false;
            yield return new WaitForSeconds(time);
            GetComponent<AudioSource>().Play();
        }
    }
}
