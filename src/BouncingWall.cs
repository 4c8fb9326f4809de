using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Slides left and right between x -3 and 2 in world space, reset to its start on each reuse.
/// </summary>
public class BouncingWall : MonoBehaviour
{
    public int direction = 1; //1 right -1 left
    bool canChangeDirection = true;

    [Range(-30,30)]
    public float speed;

    Vector3 initialPosition; //the local position of the object before starting moving
    private void Awake()
	{
        initialPosition = transform.localPosition;
	}
	private void OnEnable() //when the game start
	{
        // Pooled walls return to their start each time the tile is reused.
        transform.localPosition = initialPosition;
	}

    private void Update()
    {
        // Bounds are world x, so a tile placed off centre changes where it turns.
        if (transform.position.x <= -3) //lower bound, change to direction to 1 (right)
        {
            direction = 1;
        } 
        if(transform.position.x >= 2)
        {
            direction = -1;
        }

        transform.Translate(new Vector3(speed * direction, 0, 0) * Time.deltaTime);
    }
    /// <summary>
    /// Not started anywhere in this class.
    /// </summary>
    IEnumerator CollisionTimerDelay () //delay the wall change direction so it doesn't spazm
    {
        yield return new WaitForSeconds(0.5f);
        canChangeDirection = true;
	}   
}
