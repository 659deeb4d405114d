/*
 * Every 2 seconds, spawns one apple, banana or grape prefab, chosen at random, under this object's
 * parent at a random column above the stage.
 */
using UnityEngine;

public class Title_Fruits : MonoBehaviour
{
    private float time = 2.0f;
    GameObject Stage;

    public GameObject Appleprefab;
    public GameObject Bananaprefab;
    public GameObject Grapeprefab;

    float delta = 0;

    void Start()
    {
        Stage = transform.parent.gameObject;
    }

    void Update()
    {

        delta += Time.deltaTime;
        if (delta > time)
        {
            delta = 0;
            // The int Range excludes its upper bound, so fruitType is 0, 1 or 2 and one branch
            // always runs; the columns are integers from -7 to 7.
            int fruitType = UnityEngine.Random.Range(0, 3);
            if (fruitType == 0)
            {
                GameObject fruit = Instantiate(Appleprefab);
                int i = UnityEngine.Random.Range(-7, 8);

                // Setting parent keeps the world position, so localPosition is assigned afterwards
                // to place the fruit at y = 12 in the stage's space.
                fruit.transform.parent = Stage.transform;
                fruit.transform.localPosition = new Vector2(i, 12.0f);
            }
            else if (fruitType == 1)
            {
                GameObject fruit = Instantiate(Bananaprefab);
                int i = UnityEngine.Random.Range(-7, 8);

                fruit.transform.parent = Stage.transform;
                fruit.transform.localPosition = new Vector2(i, 12.0f);
            }
            else if (fruitType == 2)
            {
                GameObject fruit = Instantiate(Grapeprefab);
                int i = UnityEngine.Random.Range(-7, 8);

                fruit.transform.parent = Stage.transform;
                fruit.transform.localPosition = new Vector2(i, 12.0f);
            }
            
        }
    }
}
