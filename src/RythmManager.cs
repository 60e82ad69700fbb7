using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts tacts and sixteenths, spawns notes on schedule and grades button presses against
/// triggered notes.
/// </summary>
public class RythmManager : MonoBehaviour
{
	public GameObject TactPrefab;
	public GameObject NotePrefab;

    public Transform TactSpawner;
    public List<Transform> NoteSpawner;

	float tactTimer = 0.0f;
	[HideInInspector]
	public int currentTact = 0;
	int counter = 0;

	public List<Rythm> nextRythms;
	public List<Rythm> rythms;
	
	float moveSwapTimer = 0.0f;

	public bool once = false;
	public AudioClip clip;

	public List<NoteTriggerStuff> stuffs;

	public float tempo; // BPM
	public float length;

	public float unitsPerTact;

	public float late_offset;

	public float difficulty_perfect;
	public float factor_perfect;

	public float difficulty_good;
	public float factor_good;

	public float difficulty_ok;
	public float factor_ok;

	int lastSixteenth;

	public List<float> inputs;
	public List<float> events;

	public int buttons;

	public AudioSource soundtrack;

	public SpriteRenderer icon1;
	public SpriteRenderer icon2;
	public SpriteRenderer icon3;
	public SpriteRenderer icon4;
	public Sprite perfect;
	public Sprite good;
	public Sprite ok;
	public Sprite bad;
	public float textDuration;
	public SpriteRenderer text1;
	public float text1Timer;
	public SpriteRenderer text2;
	public float text2Timer;
	public SpriteRenderer text3;
	public float text3Timer;
	public SpriteRenderer text4;
	public float text4Timer;

	void Start()
	{
		inputs = new List<float>();
		events = new List<float>();
		stuffs = new List<NoteTriggerStuff>();

		for (int i = 0; i < buttons; i++)
		{
			// -1 means nothing pending; a value of 0 or more is the seconds since the press.
			inputs.Add(-1.0f);
		}

		for (int i = 0; i < buttons; i++)
		{
			events.Add(-1.0f);
		}

		for (int i = 0; i < buttons; i++)
		{
			stuffs.Add(null);
		}

		nextRythms = new List<Rythm>();
		foreach(Rythm r in rythms)
		{
			nextRythms.Add(r);
		}
	}

