using UnityEngine;

/// <summary>
/// Empty component; it only marks the object that holds the player mesh and adds no behaviour of
/// its own.
/// </summary>
public class PlayerMeshContainer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
