/*
 * Cuts a source mesh with a plane and keeps only the part on one side, writing the result into its
 * own mesh; it also runs in edit mode. Setting Angle or changing a value in the inspector marks it
 * dirty, and Update re-slices only while it is dirty and a source mesh is set. With an axis flag
 * set, the plane normal is rebuilt from the angle in radians, turning in the XZ or YZ plane, so
 * animating Angle sweeps the cut along the road. Each source triangle is kept whole, dropped, or
 * clipped into one or two triangles, with UVs and normals interpolated along the cut edges.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[ExecuteInEditMode]
[RequireComponent(typeof(MeshRenderer))]
public class MapRoadSlicer : MonoBehaviour
{

    // Structures
    private struct IndexTest
    {
        /// <summary>
        /// Per-corner record for the current triangle: the source vertex index and whether it lies
        /// on the kept side.
        /// </summary>
        public int Index;
        public bool IsGood;
    }

    

    
    [SerializeField] Mesh OriginalMesh;
    /// <summary>
    /// Flips which side is kept: false keeps vertices on the positive side of the normal, true
    /// keeps the rest.
    /// </summary>
    [SerializeField] bool Side;
    [SerializeField] Vector3 SliceNormal;
    [SerializeField] Vector3 SlicePosition;
    [SerializeField] float angle;
    [SerializeField] bool sliceByXandZ;
    [SerializeField] bool sliceByYandZ;
    [SerializeField] RoadType type;
    [SerializeField] bool isForward;

    /// <summary>
    /// Every assignment marks the slice dirty, even with an unchanged value, so the next Update
    /// rebuilds the mesh.
    /// </summary>
    public float Angle 
    {
        get { return angle; }
        set 
        { 
            angle = value;
            isDirty = true;
        }
    }

    public bool CanUpdateSlice { get; set; }

    public RoadType Type
    {
        get
        {
            return type;
        }
    }

    public Mesh CurrentMesh
    {
        get { return currentMesh; }
    }

    public bool IsForward
    {
        get { return isForward; }
    }

    private Mesh currentMesh;

    private int goodCount;
    /// <summary>
    /// Last dropped and last kept corner of the current triangle; each is used only when it is the
    /// single corner on its side.
    /// </summary>
    private int failIndex;
    private int goodIndex;
    private int currentIndex;

    /// <summary>
    /// These lists are reused across slices and cleared at the start of each one instead of being
    /// allocated again.
    /// </summary>
    private List<Vector3> newVertices = new List<Vector3>();
    private List<Vector2> newUVs = new List<Vector2>();
    private List<Vector3> newNormals = new List<Vector3>();
    private List<int> newTriangles = new List<int>();
    private IndexTest[] indexTest = new IndexTest[3];
    private Plane localPLane = new Plane();

    private bool isDirty = true;

    void OnEnable()
    {
        currentMesh = new Mesh();
    }

    void OnDisable()
    {

    }

    void OnDestroy()
    {

    }

    public void OnValidate()
    {
        isDirty = true;
        OnSlice();
    }

    // Update is called once per frame
    void Update()
    {
        OnSlice();
    }

    public void Clear()
    {
        // When either mesh is missing, the filter's shared mesh becomes the output and is emptied
        // in place.
        if (currentMesh == null || OriginalMesh == null)
        {
            currentMesh = GetComponent<MeshFilter>().sharedMesh;
            currentMesh.MarkDynamic();
        }

        // Triangles are emptied before vertices, since Unity rejects triangle indices that point
        // past the vertex count.
        currentMesh.triangles = new int[0];
        currentMesh.vertices = new Vector3[0];
        currentMesh.normals = new Vector3[0];
        GetComponent<MeshFilter>().sharedMesh = currentMesh;
    }

    public void Slice(Vector3 worldNormal, Vector3 worldPoint)
    {
        localPLane = new Plane(worldNormal, worldPoint);
        Clear();

        Vector3[] vertices = OriginalMesh.vertices;
        Vector2[] uvs = OriginalMesh.uv;
        int[] indices = OriginalMesh.triangles;
        Vector3[] normals = OriginalMesh.normals;
        bool useNormal = normals != null && normals.Length > 0;

        newVertices.Clear();
        newUVs.Clear();
        newTriangles.Clear();
        newNormals.Clear();

        currentIndex = 0;


        for (int i = 0; i < indices.Length; i += 3)
        {
            goodCount = 0;
            failIndex = 0;

            // check all vertices of triangle for plane side. For example true - vertex on right side of plane
            for (int v = 0; v < 3; v++)
            {
                int currentVertex = indices[i + v];
                if (localPLane.GetSide(vertices[currentVertex]) ^ Side)
                {
                    indexTest[v].Index = currentVertex;
                    indexTest[v].IsGood = true;
                    goodCount++;
                    goodIndex = v;
                }
                else
                {
                    indexTest[v].Index = currentVertex;
                    indexTest[v].IsGood = false;
                    failIndex = v;
                }
            }

            

            //triangle is good
            if (goodCount == 3)
            {
                for (int v = 0; v < 3; v++)
                {
                    int currentVertex = indexTest[v].Index;
                    newVertices.Add(vertices[currentVertex]);
                    newUVs.Add(uvs[currentVertex]);
                    if (useNormal)
                    {
                        newNormals.Add(normals[currentVertex]);
                    }
                    // Every output vertex gets its own index, so output triangles share no
                    // vertices.
                    newTriangles.Add(currentIndex++);
                }
            }
            else if (goodCount == 0)
            {
                continue;
            }
            else if (goodCount == 1)
            {
                // Corners stay in source order (kept, next, next but one), so the clipped
                // triangle, which joins the kept corner to the two cut points, keeps its winding.
                int goodIndexVert = indexTest[goodIndex].Index;
                int failIndexVert1 = indexTest[(goodIndex + 2) % 3].Index;
                int failIndexVert2 = indexTest[(goodIndex + 1) % 3].Index;

                float ray1;
                Vector3 inter1 = RayPoint(localPLane, vertices[goodIndexVert], vertices[failIndexVert1], out ray1);

                float ray2;
                Vector3 inter2 = RayPoint(localPLane, vertices[goodIndexVert], vertices[failIndexVert2], out ray2);

                Vector3 normal1 = Vector3.zero;
                Vector3 normal2 = Vector3.zero;
                Vector3 normal3 = Vector3.zero;

                // UVs move the same fraction along each edge as the cut point: a cut a quarter of
                // the way from the kept corner takes a quarter of the UV difference.
                Vector2 uv1 = uvs[goodIndexVert] + (uvs[failIndexVert1] - uvs[goodIndexVert]) * ray1;
                Vector2 uv2 = uvs[goodIndexVert] + (uvs[failIndexVert2] - uvs[goodIndexVert]) * ray2;

                if (useNormal)
                {
                    normal3 = normals[goodIndexVert];
                    normal1 = normals[goodIndexVert] + (normals[failIndexVert1] - normals[goodIndexVert]) * ray1;
                    normal2 = normals[goodIndexVert] + (normals[failIndexVert2] - normals[goodIndexVert]) * ray2;
                }

                AddPoint(vertices[goodIndexVert], uvs[goodIndexVert], normal3, useNormal);
                AddPoint(inter2, uv2, normal2, useNormal);
                AddPoint(inter1, uv1, normal1, useNormal);

            }
            else if (goodCount == 2)
            {
                // With one corner dropped, the remaining quadrilateral of two kept corners and two
                // cut points is split into two triangles.
                int failIndexVert = indexTest[failIndex].Index;
                int goodIndexVert1 = indexTest[(failIndex + 2) % 3].Index;
                int goodIndexVert2 = indexTest[(failIndex + 1) % 3].Index;

                float ray1;
                Vector3 inter1 = RayPoint(localPLane, vertices[failIndexVert], vertices[goodIndexVert1], out ray1);

                float ray2;
                Vector3 inter2 = RayPoint(localPLane, vertices[failIndexVert], vertices[goodIndexVert2], out ray2);

                Vector3 normal1 = Vector3.zero;
                Vector3 normal2 = Vector3.zero;
                Vector3 normal3 = Vector3.zero;
                Vector3 normal4 = Vector3.zero;

                Vector2 uv1 = uvs[failIndexVert] + (uvs[goodIndexVert1] - uvs[failIndexVert]) * ray1;
                Vector2 uv2 = uvs[failIndexVert] + (uvs[goodIndexVert2] - uvs[failIndexVert]) * ray2;

                if (useNormal)
                {
                    normal3 = normals[goodIndexVert1];
                    normal4 = normals[goodIndexVert2];
                    normal1 = normals[failIndexVert] + (normals[goodIndexVert1] - normals[failIndexVert]) * ray1;
                    normal2 = normals[failIndexVert] + (normals[goodIndexVert2] - normals[failIndexVert]) * ray2;
                }

                AddPoint(inter1, uv1, normal1, useNormal);
                AddPoint(vertices[goodIndexVert2], uvs[goodIndexVert2], normal4, useNormal);
                AddPoint(vertices[goodIndexVert1], uvs[goodIndexVert1], normal3, useNormal);


                AddPoint(inter1, uv1, normal1, useNormal);
                AddPoint(inter2, uv2, normal2, useNormal);
                AddPoint(vertices[goodIndexVert2], uvs[goodIndexVert2], normal4, useNormal);
            }
        }

        // Vertices are set before triangles so the new indices are in range when they are
        // assigned.
        currentMesh.vertices = newVertices.ToArray();
        currentMesh.triangles = newTriangles.ToArray();
        currentMesh.uv = newUVs.ToArray();
        currentMesh.colors = OriginalMesh.colors;
        if (useNormal)
        {
            currentMesh.normals = newNormals.ToArray();
        }
        currentMesh.Optimize();
        currentMesh.RecalculateBounds();

    }

    /// <summary>
    /// Returns where the segment from p0 to p1 meets the plane and what fraction of the segment
    /// lies before it; the ray's direction is normalized, so distance uses the edge's units.
    /// Example: p0 (0,0,0), p1 (4,0,0) and the plane x = 1 give distance 1 and percent 0.25.
    /// </summary>
    public Vector3 RayPoint(Plane plane, Vector3 p0, Vector3 p1, out float percent)
    {
        Ray ray = new Ray(p0, ( p1 - p0));

        float distance;
        plane.Raycast(ray, out distance);
        float pointsDistance = (p1 - p0).magnitude;

        percent = distance / pointsDistance;
        return ray.GetPoint(distance);
    }

    private void AddPoint(Vector3 p, Vector2 uv, Vector3 normal, bool useNormal)
    {
        newVertices.Add(p);
        newUVs.Add(uv);
        if (useNormal)
        {
            newNormals.Add(normal);
        }
        newTriangles.Add(currentIndex++);
    }

    private void OnSlice()
    {
        // A missing output mesh is recreated, which forces a new slice.
        if (currentMesh == null)
        {
            currentMesh = new Mesh();
            isDirty = true;
        }

        if (isDirty && OriginalMesh != null)
        {
            
            // The serialized normal is normalized in place, then replaced if an axis flag is set;
            // with both flags set, the YZ rotation wins. Example: the XZ flag and angle 0 give
            // normal (1, 0, 0), and angle π/2 gives about (0, 0, 1).
            SliceNormal.Normalize();
            if (sliceByXandZ)
            {
                SliceNormal = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
            }

            if (sliceByYandZ)
            {
                SliceNormal = new Vector3(0, Mathf.Cos(angle), Mathf.Sin(angle));
            }

            // The plane is tested directly against the source mesh's own vertex coordinates, with
            // no transform applied.
            Slice(SliceNormal, SlicePosition);
            isDirty = false;
        }
    }

}
