/*
 * Keeps this object from entering the "InErea" trigger except by way of "EntranceErea", and from
 * leaving it once inside. The trigger callbacks set the flags. Update checks them each frame and,
 * on a forbidden move, puts the object back at the position saved at the end of the previous
 * Update.
 */
using UnityEngine;

public class Checher_InBox : MonoBehaviour
{
    private Vector3 pre_Postion;

    private bool IsCome_Possible;
    private bool Is_Containing;
    /// <summary>
    /// Set on entering InErea and never cleared, so from then on any frame outside InErea counts as
    /// an illegal exit.
    /// </summary>
    private bool Completed_Containing;

    void Start()
    {
        pre_Postion = transform.position;
    }

    // Update is called once per frame
    void Update()
	{
		// アウトを跨ぐ入力を検知したら、handを前の位置に戻す
		if(Check_IllegalInput())
        {
            // IsCome_Possible is never cleared either, so once the entrance has been touched,
            // entering InErea is always allowed.
            transform.position = pre_Postion;
        }
		// イン→アウトでtrueを返す
		if(IsCome_Possible && Is_Containing)
        {
            Completed_Containing = true;
        }
		// アウトを跨ぐ出力を検知したら、handを前の位置に戻す
		if(Check_IllegalOutput())
        {
            transform.position = pre_Postion;
        }

		pre_Postion = transform.position;
        Debug.Log("IsCome_Possible, Is_Containing, Completed_Containing");
        Debug.Log(IsCome_Possible + ", " + Is_Containing + ", " + Completed_Containing);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Regions are matched by GameObject name, so the scene objects must keep these exact
        // names.
        string collider_name = other.name;
		// InerErea領域ではいれないように制御
		if(collider_name == "EntranceErea")
        {
            IsCome_Possible = true;
        }else if (collider_name == "InErea")
        {
            Is_Containing = true;
            Completed_Containing = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        // Leaving "InErea" clears containment.
        if(other.name == "InErea")
        {
            Is_Containing = false;
        }
    }

    private bool Check_IllegalInput()
    {
        if(!IsCome_Possible && Is_Containing)
        {
            Debug.Log("検知_Input");
            return true;
        }
        return false;
    }
    private bool Check_IllegalOutput()
    {
        if(Completed_Containing && !Is_Containing)
        {
            Debug.Log("検知_Output");
            return true;
        }
        return false;
    }

}
