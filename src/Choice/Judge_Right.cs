/*
 * Makes one answer card respond to a click or to a dwell, where the pointer stays on the card for
 * Setting_Manager.Dwell_Time seconds while a circle fills. A selected audio file is played while
 * the card blinks. For image and video files, a PNG thumbnail is taken into Byte_Thumbnail, the
 * current question's answer count is raised, and the result is reported as right or wrong to
 * Answer_Controller and Selection_Record. Every frame, Update shows the outlines and centres the
 * text whenever the card is not selectable.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.EventSystems;
using System;

namespace Choice
{
    public class Judge_Right : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]
        Image Dwell_Circle;

        SetImage_PlayScene setImage;
        public string Image_Path { get; set; }

        /// <summary>
        /// Set on enter and cleared on exit and on click. Dwell keeps running only while it is
        /// true.
        /// </summary>
        private bool Is_OnMouce;
        public bool Is_Right { get; set; }

        public bool Selectable { get; set; }

        Selection_Record record;
        RawImage this_rawImage;
        VideoPlayer videoPlayer;
        byte[] Byte_Thumbnail;
        AudioSource audioSource;

        [SerializeField]
        GameObject outline_Object;
        UnityEngine.UI.Outline[] outlines;

        Text thisCard_Text;
        private Answer_Controller answer_Controller;



        // Start is called before the first frame update
        void Start()
        {
            // Expects the card's second child to hold the Text label.
            thisCard_Text = this.gameObject.transform.GetChild(1).GetComponent<Text>();
            setImage = FindObjectOfType<SetImage_PlayScene>();
            record = FindObjectOfType<Selection_Record>();
            this_rawImage = GetComponent<RawImage>();
            videoPlayer = GetComponent<VideoPlayer>();
            audioSource = GetComponent<AudioSource>();
            answer_Controller = FindObjectOfType<Answer_Controller>();
            outlines = outline_Object.GetComponents<UnityEngine.UI.Outline>();
        }
        // Update is called once per frame
        void Update()
        {
            // Runs every frame, so Selectable changes made elsewhere show up on the next frame.
            Display_Outline(!Selectable);
        }

        void Display_Outline(bool value)
        {
            if (value)
            {
                thisCard_Text.alignment = TextAnchor.MiddleCenter;
            }
            else
            {
                thisCard_Text.alignment = TextAnchor.LowerCenter;
            }

            for (int n = 0; n < outlines.Length; n++)
            {
                outlines[n].enabled = value;
            }

        }

        /// <summary>
        /// Extensions are matched exactly against these lowercase lists. A file ending in ".PNG"
        /// therefore gets no thumbnail, but it is still counted and judged.
        /// </summary>
        private IEnumerator Correctness_Decision(string path, VideoPlayer player)
        {
            string[] image_exp = { ".png", ".jpeg", ".jpg", ".bmp" };
            string[] video_exp = { ".mov", ".mp4" };

            //Chack Image
            if ((image_exp).Contains(Path.GetExtension(path)))
            {
                Byte_Thumbnail = TextureToPng(this_rawImage.texture);
            }

            //Chack video
            else if ((video_exp).Contains(Path.GetExtension(path)))
            {
                // Seeks to the middle of the clip and waits frame by frame until the player has a
                // texture, then pauses and captures that frame; e.g. a 10 s video gives the frame
                // at 5 s.
                float half_Length = (float)(player.length / 2.0);
                player.time = half_Length;
                player.Play();

                while (player.texture == null)
                {
                    yield return null;
                }

                player.Pause();

                Byte_Thumbnail = TextureToPng(player.texture);

            }

            // Question_Number is one-based, so question 1 uses chunk 0. The count rises on every
            // pick, right or wrong.
            Answer_Result_Display.question_Chunks[setImage.Question_Number - 1].answer_Count++;

            if (Is_Right)
            {
                answer_Controller.Get_Right();
                record.Get_Correct(setImage.Question_Number - 1);
            }
            else
            {
                answer_Controller.Get_Misstake();
                record.Get_Incorrect(setImage.Question_Number - 1);
            }
        }

        private Texture PngToTexture(byte[] bytes)
        {
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(bytes);
            return texture;
        }

        /// <summary>
        /// Copies through a RenderTexture because ReadPixels reads from the active render target,
        /// which lets this work for a texture the CPU cannot read directly. The previously active
        /// target is restored before encoding.
        /// </summary>
        private byte[] TextureToPng(Texture texture)
        {
            int width = texture.width;
            int height = texture.height;

            Texture2D texture2D = new Texture2D(width, height, TextureFormat.RGBA32, false);
            RenderTexture currentTexture = RenderTexture.active;
            RenderTexture renderTexture = new RenderTexture(width, height, 32);

            Graphics.Blit(texture, renderTexture);

            RenderTexture.active = renderTexture;
            Rect textureRect = new Rect(0, 0, renderTexture.width, renderTexture.height);
            texture2D.ReadPixels(textureRect, 0, 0);
            texture2D.Apply();

            RenderTexture.active = currentTexture;

            // Both copies are needed only for the encoding.
            byte[] png = texture2D.EncodeToPNG();
            Destroy(renderTexture);
            Destroy(texture2D);
            return png;
        }

        IEnumerator Play_Sound(string path)
        {
            using (WWW www = new WWW("file:///" + path))
            {
                yield return www;
                audioSource.clip = www.GetAudioClip(true, false);
                audioSource.Play();
            }

            // Toggles the card image every 0.5 s while the clip plays, then leaves it visible.
            float span = 0.5f;
            float delta = 0;

            while (audioSource.isPlaying)
            {
                delta += Time.deltaTime;

                if (delta >= span)
                {
                    this_rawImage.enabled = (this_rawImage.enabled) ? false : true;
                    delta = 0;
                }

                yield return null;
            }

            this_rawImage.enabled = true;
        }

        void Select_ThisCard(string path)
        {
            string[] audio_exp = new string[] { ".mp3", ".ogg", ".wav", ".aiff", ".aif" };

            // Audio cards return here, so playing a sound never counts as an answer.
            if (audio_exp.Contains(Path.GetExtension(path)))
            {
                StartCoroutine(Play_Sound(path));
                return;
            }
            StartCoroutine(Correctness_Decision(path, videoPlayer));
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Selectable)
            {
                // Clearing Is_OnMouce stops a running Dwell on its next frame, so the dwell does
                // not select the card a second time.
                Dwell_Circle.fillAmount = 0;
                Is_OnMouce = false;
                Select_ThisCard(Image_Path);
            }
        }

        public void OnPointerEnter(PointerEventData data)
        {
            if (Selectable)
            {
                Is_OnMouce = true;
                // Each enter starts its own dwell timer.
                StartCoroutine(Dwell(Setting_Manager.Dwell_Time));
            }

        }

        public void OnPointerExit(PointerEventData data)
        {
            Is_OnMouce = false;
        }

        private IEnumerator Dwell(float dwell_time)
        {
            float delta = 0;

            while (Is_OnMouce)
            {
                delta += Time.deltaTime;
                // With a dwell time of 2 s, the circle is half full after 1 s and the card is
                // selected at 2 s.
                Dwell_Circle.fillAmount = delta / dwell_time;


                if (delta >= dwell_time)
                {
                    Dwell_Circle.fillAmount = 0;
                    Select_ThisCard(Image_Path);
                    yield break;
                }

                yield return null;
            }
            // Reached when the pointer leaves early: the circle is cleared and nothing is
            // selected.
            Dwell_Circle.fillAmount = 0;
        }
    }
}
