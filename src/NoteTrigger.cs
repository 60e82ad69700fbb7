/*
 * Shows a note's sprite for its effect and, when trigger is called, passes its button and
 * NoteTriggerStuff to the RythmManager found by tag in Start.
 */
using UnityEngine;

public class NoteTrigger : MonoBehaviour
{
    public Sprite move;
    public Sprite shoot;
    public Sprite shield;
    public Sprite rocket;
    public Sprite dash;

    public int button;

    public RythmManager myManager;
    public NoteTriggerStuff myStuff = new NoteTriggerStuff();

    public void trigger() {
        // button is one-based, so button 1 uses slot 0 in the manager's lists.
        myManager.trigger(button - 1, myStuff);
    }

    // Start is called before the first frame update
    void Start()
    {
        myManager = GameObject.FindGameObjectWithTag("RythmManager").GetComponent<RythmManager>(); //hacky		
		myStuff.myManager = myManager;
		myStuff.button = button;
    }

    // Update is called once per frame
    void Update()
    {
        // Any effect other than the four named falls back to the dash sprite.
        GetComponent<SpriteRenderer>().sprite = (myStuff.effect == rythmEffect.Move ? move : (myStuff.effect == rythmEffect.Shoot ? shoot : (myStuff.effect == rythmEffect.Rocket ? rocket : (myStuff.effect == rythmEffect.Shield ? shield : dash))));
    }
}
