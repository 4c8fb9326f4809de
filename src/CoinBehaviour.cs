/*
 * Shows the coin mesh while enabled. When a Player-tagged collider enters the trigger, it reports
 * its index and value to the player, hides the mesh and plays its particle effect.
 */
using UnityEngine;

public class CoinBehaviour : MonoBehaviour
{
    PlayerController player;

    public int coinIndex;
    public int coinValue;

    public GameObject mesh;
    public ParticleSystem particleFx;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerController>();
    }

    /// <summary>
    /// Showing the mesh again on enable lets a reactivated coin be collected again.
    /// </summary>
    private void OnEnable()
    {
        mesh.SetActive(true);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            player.CollectedCoin(coinIndex, coinValue);
            mesh.SetActive(false);
            particleFx.Play();
        }
    }
}
