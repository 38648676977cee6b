/*
 * Builds a flat ring-segment mesh in the XZ plane from an outer and an inner ring of vertices,
 * joined by two triangles per segment, and exposes its sweep as a progress value. Start records
 * the initial sweep as the full range and builds the mesh. The Value setter only moves endDeg, so
 * Recreate must be called afterwards before the change shows.
 */
using UnityEngine;

/** This creates an arc (well, fat circle - like a progress bar). */
class CASArc : CASProgress {

	public float startDeg;
	public float endDeg = 360;
	public float innerRadiusNormalized = 0.9f;
	public int nSegments = 30;
	public bool willChangeOften = true;
	
	/// <summary>
	/// Value is a fraction of the sweep recorded in Start: with startDeg 0 and an initial endDeg of
	/// 360, setting 0.25 puts endDeg at 90.
	/// </summary>
	public override float Value {
		get {
			return (endDeg - startDeg) / progressLength;
		}
		set {
			endDeg = startDeg + value * progressLength;
		}
	}
	
	private float progressLength=360;
	
	// ==============================================================
	
	void Awake ()
	{
		GetComponent<MeshFilter>().mesh = new Mesh();
	}
	
	// ==============================================================
	void Start ()
	{
		progressLength = endDeg - startDeg;
		Recreate();
	}
	
	// ==============================================================
	public override void Recreate ()
	{
		// The outer ring uses indices 0..nSegments and the inner ring the next nSegments+1; with
		// 30 segments that is 62 vertices and 180 triangle indices.
		int nVertices = 2 * (nSegments + 1);

		Vector3[] vertices = new Vector3[nVertices];
		float radius = (float)0.5;
		float radiusInner = radius * innerRadiusNormalized;
		int innerOffset = (nSegments + 1);

		float range = endDeg - startDeg;
		for (int i = 0; i < nSegments + 1; i++) {
			float rad = (float)i / (float)nSegments * range + startDeg;
			rad *= Mathf.Deg2Rad;

			vertices[i] = new Vector3(radius * Mathf.Cos(rad), 0, radius * Mathf.Sin(rad));
			vertices[i + innerOffset] = new Vector3(radiusInner * Mathf.Cos(rad), 0, radiusInner * Mathf.Sin(rad));
		}
		
		Vector2[] uv = new Vector2[nVertices];
		for (int i = 0; i < nSegments+1; i++) {
			// The UVs reuse the x and z positions, so they span -0.5 to 0.5.
			uv[i] = new Vector2(vertices[i].x, vertices[i].z);
			uv[i+innerOffset] = new Vector2(vertices[i+innerOffset].x , vertices[i+innerOffset].z);
		}

		int nTriangles = 2 * nSegments * 3;
		int[] triangles = new int[nTriangles];
		for (int i = 0; i < nSegments; ++i) {
			triangles[6*i+0] = i;
			triangles[6*i+1] = nSegments + 1 + i;
			triangles[6*i+2] = i + 1;

			triangles[6*i+3] = i + 1;
			triangles[6*i+4] = nSegments + 1 + i;
			triangles[6*i+5] = nSegments + 2 + i;
		}

		MeshFilter meshFilter = GetComponent<MeshFilter>();
		Mesh mesh = meshFilter.sharedMesh;
		if (mesh == null) {
			meshFilter.mesh = new Mesh();
			mesh = meshFilter.sharedMesh;
		}
		
		mesh.Clear();

		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		mesh.RecalculateNormals();
		
		if (!willChangeOften) {
			mesh.Optimize();
		}
	}
}
