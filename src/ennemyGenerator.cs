/*
 * Instantiates ennemy at this object's position and rotation every _generationSpeed seconds while
 * the object is active, naming each copy "Ennemi 0", "Ennemi 1" and so on from a counter.
 */
using UnityEngine;

public class ennemyGenerator : MonoBehaviour
{
    [SerializeField]private float _generationSpeed = 2f;
    float nbrEnnemy;
    public GameObject ennemy;


    void Start()
    {
         // The coroutine is started by name, so this string must match the method gen.
         StartCoroutine( "gen" );
    }

    void Update()
    {
            
    }

    System.Collections.IEnumerator gen()
    {
        while(true)
        {
            yield return new WaitForSeconds(_generationSpeed);
            GameObject newEnnemy = Instantiate(ennemy, gameObject.transform.position,gameObject.transform.rotation);
            newEnnemy.name = "Ennemi " + nbrEnnemy.ToString();
            nbrEnnemy++ ;
        }
    }
}
