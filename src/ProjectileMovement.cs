/*
 * Moves a projectile upward with capped acceleration. When the player ship's magnet is on, it
 * instead steers toward the nearest enemy inside the ship's horizontal bounds, but only while that
 * enemy is within the magnet radius. The projectile is destroyed after rising past the camera's
 * orthographic size.
 */
using UnityEngine;

public class ProjectileMovement : MonoBehaviour
{
	public float acceleration = 1.0f;
	public float maxVelocity = 1.0f;
	
	Vector3 velocity;

	private float ProjectileHeight;
	private float deleteHeight;

	private bool powerUpMagnetIsActive;
	private float powerUpMagnetRadius;

	void Start()
	{
		// Magnet state is copied once at spawn, so later changes on the ship do not affect
		// projectiles already in flight.
		powerUpMagnetIsActive = GameObject.FindGameObjectWithTag("Player").GetComponent<Ship>().powerUpMagnetIsActive;
		powerUpMagnetRadius = GameObject.FindGameObjectWithTag("Player").GetComponent<Ship>().powerUpMagnetRadius;
		velocity = new Vector3 (0.0f, 0.0f, 0.0f);

		ProjectileHeight = gameObject.GetComponent<PolygonCollider2D>().bounds.size.y;
		deleteHeight = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().orthographicSize;
	}

	void Update()
	{
		if (powerUpMagnetIsActive && GameObject.FindGameObjectsWithTag("Enemy").Length > 0)
		{
			float enemyDist;
			float dist;
			GameObject target;

			GameObject[] aktEnemies = GameObject.FindGameObjectsWithTag("Enemy");
			// Only enemies inside xMin..xMax are candidates, so none is taken before the loop.
			dist = float.MaxValue;
			target = aktEnemies[0];
			foreach (GameObject enemy in aktEnemies)
			{
				if (enemy.transform.position.x < GameObject.FindGameObjectWithTag("Player").GetComponent<Ship>().xMin || enemy.transform.position.x >  GameObject.FindGameObjectWithTag("Player").GetComponent<Ship>().xMax)
				{
					continue;
				}
				else
				{
					enemyDist = (enemy.transform.position - transform.position).magnitude;
					if (enemyDist < dist)
					{
						dist = enemyDist;
						target = enemy;
					}
				}
			}

			// If every enemy lies outside the bounds, dist stays float.MaxValue, so this test
			// fails and the projectile flies straight.
			if (dist <= powerUpMagnetRadius)
			{
				// Homing moves at maxVelocity and leaves velocity unchanged, so straight flight
				// resumes at its earlier speed.
				transform.Translate(Time.deltaTime * maxVelocity * (target.transform.position - transform.position).normalized);
			}
			else
			{
				velocity = velocity + Time.deltaTime * acceleration * new Vector3(0, 1, 0);
				velocity = Vector3.ClampMagnitude(velocity, maxVelocity);
				transform.Translate(velocity * Time.deltaTime);
			}
		}
		else
		{
			velocity = velocity + Time.deltaTime * acceleration * new Vector3(0, 1, 0);
			// With acceleration 1 and maxVelocity 1, speed reaches its cap after one second.
			velocity = Vector3.ClampMagnitude(velocity, maxVelocity);
			transform.Translate(velocity * Time.deltaTime);
		}

        if (transform.position.y - ProjectileHeight > deleteHeight)
		{
			Destroy(gameObject);
		}
        
    }
}
