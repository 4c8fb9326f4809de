using UnityEngine;

/// <summary>
/// Moves the player up constantly, steers left and right, tilts with state, and takes wall damage;
/// at zero HP it asks the UI for an extra life.
/// </summary>
public class PlayerController : MonoBehaviour
{
    [Header("HP")]
    public float maxHp; //max hp for the player
    public float currentHp; //Current hp, used to know when to stop the game

    [Header("Speed")]

    public float vSpeedBase;//vertical speed
    public float hSpeedBase; //horizontal speed
    public float bonusIntervalTimer;
    float currentBonusIntervalTimer;

    public float vSpeedBonusIncrease;//Add this to the vertical speed in percentage
    public float hSpeedBonusIncrease;//Add this to the horizontal speed in percentage

    float vSpeedBonus;
    float hSpeedBonus;

    [Header("Rotation")]

    public float rotationSpeed; //the speed of the rotation
    public float verticaRotationTimer;
    float currentVerticalRotationTimer;

    float hRotation; //the self explanatory name
    float vRotation; //this one
    
    enum State { right, left, idle, up, down, middle }
    State hState = State.idle; //our current horizontal state
    State vState = State.middle; //our current vertical state

    UIManager uiManager;
    // Start is called before the first frame update
    void Start()
    {
        currentHp = maxHp; //set the current HP to the max one when the game start.
        // Holds an absolute time stamp, not a countdown.
        currentBonusIntervalTimer = Time.time + bonusIntervalTimer;
        uiManager = FindObjectOfType<UIManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (currentHp > 0)
        {
            // Every bonusIntervalTimer seconds both speed bonuses grow by their percentage step,
            // without limit.
            if(Time.time > currentBonusIntervalTimer)
			{
                vSpeedBonus += vSpeedBonusIncrease;
                hSpeedBonus += hSpeedBonusIncrease;
                currentBonusIntervalTimer = Time.time + bonusIntervalTimer;
			}

            Movement();
            Rotation();

            // After an extra life sets timeScale to 0 it climbs back to 1 by unscaled time, in
            // about half a second.
            if (Time.timeScale < 1)
			{
                Time.timeScale += Time.unscaledDeltaTime * 2;
			}
            else
            {
                if(Time.timeScale > 1)
				{
                    Time.timeScale = 1;
				}
            }

        }
        else //the player has no hp left, offer the extra life
        {
            // Called every frame while HP is at or below zero, so the UI must tolerate repeat
            // calls.
            uiManager.ExtraLifeCheck();
        }
    }

    public void ExtraLife()
	{
        // One HP only, so the next wall hit ends the run again.
        currentHp = 1;
        Time.timeScale = 0;
        // Lifts the player 5 units so the revive does not start inside the wall that killed them.
        transform.position = new Vector3(transform.position.x, transform.position.y + 5, transform.position.z);
	}
    void Movement()
    {
        VMovement();

        if (isRight()) //we go right
        {
            HMovementRight();
        }
        else if(isLeft()) //We go left
        {
            HMovementLeft();
        }
        else //else the player goes neither left nor right, he's staying where he is.
        {
            HmovementIdle();
        }
    }

    bool isRight() //if D is pressed (or the right half of the screen is touched) and the player doesn't go over the right limits
    {
        bool controlCall;
        // Touch takes priority: only the first touch counts, and its screen half picks the side.
        if(Input.touchCount > 0)
		{
            controlCall = (Input.GetTouch(0).position.x >= (Screen.width/2));
		}
        else
		{
            controlCall = Input.GetKey(KeyCode.D);
		}

        Debug.Log("Call function isRight is: " + controlCall);
        // Stops steering right once x passes 3.5; the left limit is -3.5.
        return  ( controlCall && transform.position.x <= 3.5f);
    }
    bool isLeft() // *yep*
    {
        bool controlCall;
        if (Input.touchCount > 0)
        {
            controlCall = (Input.GetTouch(0).position.x < (Screen.width / 2));
        }
        else
        {
            controlCall =  Input.GetKey(KeyCode.A);
        }
        Debug.Log("Call function isLeft is: " + controlCall);
        return (controlCall  && transform.position.x >= -3.5f);

    }

