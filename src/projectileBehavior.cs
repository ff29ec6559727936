/*
 * Flies toward the target given by setFocus at _speed units per second. On touching a collider
 * tagged "ennemy", it damages that enemy's EnemyScript and destroys itself 0.01 s later.
 */
using UnityEngine;

public class projectileBehavior : MonoBehaviour
{
    [SerializeField] private int _damage;
    private GameObject _focus;
    [SerializeField] private float _speed = 10f;
    [SerializeField] private bool isFire;
    [SerializeField] private bool isAOE;

    // Update is called once per frame
    void Update()
    {
        // Under Unity's object equality, a destroyed target compares equal to null, so a
        // projectile whose target has died is removed.
        if ( _focus != null)
        {
            transform.position = Vector3.MoveTowards( transform.position, _focus.transform.position, Time.deltaTime * _speed);
        }else
        {
            Destroy(this.gameObject);
        }
    }
    private void OnTriggerEnter(Collider entity)
    {   
        GameObject e = entity.gameObject;
        if (e.CompareTag("ennemy"))
        {
            if(isFire){

                float speed=e.GetComponent<FollowPath>().getSpeed();
                // Each fire hit multiplies the enemy's speed by 0.9, so three hits leave about 73
                // percent.
                e.GetComponent<FollowPath>().SetSpeed(0.9f*speed);
                // Example: a _damage of 12 deals 7; at 5 or below the result is 0 or less and
                // ReceiveDamage ignores it.
                e.GetComponent<EnemyScript>().ReceiveDamage(_damage-5);

            }else{

                e.GetComponent<EnemyScript>().ReceiveDamage(_damage);

            }
            
            Destroy(this.gameObject, 0.01f);
        }
    }
    public void setFocus(GameObject cible)
    {
        _focus = cible;
    }

    public void SetSpeed(float s)
    {
        _speed = s;
    }
}
