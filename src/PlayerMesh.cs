/*
 * Asset pairing a name tag with a mesh object, creatable from the editor's Create menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Player Mesh", menuName ="Player Meshes")]
public class PlayerMesh : ScriptableObject
{
    public string nameTag;
    public GameObject mesh;
}