    public void HMovementRight() //move to the right
    {
        Debug.Log("Going right");
        HMovement(1); //hMove = 1
        hState = State.right; //our horizontal state changes to right, it's for our rotation
    }

    public void HMovementLeft()
    {
        Debug.Log("Going left");

        HMovement(-1); //hMove = -1
        hState = State.left; //our horizontal state changes to left, it's for our rotation
    }

    public void HmovementIdle()
    {
        Debug.Log("not moving");

        hState = State.idle; //our horizontal state changes to idle, it's for our rotation
    }
    void HMovement(int direction) //change the horizontal position of the player
    {
        // The bonus is a percentage: base 4 with bonus 25 gives 5 units per second.
        transform.position += new Vector3(hSpeedBase + (hSpeedBase * hSpeedBonus/100), 0, 0) * direction * Time.deltaTime;
    }

    void VMovement()
    {
        // Climb speed uses the same percentage bonus as the horizontal speed.
        transform.position += new Vector3(0, vSpeedBase + (vSpeedBase * vSpeedBonus/100), 0) * Time.deltaTime;
        Vector3 finalPosition = transform.position;
        switch (vState)
		{
            case State.middle:
                finalPosition = new Vector3(transform.position.x, transform.position.y, 0);
                break;
            case State.up:
                finalPosition = new Vector3(transform.position.x, transform.position.y, -1);
                break;
            case State.down:
                finalPosition = new Vector3(transform.position.x, transform.position.y, 1);
                break;
		}

        // Eases z toward -1, 0 or 1 by hSpeedBase/100 per frame, not per second, so the step
        // depends on frame rate.
        transform.position = Vector3.MoveTowards(transform.position, finalPosition, hSpeedBase/100);
    }
    void Rotation()
    {
        switch (hState) //rotate on horizontal axis
        {
            case State.idle: //no rotation at all
                hRotation = 0;
                break;
            case State.right: //rotate to the right
                hRotation = -45;
                break;
            case State.left: //rotate to the left
                hRotation = 45;
                break;
        }

        // The vertical tilt only lasts verticaRotationTimer seconds after a height change, then
        // levels out.
        if (Time.time < currentVerticalRotationTimer)
        {
            switch (vState) //rotate on vertical axis
            {
                case State.middle: //no rotation at all
                    vRotation = 0;
                    break;
                case State.up: //rotate upward
                    vRotation = -45;
                    break;
                case State.down: //rotate downward
                    vRotation = 45;
                    break;
            }
		}
        else
		{
            vRotation = 0;
		}
        //apply the rotation on vertical and horizontal axes on the player
        transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(vRotation, hRotation, 0), rotationSpeed * Time.deltaTime);
    }

    public void Damage(int damageAmount)
    {
        // No lower clamp, so HP can go below zero.
        currentHp -= damageAmount;
    }


    //used to change the vertical state of the player
    //0 = bottom state
    //1 = middle state
    //2 = top state
    public void HeightController(int height)
	{
        Debug.Log("height is :" + height);
		switch (height)
		{
			case 0:
                
                ChangeHeight(State.down);
                break;
            case 1:

                ChangeHeight(State.middle);

                break;
            case 2:

                ChangeHeight(State.up);

                break;
        }
    }

    void ChangeHeight(State state)
	{
        // Only a real change restarts the tilt timer, so repeated triggers at the same height do
        // not extend it.
        if (state != vState)
        {
            vState = state;
            currentVerticalRotationTimer = Time.time + verticaRotationTimer;
		}
	}

    public void CollectedCoin(int coinIndex, int coinsNumber)
	{
        if(uiManager != null)
		{
            uiManager.CollectedCoin(coinIndex, coinsNumber);
        }
        else
		{
            Debug.Log("UiManager not found");
		}
	}

	/// <summary>
	/// Walls can also be caught by PlayerDamageDetection; if both colliders hit, one wall costs two
	/// HP.
	/// </summary>
	private void OnTriggerEnter(Collider other) //the walls damage the player on contact
	{
		if (other.CompareTag("Wall"))
		{
            Damage(1);
		}
	}
}
