using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable so notes can be edited inside a Rythm's list in the Inspector.
/// </summary>
[System.Serializable]
public class Note
{
    public int tact;  // starting at 0
    public int sixteenth; // starting at 0
    /// <summary>
    /// Matches the lane number 1 to 4 that NoteTriggerStuff uses to pick its rating sprite.
    /// </summary>
    public int button;
    public bool done;
}

public class Rythm : MonoBehaviour
{
    public int tacts;
    public rythmEffect effect;
    public float effectPerNote;
    public List<Note> notes;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
