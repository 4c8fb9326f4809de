/*
 * Disables its own GameObject when a collider carrying any of the listed tags enters its trigger.
 */
using UnityEngine;

public class DeactivationTrigger : MonoBehaviour
{
    public string[] triggerTag;
    private void OnTriggerEnter(Collider other)
    {
        foreach (string tag in triggerTag)
        {
            if (other.CompareTag(tag))
            {
                gameObject.SetActive(false);
            }
       }
    }
}
