/*
 * Measures how long the pointer stays over a panel and how far it travels there. The dwell time
 * and path length stay hidden until DiplayText_Dwelltime_Distance shows them. Counting happens
 * only while the pointer is inside the panel and the game is not paused.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

public class Move_On_Jugh : MonoBehaviour ,IPointerEnterHandler,IPointerExitHandler
{
    float dwelltime_OnPanel;
    float deltadistance_OnPanel;
    bool onMouce;

    TextMeshProUGUI text_Dwelltime;
    TextMeshProUGUI text_Distance;

    List<float> X_pos = new List<float>();
    List<float> Y_pos = new List<float>();

    void Start()
    {
        text_Dwelltime = transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>();
        text_Distance = transform.GetChild(3).gameObject.GetComponent<TextMeshProUGUI>();
        CountMode_Start();
    }
 
    
    void Update()
    {
        // When timeScale is 0 (paused), nothing is counted, so paused time and movement are left
        // out.
        if(onMouce && Time.timeScale != 0)
        {
            Count_Dwelltime_Distance();
        }    
    }

    private void Count_Dwelltime_Distance()
    {
        dwelltime_OnPanel += Time.deltaTime;

        X_pos.Add(Input.mousePosition.x);
        Y_pos.Add(Input.mousePosition.y);

        if(X_pos.Count >= 2)
        {
            // Each frame adds the straight-line step from the previous sample. For example, a move
            // from (0,0) to (3,4) adds 5 px.
            deltadistance_OnPanel += Mathf.Sqrt( Mathf.Pow( X_pos[X_pos.Count -1] - X_pos[X_pos.Count -2] , 2) + Mathf.Pow( Y_pos[Y_pos.Count -1] - Y_pos[Y_pos.Count -2] , 2));
        }

    }

    public void CountMode_Start()
    {
        // The totals are reset here, but the position history is not; that history is cleared on
        // pointer exit.
        Count_Reset();
        text_Distance.enabled = false;
        text_Dwelltime.enabled = false;
    }

    public void DiplayText_Dwelltime_Distance()
    {
        text_Distance.enabled = true;
        text_Dwelltime.enabled = true;

        text_Dwelltime.text = dwelltime_OnPanel.ToString("f1") + "s";
        // The distance is rounded to whole pixels, and the dwell time to tenths of a second.
        text_Distance.text = deltadistance_OnPanel.ToString("f0") + "px";
    }


    private void Count_Reset()
    {
        dwelltime_OnPanel = 0;
        deltadistance_OnPanel = 0;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        onMouce = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        onMouce = false;
        // Clearing the samples means the jump between leaving and re-entering the panel is never
        // added to the distance.
        X_pos.Clear();
        Y_pos.Clear();
    }
}
