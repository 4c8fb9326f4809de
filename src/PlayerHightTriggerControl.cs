using UnityEngine;

public class PlayerHightTriggerControl : MonoBehaviour
{
    [Range(0, 2)]
    public int height = 1; //0 = bottom, 1 = middle, 2 = top, default will ever be 1 no matter how the tile is orientated, the tile's trigger will just change the height,
    PlayerController player;
    
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            // Looks the player up on every entry instead of caching it.
            player = FindObjectOfType<PlayerController>();
            player.HeightController(height);
		}    
	}
}
