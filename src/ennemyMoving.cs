/*
 * Moves the object forward at _speed units per second. It is destroyed either after _lifeDuration
 * seconds, or on the first Update where isDamage has brought _life to 0 or below. For example,
 * _life 10 and two hits of 5 end it on the next frame.
 */
using UnityEngine;

public class ennemyMoving : MonoBehaviour
{
    [SerializeField]private float _speed = 10.0f;
    [SerializeField]private float _lifeDuration = 5.0f;
    [SerializeField]public float _life = 10.0f;
   

    void Start()
    {
        StartCoroutine( "die" );
    }

    void Update()
    {
        gameObject.transform.Translate(Vector3.forward * Time.deltaTime * _speed);
         if (isDead())
        {
            Destroy(this.gameObject);
        }
    }
    System.Collections.IEnumerator die()
    {
        yield return new WaitForSeconds( _lifeDuration);
        Destroy(this.gameObject);
    }

    public void isDamage(float damage){
        _life -= damage;
    }

    public bool isDead(){
        return (_life <= 0);
    }
}
