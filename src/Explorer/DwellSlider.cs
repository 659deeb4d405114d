/*
 * Loads a scene once the pointer has rested on this object long enough. Update raises delta by
 * frame time while the pointer is inside and lowers it while outside, clamps it to 0..1.5, and
 * shows it on the slider. When the slider is full, it plays the decision sound through the scene's
 * ButtonSound and loads the scene named after mode, so the enum names must match scene names.
 * Pointer enter and exit set OnMouce and play the select sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Explorer{
    public class DwellSlider : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        enum SceneMode{
            NomalMode,
            DarknessMode,
        }
        [SerializeField] SceneMode mode;
        [SerializeField] Slider slider;
        float delta;
        bool OnMouce;
        TitleManager TitleManager;
        ButtonSound buttonSound;
        // Start is called before the first frame update
        void Start()
        {
           OnMouce = false;
           slider.maxValue = 1.5f;
           slider.value = 0;
           delta = 0;
           this.TitleManager = FindObjectOfType<TitleManager>();
           buttonSound = FindObjectOfType<ButtonSound>();
        }

        // Update is called once per frame
        void Update()
        {
            if (OnMouce)
            {
                delta += Time.deltaTime;
            }
            else if (!OnMouce)
            {
                delta -= Time.deltaTime;
            }
            // With maxValue 1.5, hovering for 1.5 seconds fills the slider, while leaving at 1.0
            // drains it back to 0 in another 1.0 second.
            delta = Mathf.Clamp(delta, 0, slider.maxValue);
            slider.value = delta;
            if(slider.value == slider.maxValue)
            {
               buttonSound.SoundDecisionSE();
                SceneManager.LoadScene(mode.ToString());

                delta = 0;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
           
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            buttonSound.SoundSelectSE();
            OnMouce = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Debug.Log("Play");
            OnMouce = false;
            buttonSound.SoundSelectSE();
        }
    }
}
