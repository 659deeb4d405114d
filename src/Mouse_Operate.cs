/*
 * Each frame, moves m_object to follow the mouse across the world x-z plane while keeping its
 * height.
 */
using UnityEngine;

public class Mouse_Operate : MonoBehaviour
{
	[SerializeField]
	private GameObject m_object = null;

	void Update()
	{
		Vector3 dis = Input.mousePosition;
		dis.x = Mathf.Clamp(dis.x, 0, Screen.width);
		// The point is projected 50 units in front of the camera.
		dis.z = 50;
		Vector3 pos = Camera.main.ScreenToWorldPoint(dis);
		m_object.transform.position = new Vector3(pos.x, m_object.transform.position.y, pos.z);
	}
}
