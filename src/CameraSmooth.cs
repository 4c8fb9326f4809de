using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Follows the player only on y, keeping x and z fixed at the offset, and can shake a child camera.
/// </summary>
public class CameraSmooth : MonoBehaviour
{
	//on all axis
	[HideInInspector] public Transform followedTarget;
	public Vector3 offset;
	public float speed;

    PlayerController player;
    public Camera actualCamera;
    Transform cameraTransform;
    Vector3 defaultCameraPosition;

	void Awake()
	{
		// Falls back to the scene's player when no target was assigned.
		if (followedTarget == null)
		{
			player = FindObjectOfType<PlayerController> ();
			if (player == null)
				Debug.LogWarning (name + " has no target to follow.");
			else
				followedTarget = player.transform;
		}


		// Shake moves the child camera, not this rig, so following and shaking do not fight over
		// one transform.
		cameraTransform = actualCamera.transform;
		defaultCameraPosition = cameraTransform.localPosition;

	}

	void LateUpdate()
	{
		if (followedTarget != null) {
			Vector3 targetPos = new Vector3 (offset.x, followedTarget.position.y + offset.y, offset.z);
			// Lerp by speed times deltaTime eases toward the target; speed near 1/deltaTime or
			// more snaps straight to it.
			transform.position = Vector3.Lerp (transform.position, targetPos, speed * Time.deltaTime);
		}
	}

	//used to shake the camera
	public void CameraShake(float duration = 1f, float intensity = 2f)
	{
		//stop any coroutine working
		StopAllCoroutines();
		//stat the shaking
		StartCoroutine(Shaking(duration,intensity));
	}

	//Coroutine which shake the camera
	public IEnumerator Shaking(float duration = 1f, float intensity = 1f)
	{
        //reduce a time variable according to the duration
		float t = duration;
		// The factor (1 - t/duration) starts at 0 and grows toward 1, so the shake gets stronger
		// as it nears its end, then snaps back to rest.
		while (t > 0)
		{
            //perturbate the camera position, the perturbation is reduced according to the duration;
			cameraTransform.localPosition = defaultCameraPosition + Random.Range(-intensity, intensity) * (1 - t / duration) * Vector3.one;
			
            //decrement t
			t -= Time.deltaTime;

            //pass to the next frame
            yield return null;
		}
        //set the camera position to the default position
        cameraTransform.localPosition = defaultCameraPosition;
	}
	
}
