using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UIElements;

public class EnemyScript : MonoBehaviour
{
    [SerializeField] private int _hp;
    [SerializeField] private int _damage;
    [SerializeField] private int _gold;
    [SerializeField] private GameObject explosion;
    /// <summary>
    /// Live enemy count shared by all instances: Start adds one and OnDestroy removes one, so
    /// isEnnemyKill is true only when none remain.
    /// </summary>
    private static int nbrEnnemy;

    void Start()
    {
        nbrEnnemy++;
    }

    void OnDestroy()
    {
        nbrEnnemy--;
    }

    public static bool isEnnemyKill()
    {
        return nbrEnnemy == 0;
    }

    public void ReceiveDamage(int damage)
    {
        // Zero or negative damage is ignored, so a hit can never raise _hp, and so is a hit on an
        // enemy already at 0 hp, so one killed by two hits in a frame is killed and paid once.
        if (damage > 0 && _hp > 0)
        {
            _hp -= damage;

            if (_hp <= 0)
            {
                GetKilled();
            }
        }
    }

    private void DamagePlayer()
    {
        SelfDestroy();
    }

    private void GetKilled()
    {
        Object.Destroy(Instantiate(explosion, transform.position, Quaternion.identity), 1f);
        GestionArgent.ChangeMoney(_gold);
        SelfDestroy();
    }

    private void SelfDestroy()
    {
        Destroy(gameObject);
    }
    public int GetDamage()
    {
        return _damage;
    }
}
