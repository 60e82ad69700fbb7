/*
 * Moves the object down at scrollSpeed, which Start forces to 1, and destroys it below y = -20.
 */
using UnityEngine;

public class ScrollMover : MonoBehaviour
{
	public float scrollSpeed= 1f;

	private float deleteHeight = -20.0f;

	void Start()
	{
		scrollSpeed = 1f;
	}

	void Update()
	{
		gameObject.transform.Translate(0.0f, -1f * scrollSpeed * Time.deltaTime, 0.0f);
        if (transform.position.y < deleteHeight)
		{
			Destroy(gameObject);
		}
	}
}
