/*
 * Animates a grid mesh as a rolling surface. Each frame, every interior vertex gets a height from
 * Perlin noise sampled at its x and z, with the sample point shifted over time by speed. Vertices
 * on the grid's border keep their original heights.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Wawe/Wave Water")]
[RequireComponent (typeof (MeshFilter))]
public class WaterWave : MonoBehaviour {
	
	Vector3[] mBaseVertices;
	MeshFilter mMeshFilter;
	Mesh mMesh;
	
	public float scale = 2f;
	public float speed = 0.7f;
	
	public Vector2 wawesScale = new Vector2(0.25f,1.5f);
	
	public Vector2 border = Vector2.zero;
	
	public void PauseGame(){
		this.enabled = false;
	}
	
	public void UnPauseGame(){
		this.enabled = true;
	}
	
	void Start () {
		mMeshFilter = GetComponent<MeshFilter>();
		mMesh = mMeshFilter.mesh;
		mBaseVertices = mMesh.vertices;
		
	}
	
	void Update () {
		
		Vector3 tVert;
		float tXOff = Time.time * speed + 0.1365143f;
		float tZOff = Time.time * speed + 1.21688f;
		
		int x, z;
		int c = mBaseVertices.Length;
		for(int i = 0; i < c ;i++){
			
			tVert = mBaseVertices[i];
			
			// border.x must be the number of vertices per row and border.y the number of rows.
			// With border.x = 11, vertex 25 is row 2, column 3.
			z = (int) (i / border.x);
			x = i - (int) (z * border.x);
			
			if (z == 0 || z == border.y - 1 || x == 0 || x == border.x - 1)
			continue;

			
			tVert.y = Mathf.PerlinNoise(tXOff + tVert.x * wawesScale.x,  tZOff + tVert.z * wawesScale.y) * scale;
			mBaseVertices[i] = tVert;
			
		}
		
		
		mMesh.vertices = mBaseVertices;
		mMesh.RecalculateNormals();
		mMesh.RecalculateBounds();
	}
	
}
