/*
 * Makes this object's material pulse red at a rate set by the scene's SensorController. Update
 * turns SensorStrenge into a sine-based value in alphe_Sin. A coroutine started in Start copies
 * that value into the material's red channel every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Animations;
namespace Explorer{
    public class PanelController : MonoBehaviour
    {
        float alphe_Sin;
        Renderer _renderer;
        SensorController sensor;
        // Start is called before the first frame update
        void Start()
        {
            _renderer = GetComponent<Renderer>();
            StartCoroutine(ColorCoroutine());
            alphe_Sin = 0;
            sensor = FindObjectOfType<SensorController>();
        }

        // Update is called once per frame
        void Update()
        {
            if(sensor.SensorStrenge > 0)
            {
                // The sine of pi*s*t/2, scaled into 0..1, has a period of 4/s seconds, so strength
                // 2 gives a two-second cycle and strength 4 a one-second cycle.
                alphe_Sin = Mathf.Sin(Mathf.PI * sensor.SensorStrenge * Time.time / 2) / 2 + 0.5f;
            }
            else
            {
                alphe_Sin = 0;
            }            
            
        }
        IEnumerator ColorCoroutine()
        {
            while(true)
            {
                Color color = _renderer.material.color;//マテリアルの色情報を取得。
                color.r = alphe_Sin;
                _renderer.material.color = color; //色を更新する
                yield return null;
            }
        }
    }
    
}
