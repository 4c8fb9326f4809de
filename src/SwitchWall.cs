/*
 * Moves a wall along z between zLowerPosition and zHigherPosition, starting up or down according
 * to startUp each time it is enabled. While Time.time is before currentPauseTime the wall moves
 * toward its target. Once that time passes, it flips direction if it sits exactly at an end and
 * starts a new interval of pauseTime. After SwitchManager clears canSwitch, no new interval starts
 * and the wall stays where it is.
 */
using UnityEngine;

public class SwitchWall : MonoBehaviour
{
    public float zHigherPosition;
    public float zLowerPosition;

    public float speed;

    public float pauseTime;
    float currentPauseTime;

    State state;
    public bool startUp;

    PlayerController player;

    public bool canSwitch;

    enum State { up, down }
    private void Start()
	{
        player = FindObjectOfType<PlayerController>();
	}
    private void OnEnable()
    {
        if (startUp)
		{
            state = State.up;
		}
        else
		{
            state = State.down;
		}
        canSwitch = true;
	}
    // Update is called once per frame
    void Update()
    {
        SwitchManager();
    }

    void SwitchManager()
	{
        if (Time.time > currentPauseTime)
        {
            if (canSwitch)
            {


                // Direction flips only at an exact end value; a wall that stopped short keeps its
                // state and heads for the same target in the next interval.
                if (transform.position.z == zLowerPosition)
                {
                    state = State.up;
                }
                else
                if (transform.position.z == zHigherPosition)
                {
                    state = State.down;
                }

                currentPauseTime = Time.time + pauseTime;
            }
            }
            else
		{
            Moving();
		}
    }

    void Moving()
	{

        switch(state)
		{
            case State.up:

                Vector3 finalPositionHigher = new Vector3(transform.position.x, transform.position.y, zHigherPosition);
                transform.position = Vector3.MoveTowards(transform.position, finalPositionHigher, speed * Time.deltaTime);

                break;
            case State.down:

                Vector3 finalPositionLower = new Vector3(transform.position.x, transform.position.y, zLowerPosition);
                transform.position = Vector3.MoveTowards(transform.position, finalPositionLower, speed * Time.deltaTime);

                break;
		}
    }
}
