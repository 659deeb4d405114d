using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A pie chart of radially filled Images: segment i covers value i's share of the total, starting
/// where segment i-1 ends, and grows to it over Duration seconds.
/// </summary>
public class PieChart : MonoBehaviour
{
    [SerializeField] Image[] segments;
    [SerializeField] float Duration = 0.5f;

    public void SetPieChartAnimation(float[] values)
    {
        StopAllCoroutines();
        StartCoroutine(Grow(values));
    }

    IEnumerator Grow(float[] values)
    {
        float total = values.Sum();
        for (float t = 0; ; t += Time.deltaTime)
        {
            float k = Mathf.Clamp01(t / Duration), start = 0;
            for (int i = 0; i < segments.Length; i++)
            {
                float share = i < values.Length && total > 0 ? values[i] / total : 0;
                segments[i].type = Image.Type.Filled;
                segments[i].fillMethod = Image.FillMethod.Radial360;
                segments[i].fillAmount = share * k;
                // Clockwise fill, so each segment is turned back by the shares before it.
                segments[i].transform.localRotation = Quaternion.Euler(0, 0, -360 * start * k);
                start += share;
            }
            if (k >= 1) yield break;
            yield return null;
        }
    }
}
