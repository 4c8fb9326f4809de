/*
 * Once the player is within Deactivationdistance of this object, this clears canSwitch on every
 * listed SwitchWall each frame. They stop moving once their current interval ends.
 */
using UnityEngine;

public class SwitchManager : MonoBehaviour
{
    public SwitchWall[] switchWall;
    PlayerController player;

    [Range(0,50)]
    public int Deactivationdistance;
    void Start()
    {
         player = FindObjectOfType<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Vector3.Distance(player.transform.position, transform.position) < Deactivationdistance)
		{
            foreach(SwitchWall wall in switchWall)
			{
                wall.canSwitch = false;
			}
		}
    }
}
