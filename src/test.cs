using UnityEngine;
using BayatGames.SaveGameFree;

public class test : MonoBehaviour
{
    [SerializeField] PieChart _pie;
    // Start is called before the first frame update
    void Start()
    {
        // Three fixed sample values passed to the pie chart on start.
        _pie.SetPieChartAnimation(new float[3] { 1f , 3f ,5f });
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
