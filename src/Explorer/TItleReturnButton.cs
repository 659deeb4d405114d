/*
 * Records in OnMouce whether the pointer is over the object; a click does nothing here.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Explorer
{
    public class TItleReturnButton : MonoBehaviour,
    IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {

        bool OnMouce;
        float delta;

        void Start()
        {
            delta = 0;
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void OnPointerClick(PointerEventData eventData)
        {
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            OnMouce = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            OnMouce = false;
        }
    }
}
