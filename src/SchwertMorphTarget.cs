using UnityEngine;

public class SchwertMorphTarget : MonoBehaviour
{
    public Mesh damagedBlade;
    public Mesh repairedMesh;
    MeshFilter filter;
    Mesh newMesh;
    public Song s;

    // Start is called before the first frame update
    void Start()
    {
        // A separate Mesh is built from copies of damagedBlade's arrays, so later changes leave
        // the damagedBlade asset unchanged.
        newMesh = new Mesh();
        newMesh.vertices = damagedBlade.vertices;
        newMesh.triangles = damagedBlade.triangles;
        newMesh.normals = damagedBlade.normals;
        newMesh.uv = damagedBlade.uv;
        newMesh.uv2 = damagedBlade.uv2;
        filter = GetComponent<MeshFilter>();
        // The filter now renders this copy instead of the mesh it had before.
        filter.mesh = newMesh;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UpdateSword()
    {
        // The copy's vertices move from the damaged blade toward the repaired one by the hit share.
        var vertices = damagedBlade.vertices;
        var repairedVertices = repairedMesh.vertices;
        for (int i = 0; i < vertices.Length; i++)
        {
            vertices[i] = Vector3.Lerp(vertices[i], repairedVertices[i], s.hitPercentage);
        }
        newMesh.vertices = vertices;
    }
}
