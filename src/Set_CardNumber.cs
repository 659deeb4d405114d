/*
 * Shows a given number of cards under one parent and arranges them in a fixed grid. At Start it
 * uses Choice.CardNumberController.Panel_Number.
 */
using UnityEngine;

public class Set_CardNumber : MonoBehaviour
{
    [SerializeField] GameObject Card_Parent;
    //カードのオブジェクトを配列で格納
    GameObject[] Cards;


    // Start is called before the first frame update
    void Start()
    {
        Cards = new GameObject[Card_Parent.transform.childCount];
    
        for(int i = 0; i < Cards.Length; i++)
        {
            Cards[i] = Card_Parent.transform.GetChild(i).gameObject;
        }

        Set(Choice.CardNumberController.Panel_Number);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Set(int num)
    {
        // The children are collected again on each call, so cards added or removed after Start are
        // included.
        Cards = new GameObject[Card_Parent.transform.childCount];

        for (int i = 0; i < Cards.Length; i++)
        {
            Cards[i] = Card_Parent.transform.GetChild(i).gameObject;
        }

        for (int i = 0; i < Cards.Length; i++)
        {
            // The first num children are activated and the rest are deactivated. For example, with
            // 6 cards and num 4, cards 0–3 show and cards 4–5 hide.
            Cards[i].SetActive(i < num);
            Debug.Log(i < num);
        }


        // Only 2, 4 and 6 have layouts. Any other count keeps the cards' current positions. Each
        // layout needs at least that many children.
        switch(num)
        {
            //	2 x 1	x
            case 2:
                Cards[0].transform.localPosition = new Vector3(80, -110);
                Cards[1].transform.localPosition = new Vector3(440, -110);
                 break;

            //	2 x 2	x
            case 4:
                Cards[0].transform.localPosition = new Vector3(80, - 10);
                Cards[1].transform.localPosition = new Vector3(440, -10);
                Cards[2].transform.localPosition = new Vector3(80, -200);
                Cards[3].transform.localPosition = new Vector3(440, -200);
                break;

            //	3 x 2	x x
            case 6:
                Cards[0].transform.localPosition = new Vector3(-13, 6);
                Cards[1].transform.localPosition = new Vector3(248, 6);
                Cards[2].transform.localPosition = new Vector3(512, 6);
                Cards[3].transform.localPosition = new Vector3(-13,-183);
                Cards[4].transform.localPosition = new Vector3(248,-183);
                Cards[5].transform.localPosition = new Vector3(512,-183);
                break;



        }
    }



}
