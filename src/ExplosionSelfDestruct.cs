using UnityEngine;

public class ExplosionSelfDestruct : MonoBehaviour
{
    private float timer;
    public float ExplosionTime;
    // Start is called before the first frame update
    void Start()
    {
        timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // Lifetime is counted with scaled time, so pausing via timeScale also pauses the
        // countdown.
        if (timer >= ExplosionTime)
        {
            Destroy(gameObject);
        }
    }
}
