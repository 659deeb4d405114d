/*
 * Slides the object's local x back and forth around its starting position, in a coroutine that
 * never ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HoppingArrow : MonoBehaviour
{
    RectTransform rt;
    void Start()
    {
        rt = GetComponent<RectTransform>();
        StartCoroutine(Hopping_Coroutine());

    }

    IEnumerator Hopping_Coroutine()
    {
        Vector3 pos = this.transform.localPosition;
        // The offset runs from +20 at time 0 to -20 at time 1, then snaps back to +20 when time
        // resets.
        AnimationCurve anim = new AnimationCurve(new Keyframe[] { new Keyframe(0.0f, 20.0f), new Keyframe(1.0f, -20.0f) });
        float time = 0;
        while (true)
        {
            time += Time.deltaTime;
            this.transform.localPosition = new Vector3(pos.x + anim.Evaluate(time), pos.y, pos.z);
            if (time > 1.0f)
                time = 0;
            yield return null;
        }
    }

}
