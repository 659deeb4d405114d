using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Explorer
{
    public class Load_Image : MonoBehaviour
    {
        private Texture texture;
        private Material material;
        private Vector3 first_size;
        [SerializeField]
        GameObject paste_Object;

        private void Start()
        {
            string shader_name = "Legacy Shaders/Diffuse";
            material = new Material(Shader.Find(shader_name));
            first_size = paste_Object.transform.localScale;
        }
        public void Set_Image(string path) { StartCoroutine(Connect(path)); }

        public void Set_Image(string[] paths)
        {
            // The upper bound is exclusive, so every path can be picked. An empty array throws
            // when indexed.
            int index = Random.Range(0, paths.Length);
            Debug.Log(index);
            StartCoroutine(Connect(paths[index]));
        }

        IEnumerator Connect(string path)
        {
            UnityWebRequest www = UnityWebRequestTexture.GetTexture(path);

            yield return www.SendWebRequest();

            // On failure the error is only logged and the object keeps its current material.
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                // Every load reuses the same material, so a later load replaces the earlier
                // texture, which is destroyed.
                if (texture != null) Destroy(texture);
                texture = ((DownloadHandlerTexture)www.downloadHandler).texture;
                material.SetTexture("_MainTex", texture);

                //画像を貼るオブジェクトの大きさをに比率を固定してテクスチャにあわせる。
                Change_Size(texture);

                paste_Object.GetComponent<Renderer>().material = material;
            }
            www.Dispose();
        }

        private void Change_Size(Texture tex)
        {
            // The first scale's longer side is kept and the other is shrunk to match the image. A
            // 600×800 image (ratio 1.33) with scale y 1 gives x 0.75. An 800×600 image with x 1
            // gives y 0.75.
            float height_per_width = (float)tex.height / (float)tex.width;
            var obj_size = first_size;

            if (height_per_width > 1)
            {
                obj_size.x = obj_size.y / height_per_width;
            }
            else
            {
                obj_size.y = obj_size.x * height_per_width;
            }

            paste_Object.transform.localScale = obj_size;

        }
    }
}
