/*
 * Runs a warning dialog with two dwell buttons, OK and Exit. Start wires each button to its own
 * coroutine, and each button needs a Slider at child index 1. The coroutine fills the slider while
 * the pointer rests on the button. When the slider is full it runs the button's action once: OK
 * closes the canvas and Exit quits the app.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class DontFileFound : MonoBehaviour
{
    [SerializeField] Canvas Warning_Canvas;
    [SerializeField] AudioSource Decision_AudioSouce;
    [SerializeField] AudioClip se_OpenCanvas;

    private EventTrigger ok_Trigger;
    private EventTrigger exit_Trigger;

    private Slider ok_Slider;
    private Slider exit_Slider;

    //滞留決定用デリゲート
    private delegate void Del();
    [SerializeField] GameObject OK;
    [SerializeField] GameObject Exit;

    void Start()
    {
        ok_Trigger = OK.GetComponent<EventTrigger>();
        exit_Trigger = Exit.GetComponent<EventTrigger>();

        // The Slider must be the second child of each button. It shows the dwell progress.
        ok_Slider = OK.transform.GetChild(1).GetComponent<Slider>();
        exit_Slider = Exit.transform.GetChild(1).GetComponent<Slider>();

        StartCoroutine(Dwell_Coroutine(ok_Slider, Close_Canvas, ok_Trigger  ));
        StartCoroutine(Dwell_Coroutine( exit_Slider, Exit_App , exit_Trigger ));
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Open_WarningCanvas()
    {
        Warning_Canvas.enabled = true;

        Decision_AudioSouce.PlayOneShot(se_OpenCanvas);
    }

    public void Close_Canvas()
    {
        Warning_Canvas.enabled = false;

        // Play() plays the clip already assigned to the AudioSource, not se_OpenCanvas.
        Decision_AudioSouce.Play();
    }

    public void Exit_App()
    {
        Application.Quit();
    }


    private IEnumerator Dwell_Coroutine(Slider slider, Del invoke_process, EventTrigger trigger)
    {

        float delta_time = 0;
        // The pointer must stay over a button for 1.2 seconds before it fires.
        float dwell_time = 1.2f;
        bool on_mouce = false;

        slider.maxValue = dwell_time;

        //エントリーの設定
        EventTrigger.Entry alwaysEnter = new EventTrigger.Entry();
        alwaysEnter.eventID = EventTriggerType.PointerEnter;
        alwaysEnter.callback.AddListener((eventData) => { on_mouce = true; });

        EventTrigger.Entry alwaysExit = new EventTrigger.Entry();
        alwaysExit.eventID = EventTriggerType.PointerExit;
        alwaysExit.callback.AddListener((eventData) => { on_mouce = false; });

        EventTrigger.Entry alwaysClick = new EventTrigger.Entry();
        alwaysClick.eventID = EventTriggerType.PointerClick;
        // A click skips the wait by setting the timer to full, so the action runs on the next loop
        // pass.
        alwaysClick.callback.AddListener((eventData) => { delta_time = dwell_time; });

        trigger.triggers.Add(alwaysEnter);
        trigger.triggers.Add(alwaysExit);
        trigger.triggers.Add(alwaysClick);


        while (true)
        {
            if (on_mouce)
            {
                delta_time += Time.deltaTime;
            }
            else
            {
                // Leaving the button drains the progress instead of resetting it. For example, 0.8
                // s of hover and then 0.3 s away leaves 0.5.
                delta_time -= Time.deltaTime;
            }

            delta_time = Mathf.Clamp(delta_time, 0, dwell_time);
            slider.value = delta_time;

            // An exact float comparison works here because Clamp returns dwell_time itself
            // whenever the timer goes past it.
            if (delta_time == dwell_time)
            {
                invoke_process();
                // The coroutine ends after one activation, so each button fires at most once. The
                // listeners it added stay on the trigger.
                yield break;
            }
            yield return null;
        }




    }



}
