using UnityEngine;

/// <summary>
/// Lays tiles end to end: each tile on enable moves to nextTileSpawnPosition and then advances it
/// to its own exit point.
/// </summary>
public class LevelController : MonoBehaviour
{
    public int initialTileToSpawn; //number of the first tile to spawn
    public string[] tileName; //All the possible tile

    [HideInInspector] public Vector3 nextTileSpawnPosition; //Where the next tile will spawn
    [HideInInspector] public Quaternion nextTileSpawnRotation; //what is its rotation

    private void Awake()
    {
      
    }
    private void OnEnable()
    {
        PlayerController player = FindObjectOfType<PlayerController>();
    }
    // Start is called before the first frame update
    void Start()
    {
        // The first tile spawns at y 8; later positions come from each tile's exit marker.
        nextTileSpawnPosition = new Vector3(0f, 8f, 0f); //could be different, but i'm lazy.
        //we will spawn all the tile needed on the level
        for (int i = 0; i < initialTileToSpawn; i++)
		{
            //the first tile (named "TileFloorBase") is spawned directly from the pool instead of a random piece
            if (i == 0)
            {
                //using the function int the Pool class. Take in input 3 different parameters
                //The tag name of the tile, the position and the roation
                Pool.Spawn("TileFloorBase", nextTileSpawnPosition, nextTileSpawnRotation);
			}
            else
            {
                //call the function spawn on level which will spawn the next (random) piece.
                SpawnLevelPiece();
            }
		}
    }

    public void SpawnLevelPiece()
	{

        // Random.Range with ints excludes the upper bound, so every listed name can be picked; an
        // empty list throws.
        int randomTileName = Random.Range(0, tileName.Length);
        // The pooled tile repositions itself in OnEnable, so the position passed here is
        // overwritten by the same value.
        Pool.Spawn(tileName[randomTileName], nextTileSpawnPosition, nextTileSpawnRotation);
        Debug.Log("spawn tile at " + nextTileSpawnPosition);
	}

    public void UpdateSpawnPosition(Vector3 newPosition, Quaternion newRotation)
	{
        nextTileSpawnPosition = newPosition;
        nextTileSpawnRotation = newRotation;
	}
}
