using UnityEngine;

/// <summary>
/// A level tile that places itself at the next spawn point, passes its exit marker on, and spawns
/// the next tile when the player enters.
/// </summary>
public class TileFloorManager : MonoBehaviour
{
    public GameObject[] objectsToActivateOnEnabling;
    public GameObject nextTileSpawnPosition;
    LevelController levelController;
	private void Awake()
	{
        levelController = FindObjectOfType<LevelController>();
	}
	void OnEnable() //called after the awake and the object is enabled, used instead of start for the object using pooling. (VIVE POULIE)
    {
        // Order matters: move first, then read the exit marker, which has moved with the tile.
        transform.position = levelController.nextTileSpawnPosition;
        levelController.UpdateSpawnPosition(nextTileSpawnPosition.transform.position, nextTileSpawnPosition.transform.rotation);

        // Re-enables pickups and obstacles hidden during the last use.
        foreach(GameObject go in objectsToActivateOnEnabling)
		{
            go.SetActive(true);
		}

    }

	private void OnDrawGizmosSelected()
	{
		//juste pour aider a visualier la case future
        Gizmos.color = Color.magenta;
        Gizmos.DrawSphere(nextTileSpawnPosition.transform.position, 1);
	}
	private void OnTriggerEnter(Collider other) //activate en trigger system
	{
		if (other.CompareTag("Player"))
		{
            // Spawning before disabling keeps the chain going; the pool may reuse an older tile
            // for it.
            levelController.SpawnLevelPiece();
            gameObject.SetActive(false);
		}
	}
}
