/*
 * Pops its object's scale up from zero past full size and back to 1 when StartAnima is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Explorer
{
    public class ClearText : MonoBehaviour
    {
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void StartAnima()
        {
            StartCoroutine(Animation());
        }

        IEnumerator Animation()
        {
            float time = 1f;
            AnimationCurve anima1 = new AnimationCurve
                (new Keyframe(0, 0), new Keyframe(time * 2 / 3, 1.2f));

            AnimationCurve anima2 = new AnimationCurve
                (new Keyframe(0, 1.2f), new Keyframe(time * 1 / 3, 1));

            float delta = 0;
            Vector3 scale;
            do
            {
                delta += Time.deltaTime;
                // Only x and y come from the curve; the two-argument Vector3 leaves z at 0.
                scale = new Vector3(anima1.Evaluate(delta), anima1.Evaluate(delta));
                transform.localScale = scale;
                yield return null;
            } while (delta < time * 2 / 3);
            delta = 0;
            do
            {
                delta += Time.deltaTime;
                // The second curve ends at 1/3 s, so for the rest of this stage Evaluate returns
                // its last key and the scale rests at 1.
                scale = new Vector3(anima2.Evaluate(delta), anima2.Evaluate(delta));
                transform.localScale = scale;
                yield return null;
            } while (delta < time * 2 / 3);
        }
    }
}
