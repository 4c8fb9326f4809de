/*
 * Builds a 25 by 25 ProBuilder plane at start. Each frame it drifts this object over the plane
 * along a Perlin noise path, paints the face whose center is nearest in blue and turns the
 * previous face back to white. Update relies on the mesh that Start creates, and FaceCenter gives
 * the per-face centers that Update compares.
 */
using UnityEngine;
using ProBuilder2.Common;
using ProBuilder2.MeshOperations;

public class HighlightNearestFace : MonoBehaviour
{
    pb_Object target;

    /// <summary>
    /// travel is both the plane's side length and the range of the noise-driven position, so the
    /// path stays over the plane centered at travel/2.
    /// </summary>
    public float travel = 50f;
    public float speed = .2f;

    pb_Face nearest;

    void Start()
    {
        target = pb_ShapeGenerator.PlaneGenerator(travel, travel, 25, 25, Axis.Up, false);
        target.SetFaceMaterial(target.faces, pb_Constant.DefaultMaterial);
        target.transform.position = new Vector3(travel * .5f, 0, travel * .5f);
        target.ToMesh();
        target.Refresh();

        // Requires a main camera in the scene; a null camera fails on the next line.
        Camera c = Camera.main;
        c.transform.position = new Vector3(25, 40, 0);
        c.transform.localRotation = Quaternion.Euler(new Vector3(65, 0, 0));
    }

    void Update()
    {
        float p = Time.time * speed;
        // Offsetting the second sample by 1 keeps x and z from reading the same noise value.
        Vector3 pos = new Vector3(Mathf.PerlinNoise(p, p) * travel, 2, Mathf.PerlinNoise(p + 1, p + 1) * travel);
        this.transform.position = pos;

        if (target == null)
        {
            Debug.LogWarning("Missing the ProBuilder Mesh target!");
            return;
        }

        // Converting to the plane's local space matches the space of the vertices that FaceCenter
        // averages.
        Vector3 local = target.transform.InverseTransformPoint(this.transform.position);

        if (nearest != null)
            target.SetFaceColor(nearest, Color.white);

        int len = target.faces.Length;
        float dist = float.PositiveInfinity;
        nearest = target.faces[0];

        for (int i = 0; i < len; i++)
        {
            float tDist = Vector3.Distance(local, FaceCenter(target, target.faces[i]));
            if (tDist < dist)
            {
                dist = tDist;
                nearest = target.faces[i];
            }
        }

        target.SetFaceColor(nearest, Color.blue);
        target.RefreshColors();
    }

    /// <summary>
    /// Averages each distinct vertex once, so corners repeated in the triangle indices don't pull
    /// the center; a square face's four corners give its midpoint.
    /// </summary>
    Vector3 FaceCenter(pb_Object pb, pb_Face face)
    {
        Vector3[] verts = pb.vertices;
        Vector3 c = Vector3.zero;

        foreach (int i in face.distinctIndices)
        {
            c.x += verts[i].x;
            c.y += verts[i].y;
            c.z += verts[i].z;
        }

        float distinctCount = face.distinctIndices.Length;
        c.x /= distinctCount;
        c.y /= distinctCount;
        c.z /= distinctCount;

        return c;
    }
}
