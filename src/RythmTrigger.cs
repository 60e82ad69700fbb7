using UnityEngine;

public class RythmTrigger : MonoBehaviour
{
    /// <summary>
    /// Only logs the points it is given.
    /// </summary>
    public void trigger(float points)
    {
        Debug.Log(points);
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
