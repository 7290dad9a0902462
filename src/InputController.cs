using UnityEngine;

public class InputController : MonoBehaviour
{
    [SerializeField] IntGameEvent notePressedEvent;
    [SerializeField] KeyCode outerLeftKey = KeyCode.Q;
    [SerializeField] KeyCode innerLeftKey = KeyCode.W;
    [SerializeField] KeyCode innerRightKey = KeyCode.E;
    [SerializeField] KeyCode outerRightKey = KeyCode.R;
    [SerializeField] KeyCode pauseKey = KeyCode.P;
    [SerializeField] GameEvent pauseKeyPressedEvent;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        DetectAndComputeInput();
    }

    /// <summary>
    /// Each key is checked on its own, so several lanes can be reported in the same frame.
    /// </summary>
    private void DetectAndComputeInput()
    {
        //Check for all the Keycodes, determine which note is pressed and invoke the
        //NoteHit Event with a int as value which note is pressed
        if (Input.GetKeyDown(outerLeftKey))
        {
            // Lanes are numbered 1 to 4 from outer left to outer right. Listeners subtract 1 to
            // index their arrays of four.
            notePressedEvent.RaiseEvent(1);
        }
        if (Input.GetKeyDown(innerLeftKey))
        {
            notePressedEvent.RaiseEvent(2);
        }
        if (Input.GetKeyDown(innerRightKey))
        {
            notePressedEvent.RaiseEvent(3);
        }
        if (Input.GetKeyDown(outerRightKey))
        {
            notePressedEvent.RaiseEvent(4);
        }

        //check for Pause 
        if (Input.GetKeyDown(pauseKey))
        {
            // This only raises the event; pausing is done by whoever listens to it.
            pauseKeyPressedEvent.RaiseEvent();
        }
    }
}
