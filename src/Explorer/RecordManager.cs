/*
 * Keeps the last cleared time for each game mode in SaveGame storage, and when a new time arrives
 * it shows the difference and stores the new time.
 */
using BayatGames.SaveGameFree;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Explorer
{
    public class RecordManager : MonoBehaviour
    {
        [SerializeField] Text differenceText;

        string now_scene;
        public float DifferenceSeconds { get; private set; }
        public float last_time { get; private set; }
        void Start()
        {
            // Only NomalMode (also loaded as Explorer_NomalMode) and DarknessMode load or save a last
            // time. In other scenes last_time stays 0 and nothing is stored.
            now_scene = SceneManager.GetActiveScene().name; //今のシーン名を取得
            switch (now_scene)
            {
                case ("NomalMode"):
                case ("Explorer_NomalMode"):
                    last_time = SaveGame.Load<float>("NomalMode_LastTime");
                    break;

                case ("DarknessMode"):
                    last_time = SaveGame.Load<float>("DarknessMode_LastTime");
                    break;
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// The last_time parameter hides the property of the same name, so the difference uses
        /// whatever value the caller passes.
        /// </summary>
        public void Differencial_Calculation(float last_time, float now_time)
        {
            float difference = now_time - last_time;
            DifferenceSeconds = difference;
            // Negative values already carry a minus sign, so only gains get "+": 40.0 after 35.5
            // shows "+4.5s", 35.5 after 40.0 shows "-4.5s", and equal times show "0.0s".
            if (difference > 0) { differenceText.text = "+" + difference.ToString("n1") + "s"; }
            else { differenceText.text = difference.ToString("n1") + "s"; }

            // Runs after the difference is shown, so the stored value becomes the baseline for the
            // next clear.
            switch (now_scene)
            {
                case ("NomalMode"):
                case ("Explorer_NomalMode"):
                    SaveGame.Save<float>("NomalMode_LastTime", now_time);
                    break;

                case ("DarknessMode"):
                    SaveGame.Save<float>("DarknessMode_LastTime", now_time);
                    break;
            }
        }
    }
}
