/*
 * Draws a flat grid mesh as water in play and edit mode, and feeds wave settings and a refraction
 * texture to its material. Awake builds the mesh, sets the wave parameters and puts the object on
 * the Water layer. Before each render, a companion camera that skips that layer is found or
 * created, matched to the main camera, and its render texture is bound to the material. OnDestroy
 * frees the mesh, the camera and its texture.
 */
namespace TORVILOR
{
	using UnityEngine;
	
	[ExecuteInEditMode]
	public class Water : MonoBehaviour
	{
		public float WaveDirection;
		public int TileWidth = 10;
		public int TileHeight = 10;
		public float TileScale = 1f;
		public float WaveAmplitude = 2f;
		public float WaveFrequency = 1f;
		public float WaveSteepness = 10f;
		public float WaveSpeed = 1f;
		public float RenderTexturePrecision = 1f;
		
		protected Camera mRefractionCamera;
		
		protected Material mMaterial;
		
		void Awake()
		{
			ResetMesh();
			
			mMaterial = this.GetComponent<MeshRenderer>().sharedMaterial;
			
			// ResetWave does nothing while mMaterial is null, so the material must be fetched
			// before it runs.
			ResetWave();
			
			// The refraction camera's culling mask leaves out this layer, so the water never draws
			// into its own refraction.
			gameObject.layer = LayerMask.NameToLayer("Water");
			
			Camera.main.depthTextureMode |= DepthTextureMode.Depth;
		}
		
		void OnDestroy()
		{
			MeshFilter tMeshFilter = this.GetComponent<MeshFilter>();
			if (tMeshFilter && tMeshFilter.sharedMesh)
			{
				DestroyImmediate(tMeshFilter.sharedMesh);
			}
			if (mRefractionCamera)
			{
				// So are the refraction camera and its texture.
				DestroyImmediate(mRefractionCamera.targetTexture);
				DestroyImmediate(mRefractionCamera.gameObject);
			}
		}
		
		public void ResetMesh()
		{
			MeshFilter tMeshFilter = this.GetComponent<MeshFilter>();
			if (tMeshFilter == null)
			{
				tMeshFilter = gameObject.AddComponent<MeshFilter>();
			}
			
			// A W by H grid of tiles needs (W+1)*(H+1) vertices and six indices per tile, so the
			// default 10 by 10 grid gives 121 vertices and 600 indices.
			int tVertexCount = (TileHeight + 1) * (TileWidth + 1);
			
			Vector3[] tVertices = new Vector3[tVertexCount];
			
			int[] tTriangles = new int[TileWidth * TileHeight * 6];
			
			Vector2[] tUVs = new Vector2[tVertexCount];
			
			Vector2 tUVStep = new Vector2(1f / TileWidth, 1f / TileHeight);
			
			Vector3 tScale = new Vector3(TileWidth, 0f, TileHeight) * TileScale;
			
			// Shifting by half the size centres the grid on the object's origin.
			Vector3 tOffset = -tScale / 2f;
			
			for (int i = 0; i < tVertexCount; ++i)
			{
				int tX = i % (TileWidth + 1);
				
				int tZ = i / (TileWidth + 1);
				
				tVertices[i] = tOffset + new Vector3(tX * TileScale, 0f, tZ * TileScale);
				
				tUVs[i] = new Vector2(tX * tUVStep.x, tZ * tUVStep.y);
			}
			
			int tTriangleIndex = 0;
			
			for (int tZ = 0; tZ < TileHeight; ++tZ)
			{
				int tStartIndex = tZ * (TileWidth + 1);
				
				for (int tX = 0; tX < TileWidth; ++tX)
				{
					// Each tile becomes two triangles, using its lower-left vertex, the vertex
					// above it (start+W+1) and the one above-right (start+W+2); with W=2, the
					// first tile gives 0,4,1 and 0,3,4.
					tTriangles[tTriangleIndex++] = tStartIndex;
					tTriangles[tTriangleIndex++] = tStartIndex + (2 + TileWidth);
					tTriangles[tTriangleIndex++] = tStartIndex + 1;
					tTriangles[tTriangleIndex++] = tStartIndex;
					tTriangles[tTriangleIndex++] = tStartIndex + (1 + TileWidth);
					tTriangles[tTriangleIndex++] = tStartIndex + (2 + TileWidth);
					
					tStartIndex++;
				}
			}
			
			if (!tMeshFilter.sharedMesh)
			{
				tMeshFilter.sharedMesh = new Mesh();
			}
			
			// Clearing first lets a reused mesh take a new vertex count without old triangles
			// pointing past the end.
			tMeshFilter.sharedMesh.Clear();
			tMeshFilter.sharedMesh.name = "_flat";
			tMeshFilter.sharedMesh.vertices = tVertices;
			tMeshFilter.sharedMesh.uv = tUVs;
			tMeshFilter.sharedMesh.triangles = tTriangles;
			tMeshFilter.sharedMesh.RecalculateNormals();
		}
		
