/*
 * Spins the object each frame around the chosen local axis at speed degrees per second. The axis
 * vector is picked once in Awake, so later changes to axis have no effect.
 */
using UnityEngine;

public class RotateOnAxis : MonoBehaviour
{
    public enum Axis { x, y, z }
    public float speed;
    public Axis axis;

    Vector3 rotationAxis;
    private void Awake()
	{
		switch (axis)
		{
			case Axis.x:
                rotationAxis = Vector3.right;
                break;
            case Axis.y:
                rotationAxis = Vector3.up;
                break;
            case Axis.z:
                rotationAxis = Vector3.forward;
                break;
		}
	}
    void Update()
    {
        transform.Rotate(speed * Time.deltaTime * rotationAxis);
    }
}
