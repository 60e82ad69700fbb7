/*
 * Gives an enemy a health pool that projectile- and rocket-tagged trigger hits reduce, destroying
 * each hitting object, and removes the enemy once health reaches zero.
 */
using UnityEngine;

public class TwoHitEnemy : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// With the defaults, one rocket (2 damage) or two projectiles (1 each) bring health to 0.
    /// </summary>
    public int health = 2;

    public int projectileDamage = 1;
    public int rocketDamage = 2;

    // Update is called once per frame
    void Update()
    {
        // Checked in Update rather than in the trigger handler, so removal happens at the next
        // Update after health drops to zero or below.
        if (health <= 0)
        {
            Destroy(this.gameObject);   
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "projectile")
        {
            health = health - projectileDamage;
            Destroy(collision.gameObject);
        }
        if (collision.tag == "rocket")
        {
           
            health = health - rocketDamage;
            Destroy(collision.gameObject);
        }
    }
}
