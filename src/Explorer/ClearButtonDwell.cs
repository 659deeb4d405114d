/*
 * Turns pointer hover into a selection: time over the button fills a slider, time away drains it,
 * and reaching 1.5 seconds latches Select.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Explorer
{
    public class ClearButtonDwell : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private Slider slider;
        public bool Select { get; private set; }
        ButtonSound buttonSound;

        public bool OnMouce { get; private set; }
        float delta;

        private void Start()
        {
            buttonSound = FindObjectOfType<ButtonSound>();
            delta = 0;
            slider.maxValue = 1.5f;
        }

        private void Update()
        {
            if (OnMouce)
            {
                delta += Time.deltaTime;
            }
            else if (!OnMouce)
            {
                delta -= Time.deltaTime;
            }

            // Keeps the dwell between 0 and 1.5 seconds; for example, 1 s over the button and then
            // 0.4 s away leaves 0.6 s.
            delta = Mathf.Clamp(delta, 0, slider.maxValue);

            slider.value = delta;
            if (delta >= slider.maxValue)
            {
                // Select is never reset here, so once true it stays true.
                Select = true;
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // The same sound plays on entering and on leaving.
            buttonSound.SoundSelectSE();
            OnMouce = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            buttonSound.SoundSelectSE();
            OnMouce = false;
        }
    }
}
