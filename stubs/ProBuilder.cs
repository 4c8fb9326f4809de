// Small replacement for the ProBuilder calls of HighlightNearestFace: a real plane of square faces,
// each with its own four corners so that each face takes its own colour. No renderer is here, so no
// Unity mesh is built from it.
using System.Collections.Generic;
using UnityEngine;

namespace ProBuilder2.Common
{
    public enum Axis { Up }

    public static class pb_Constant
    {
        public static Material DefaultMaterial = new Material { name = "Default" };
    }

    public class pb_Face
    {
        public int[] distinctIndices;
        public Material material;
    }

    public class pb_Object : Component
    {
        public pb_Face[] faces;
        public Vector3[] vertices;
        public Color[] colors;

        public void SetFaceMaterial(pb_Face[] faces, Material material)
        {
            foreach (pb_Face face in faces)
                face.material = material;
        }

        public void SetFaceColor(pb_Face face, Color color)
        {
            foreach (int i in face.distinctIndices)
                colors[i] = color;
        }

        public void RefreshColors() { }
    }

    public static class pb_ShapeGenerator
    {
        // A plane in x and z centred on its origin, widthCuts by heightCuts faces, all white.
        public static pb_Object PlaneGenerator(float width, float height, int widthCuts, int heightCuts, Axis axis, bool smooth)
        {
            pb_Object pb = new GameObject("Plane").AddComponent<pb_Object>();
            float w = width / widthCuts, h = height / heightCuts;
            List<Vector3> vertices = new List<Vector3>();
            List<pb_Face> faces = new List<pb_Face>();
            for (int i = 0; i < widthCuts; i++)
                for (int j = 0; j < heightCuts; j++)
                {
                    float x = i * w - width / 2, z = j * h - height / 2;
                    int n = vertices.Count;
                    faces.Add(new pb_Face { distinctIndices = new[] { n, n + 1, n + 2, n + 3 } });
                    vertices.AddRange(new[] { new Vector3(x, 0, z), new Vector3(x + w, 0, z), new Vector3(x, 0, z + h), new Vector3(x + w, 0, z + h) });
                }
            pb.faces = faces.ToArray();
            pb.vertices = vertices.ToArray();
            pb.colors = new Color[vertices.Count];
            System.Array.Fill(pb.colors, Color.white);
            return pb;
        }
    }
}

namespace ProBuilder2.MeshOperations
{
    using ProBuilder2.Common;

    public static class pb_MeshOperations
    {
        // The mesh would be built and refreshed for the renderer, which is not here.
        public static void ToMesh(this pb_Object pb) { }
        public static void Refresh(this pb_Object pb) { }
    }
}