		public void ResetWave()
		{
			if (mMaterial)
			{
				// Degrees become a direction of length 0.1, with sine on X and cosine on Z, so 0
				// gives (0, 0.1) and 90 gives (0.1, 0); only the first wave slot is filled.
				float tDirX = Mathf.Sin(Mathf.Deg2Rad * WaveDirection) * 0.1f;
				
				float tDirZ = Mathf.Cos(Mathf.Deg2Rad * WaveDirection) * 0.1f;
				mMaterial.SetVector("_GDirectionAB", new Vector4(tDirX, tDirZ, 0f, 0f));
				
				mMaterial.SetVector("_GDirectionCD", Vector4.zero);
				
				mMaterial.SetVector("_GAmplitude", new Vector4(WaveAmplitude, 0f, 0f, 0f));
				
				mMaterial.SetVector("_GFrequency", new Vector4(WaveFrequency, 0f, 0f, 0f));
				
				mMaterial.SetVector("_GSteepness", new Vector4(WaveSteepness, 0f, 0f, 0f));
				
				mMaterial.SetVector("_GSpeed", new Vector4(WaveSpeed, 0f, 0f, 0f));
			}
		}
		
		void OnWillRenderObject()
		{
			Camera tMainCamera = Camera.main;
			
			if (!mRefractionCamera)
			{
				// The camera is looked up by a name built from this object's name, so one already
				// in the scene is reused; an object with that name but no Camera is destroyed and
				// replaced.
				string tName = gameObject.name + "______torvilor_refraction_camera";
				
				GameObject tObj = GameObject.Find(tName);
				
				if (tObj)
				{
					mRefractionCamera = tObj.GetComponent<Camera>();
					
					if (mRefractionCamera == null)
					{
						UnityEngine.Object.Destroy(tObj);
					}
				}
				
				if (mRefractionCamera == null)
				{
					tObj = new GameObject(tName);
					
					mRefractionCamera = tObj.AddComponent<Camera>();
					
					mRefractionCamera.clearFlags = tMainCamera.clearFlags;
					
					mRefractionCamera.renderingPath = RenderingPath.Forward;
					
					mRefractionCamera.cullingMask = mRefractionCamera.cullingMask & ~(1 << LayerMask.NameToLayer("Water"));
					
					mRefractionCamera.fieldOfView = tMainCamera.fieldOfView;
					
					mRefractionCamera.nearClipPlane = tMainCamera.nearClipPlane;
					
					mRefractionCamera.farClipPlane = tMainCamera.farClipPlane;
				}
			}
			
			if (!mRefractionCamera.targetTexture)
			{
				ResetRefractionTexture();
			}
			
			// The main camera's pose is copied on every render, so the refraction view stays lined
			// up with it.
			mRefractionCamera.transform.position = tMainCamera.transform.position;
			
			mRefractionCamera.transform.rotation = tMainCamera.transform.rotation;
			
			if (mRefractionCamera && mRefractionCamera.targetTexture && mMaterial)
			{
				mMaterial.SetTexture("_RefractionTex", mRefractionCamera.targetTexture);
			}
		}
		
		public void ResetRefractionTexture()
		{
			// Size follows the main camera scaled by RenderTexturePrecision, so 1920x1080 at 0.5
			// gives 960x540, with a 24-bit depth buffer.
			RenderTexture tRefractionTexture = new RenderTexture(
				Mathf.FloorToInt(Camera.main.pixelWidth * RenderTexturePrecision), 
				Mathf.FloorToInt(Camera.main.pixelHeight * RenderTexturePrecision), 
				24);
			tRefractionTexture.hideFlags = (HideFlags.DontSave);
			
			mRefractionCamera.targetTexture = tRefractionTexture;
			
			mRefractionCamera.Render();
		}
	}
}
