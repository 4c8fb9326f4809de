using UnityEngine;

/// <summary>
/// Child collider that forwards wall hits to the assigned player.
/// </summary>
public class PlayerDamageDetection : MonoBehaviour
{
	public PlayerController player;

    private void OnTriggerEnter(Collider other) //the walls damage the player on contact
    {
        if (other.CompareTag("Wall"))
        {
            player.Damage(1);
        }
    }
}
