/*
 * Makes a UI object follow the mouse while it is pressed. OnPointerDown sets onPush and starts
 * DropDrag, which moves the transform to the mouse position each frame until OnPointerUp clears
 * onPush.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
namespace Explorer{
    public class DragAndDrop : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        bool onPush;
        // Start is called before the first frame update
        void Start()
        {
            onPush = true;
        }

        // Update is called once per frame
        void Update()
        {

        }
        public void OnPointerUp(PointerEventData eventData)
        {
            onPush = false;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            onPush = true;
            StartCoroutine(DropDrag());
        }
        IEnumerator DropDrag()
        {
            // The do-while moves the object at least once, even if the release arrives in the same
            // frame.
            do
            {
                transform.position = Input.mousePosition;
                yield return null;
            } while (onPush);
        }
    }

}
