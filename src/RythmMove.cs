using UnityEngine;

public class RythmMove : MonoBehaviour
{
    public RythmManager myManager;
    public Vector3 start;
    public NoteTrigger trigger;

    // Start is called before the first frame update
    void Awake()
    {
        start = transform.position;
        myManager = GameObject.FindGameObjectWithTag("RythmManager").GetComponent<RythmManager>();
    }

    // Update is called once per frame
    void Update()
    {
        float tactsPerMinute = myManager.tempo / 4;
        // tempo is quarter notes per minute. At 120 BPM that is 30 tacts a minute, giving 2
        // seconds, so one tact is crossed every 2 seconds.
        float secondsPerTact = 60 / tactsPerMinute;
        float unitsPerSecond = myManager.unitsPerTact / secondsPerTact;

        transform.Translate(0, -(unitsPerSecond * Time.deltaTime), 0);
        // Measured from the spawn point, so the note triggers after travelling length units
        // whatever its start height.
        if ((Mathf.Abs(transform.position.y - start.y) >= myManager.length))
        {
            if (trigger != null)
            {
                trigger.trigger();
            }
            Destroy(gameObject);
        }
    }
}
