/*
 * Tracks an enemy's health from 2D trigger hits and removes the enemy once health reaches zero or
 * below. Projectiles deal projectileDamage and are consumed, rockets spawn an explosion at the
 * enemy and are consumed without direct damage, and explosion-tagged colliders deal
 * explosionDamage.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    public int health = 1;
    public int projectileDamage = 1;
    public int explosionDamage = 5;

    public GameObject explosion;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The check runs in Update, so the enemy is destroyed on the frame after its health drops.
        if (health <= 0)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "projectile")
        {
            health -= projectileDamage;
            Destroy(collision.gameObject);

        }
        if (collision.tag == "rocket")
        {
            Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
            Destroy(collision.gameObject);
        }
        if (collision.tag == "explosion")
        {
            health -= explosionDamage;
        }
    }
}
