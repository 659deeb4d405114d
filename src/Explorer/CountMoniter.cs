/*
 * Shows collected targets on a row of child Images. Start finds the game manager and the
 * VisibleTargetSet, and whitens the first Hide_Count child Images. Each call to application then
 * swaps the next Image's sprite to PuyoImage, counting up from zero.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Explorer{
    public class CountMoniter : MonoBehaviour
    {
        [SerializeField] private Sprite PuyoImage;
        VisibleTargetSet targetSet;
        Explorer_GameManager gameManager;
        Image[] targetImage;
        int Count;
        // Start is called before the first frame update
        void Start()
        {
            gameManager = FindObjectOfType<Explorer_GameManager>();
            targetSet = FindObjectOfType<VisibleTargetSet>();
            GameObject[] Puyos = new GameObject[transform.childCount];
            targetImage = new Image[transform.childCount];
            // The loop runs Hide_Count times, not childCount, so this object needs at least
            // Hide_Count children with Image components.
            for (int i = 0; i < targetSet.Hide_Count; i++)
            {
                Puyos[i] = transform.GetChild(i).gameObject;
                targetImage[i] = Puyos[i].GetComponent<Image>();
                targetImage[i].color = Color.white;
            }
            Count = 0;
        }
        // Update is called once per frame
        void Update()
        {
            
        }
        public void application()
        {
            targetImage[Count].sprite = PuyoImage;
            Count++;
        }
    }
}