	void Update()
	{
		// Time intervals
		float tactsPerMinute = tempo / 4;

		// tactsPerMinute is a quarter of tempo, so one tact lasts 240 / tempo seconds; at 120 that
		// is 2 s, and a sixteenth is 0.125 s.
		float intervallTime = 60.0f/tactsPerMinute;

		// Manage time
		tactTimer += Time.deltaTime;
		moveSwapTimer += Time.deltaTime;

		// Spawn tacts (which contain notes)
        if (tactTimer >= intervallTime)
		{
			currentTact++;
			// Subtracting keeps the overshoot so tacts don't drift; a plain reset would lose it.
			tactTimer -= intervallTime;
			// Changes to nextRythms take effect only at the next tact, and nextRythms is refilled
			// as a fresh copy.
			rythms = nextRythms;
			nextRythms = new List<Rythm>();
			foreach(Rythm r in rythms)
			{
				nextRythms.Add(r);
			}
			Instantiate(TactPrefab, TactSpawner.position, Quaternion.identity);
		}

		// what's the current 1/16 for the spawners (and manager)
		int currentSixteenth = Mathf.FloorToInt(tactTimer / intervallTime * 16);

		// 1/16 tick
		if(lastSixteenth != currentSixteenth) {
			// The soundtrack starts on the fifth sixteenth change and never restarts.
			if(counter >= 4){ 
				if(!once){
					once = true;
					soundtrack.Play();
				}
				counter = 0;
			}
			counter++;
		}

		lastSixteenth = currentSixteenth; // just to get a tick

		// iterate through all possible rythm vars
		foreach(Rythm rtm in rythms){
			// only rythms with the move event swap the ship's movement
			if(rtm.effect == rythmEffect.Move) {
				// One shared timer serves every Move rhythm, so whichever fires resets it for all.
				if(moveSwapTimer >= rtm.tacts * intervallTime) {
					moveSwapTimer = 0f;
					GameObject.FindGameObjectWithTag("Player").GetComponent<Ship>().moveSwap();
				}
			}
			// iterate through all possible notes
			foreach(Note note in rtm.notes) {
				// is it one of the tacts that we want to care about?
				if(currentTact % rtm.tacts == note.tact) {
					// is it the right time? the tact counter from above tells us the 1/16
					if(currentSixteenth == note.sixteenth) {
						// Many frames fall in the same sixteenth; done limits this to one spawn
						// until the sixteenth changes.
						if(!note.done) { 
							GameObject theNote = Instantiate(NotePrefab, NoteSpawner[note.button - 1].position, Quaternion.identity);
							// Send all kind of informations to the spawned note, so it knows what to do
							theNote.GetComponent<NoteTrigger>().button = note.button;
							theNote.GetComponent<NoteTrigger>().myStuff.effect = rtm.effect;
							theNote.GetComponent<NoteTrigger>().myStuff.effectPerNote = rtm.effectPerNote;
							note.done = true;
						}
					} else {
						note.done = false;
					}
				}
			}
		}

		// hide texts after their duration
		if (text1Timer >= 0.0f)
		{
			text1Timer -= Time.deltaTime;
			if (text1Timer <= 0.0f)
			{
				text1Timer = 0.0f;
				text1.gameObject.SetActive(false);
			}
		}
		if (text2Timer >= 0.0f)
		{
			text2Timer -= Time.deltaTime;
			if (text2Timer <= 0.0f)
			{
				text2Timer = 0.0f;
				text2.gameObject.SetActive(false);
			}
		}
		if (text3Timer >= 0.0f)
		{
			text3Timer -= Time.deltaTime;
			if (text3Timer <= 0.0f)
			{
				text3Timer = 0.0f;
				text3.gameObject.SetActive(false);
			}
		}
		if (text4Timer >= 0.0f)
		{
			text4Timer -= Time.deltaTime;
			if (text4Timer <= 0.0f)
			{
				text4Timer = 0.0f;
				text4.gameObject.SetActive(false);
			}
		}

		// debug input
		if (Input.GetButtonDown("NoteButton1"))
		{
			Debug.Log(1);
		}
		if (Input.GetButtonDown("NoteButton2"))
		{
			Debug.Log(2);
		}
		if (Input.GetButtonDown("NoteButton3"))
		{
			Debug.Log(3);
		}
		if (Input.GetButtonDown("NoteButton4"))
		{
			Debug.Log(4);
		}

		for (int i = 0; i < buttons; i++)
		{
			if (Input.GetButtonDown("NoteButton" + (i+1)))
			{
				inputs[i] = 0.0f;
			}
		}

		// resolve inputs that match an event
		for (int i = 0; i < buttons; i++)
		{
			if (inputs[i] >= 0.0f && events[i] >= 0.0f)
			{
				float sixteenth = intervallTime/16;
				// The gap is measured in sixteenths: presses 0.0625 s apart at tempo 120 give 0.5.
				float difference = Mathf.Abs(inputs[i] - events[i]) / sixteenth;
				stuffs[i].success(difference);
				inputs[i] = -1.0f;
				events[i] = -1.0f;
				stuffs[i] = null;
			}
		}

		// forget failed inputs or events
        for (int i = 0; i < buttons; i++)
        {
            // Ageing runs after matching, so a press and a trigger that arrive in the same frame
            // still pair up.
            if (inputs[i] >= 0.0f) inputs[i] += Time.deltaTime;
			if (events[i] >= 0.0f) events[i] += Time.deltaTime;
			// Both expire after difficulty_ok sixteenths; at tempo 120 with difficulty_ok 2 that
			// is 0.25 s.
			if (inputs[i] > difficulty_ok*intervallTime/16)
			{
				inputs[i] = -1.0f;
			}
			if (events[i] > difficulty_ok*intervallTime/16)
			{
				events[i] = -1.0f;
				// Only an expired note counts as a failure; an unmatched press is just dropped.
				stuffs[i].fail(stuffs[i].effect, stuffs[i].effectPerNote);
			}
        }

	}

	public void trigger(int button, NoteTriggerStuff stuff) {
		// A second trigger on a pending button replaces its stuff and restarts its clock.
		stuffs[button] = stuff;
		events[button] = 0.0f;
	}
}
