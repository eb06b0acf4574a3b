using UnityEngine;

/// <summary>
/// Sets up a mesh object for a ring icon; nothing fills the mesh yet.
/// </summary>
public class Icon : MonoBehaviour
{
    public int ResolutionIcon;
    int lastRes;
    /// <summary>
    /// Given as 0 to 1 by its field comment.
    /// </summary>
    public float EdgeThickness; //Should be between 0 and 1
    public float RadiusCenter;
    public Material mat;
    Vector3[] arrVerts;
    int[] arrTris;
    Mesh mesh;
    MeshFilter mf;
    MeshRenderer mr;

    void Update()
    {
    }

    // Use this for initialization
    void Start()
    {
        //Creating all kinds of stuff because I'm lazy
        mesh = new Mesh();
        mf = gameObject.AddComponent<MeshFilter>();
        mr = gameObject.AddComponent<MeshRenderer>();
        mr.sharedMaterial = mat;
        mf.sharedMesh = mesh;

        //Creating arrays for our future Triangles/Vertices
        arrVerts = new Vector3[ResolutionIcon * 3];
        // Three vertices and three indices per segment, one triangle each.
        arrTris = new int[ResolutionIcon * 3];
        // lastRes records the size the arrays were built for.
        lastRes = ResolutionIcon;
    }

    void CreateCenter()
    {
    }
}
