/*
 * Adds each hard impact to the static carDamage total and raises _OnDamage with that impact. Only
 * collisions whose own contact collider sits on an object named COLL count.
 */
using UnityEngine;

public class CarDamage : MonoBehaviour {

    [Header("Level Bonus")]
    public int LevelBonus;

    public static float carDamage;

    public delegate void OnDamage(float damage);
    static public event OnDamage _OnDamage;

    // Use this for initialization
    void Start () {
       carDamage = 0;
    }

    void OnCollisionEnter(Collision collision)
    {
        Collider thisCollider = collision.contacts[0].thisCollider;

        if (thisCollider.gameObject.name=="COLL")
        {
            // Relative speed is rounded, so 7.6 becomes 8 and counts, while 7.4 becomes 7 and is
            // ignored.
            float impact = Mathf.Round(collision.relativeVelocity.magnitude);
            
            if (impact >= 8) {

                carDamage += impact;

                if (_OnDamage != null)
                {
                    _OnDamage(impact);
                }
            }          
        }

    }

}
