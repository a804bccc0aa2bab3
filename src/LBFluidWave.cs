/*
 * Builds a disc-shaped water mesh in code and animates ripples on it. The outline comes from
 * Precision rays cast outwards from the centre at BaseHeight, each stopped by a collider in
 * EdgeLayerMask or at MaxRadius; rings of vertices are spaced between centre and outline, with a
 * flat bottom and a skirt below. Each frame Update rebuilds the ring positions if BaseHeight
 * changed, sets every top vertex to base height plus the summed sine heights of the active waves,
 * ages and removes waves, then recomputes normals. Waves are added at local or world points up to
 * MaxWaveCount, and OnPress adds one where a camera ray hits this object's generated BoxCollider
 * and then raises OnTouch.
 */
using UnityEngine;
using System.Collections.Generic;

public class LBFluidWave : MonoBehaviour
{
	//debug mode
	public bool IsDebug = false;

	//移动速度
	public float MoveSpeed = 5;
	//最大范围
	public float MaxRange = 1.0f;
	//频率
	public float Frequency = 3.0f;

	//持续时间
	public float Duration = 1.0f;
	//持续后衰减
	public float Damping = 0.1f;

	//销毁衰减
	public float DestoryDamping = 0.5f;
	//销毁延迟
	public float DestoryDelay = 6.0f;

	//最大半径
	public float MaxRadius = 10;

	//边缘 射线检测相交次数
	public int Precision = 12;
	//中心
	public int PrecisionCircle = 15;

	//最大波数
	public int MaxWaveCount = 10;
	//检测性能
	public LayerMask EdgeLayerMask = ~0;

	protected float mBaseHeight = 1.0f;
	public float BaseHeight
	{
		get
		{
			return mBaseHeight;
		}
		// Only marks the outline as stale; the vertices, outline rays and collider are rebuilt by
		// UpdateHeight on the next Update.
		set
		{
			mBaseHeight = value;
			mBaseHeightDirty = true;
		}
	}

	// 使用的颜色
	protected Color mColor = new Color(0.1f, 0.8f, 1f, 0.9f);
	public Color Color
	{
		get
		{
			return mColor;
		}
		// Before Start there is no renderer; the stored value is applied when
		// InitMeshAndMeshRender creates the material.
		set
		{
			mColor = value;
			if(mMeshRender != null)
			{
				mMeshRender.GetComponent<Renderer>().material.color = mColor;
			}
		}
	}

	//平滑值，越大越锐利
	protected float mSmoothValue = 5.0f;
	public float SmoothValue
	{
		get
		{
			return mSmoothValue;
		}
		set
		{
			mSmoothValue = value;
			if(mMeshRender != null)
			{
				mMeshRender.GetComponent<Renderer>().material.SetFloat("_Smooth", mSmoothValue);
			}
		}
	}

	//内部数据
	protected Mesh mMesh;
	protected MeshRenderer mMeshRender;

	//顶点数组
	protected Vector3[] mVertices;
	//顶点颜色
	protected Color[] mColors;
	//顶点法线
	protected Vector3[] mNormals;
	//索引数组
	protected int[] mIndices;

	//当前波信息
	protected List<LBWaveInfo> mWaves = new List<LBWaveInfo>();

	//边缘射线检测点
	protected Vector3[] mRayTests;

	//半径边缘波开始下标
	protected int mWaveVerticeEndIndex;

	//baseheight 状态 
	protected bool mBaseHeightDirty = false;

	protected BoxCollider mCollider;

	/// <summary>
	/// 水波事件
	/// </summary>
	public delegate void EventNotify(LBFluidWave sender);
	public event EventNotify OnTouch;

	void Start()
	{
		// Start must create the mesh before InitVertices, because UpdateHeight writes into mMesh.
		mBaseHeightDirty = true;

		InitMeshAndMeshRender();
		InitVertices();
	}

	void OnDestroy()
	{
		// The mesh and material are made in code, so they go with the component.
		Object.Destroy(mMesh);
		if(mMeshRender != null)
		{
			Object.Destroy(mMeshRender.GetComponent<Renderer>().material);
		}
	}

	protected void InitMeshAndMeshRender()
	{
		//创建mesh
		mMesh = new Mesh();
		gameObject.AddComponent<MeshFilter>().mesh = mMesh;

		//创建meshrenderer
		mMeshRender = gameObject.AddComponent<MeshRenderer>();

		// The material is made in code, so OnDestroy destroys it with the mesh.
		mMeshRender.GetComponent<Renderer>().material = new Material(Shader.Find("LBShader/Fluid Wave"));

		mMeshRender.GetComponent<Renderer>().material.color = Color;
		mMeshRender.GetComponent<Renderer>().material.SetFloat("_Smooth", SmoothValue);
	}

	protected void InitVertices()
	{
		//初始顶点值
		int verticeCount = Precision * PrecisionCircle + Precision + 2;
		mWaveVerticeEndIndex = Precision * PrecisionCircle;
		mVertices = new Vector3[verticeCount];
		mColors = new Color[verticeCount];
		mNormals = new Vector3[verticeCount];

		for(int i = 0; i < verticeCount; ++i)
		{
			mVertices[i] = Vector3.zero;
			mColors[i] = Color.white;
			mNormals[i] = Vector3.up;
		}

		//计算射线检测
		mRayTests = new Vector3[Precision];
		mBaseHeightDirty = true;
		// Fills the top centre, rings and collider at BaseHeight; the outline is then cast again
		// from local y 0 for the bottom edge, which is why the order matters.
		UpdateHeight();
		CalcEdgeRayTests(Vector3.zero);
		for(int i = 0; i < Precision; ++i)
		{
			mVertices[mWaveVerticeEndIndex + 1 + i] = mRayTests[i];
			// Bottom edge and bottom centre sit at local y 0, and UpdateVertices never touches
			// them.
			mVertices[mWaveVerticeEndIndex + 1 + i].y = 0;
		}
		mVertices[mVertices.Length - 1] = Vector3.zero;

		//初始索引值
		verticeCount = 3 * Precision * 4 + (PrecisionCircle - 1) * Precision * 6;
		mIndices = new int[verticeCount];

		int indIndex = 0;

		for(int i = 0; i < Precision; ++i)
		{
			mIndices[indIndex++] = 0;
			// The last spoke wraps back to spoke 0 (vertex 1) to close the fan.
			mIndices[indIndex++] = i != Precision - 1 ? i + 2 : i + 2 - Precision;
			mIndices[indIndex++] = i + 1;
		}

		for(int i = 0; i < PrecisionCircle - 1; ++i)
		{
			for(int k = 0; k < Precision; ++k)
			{
				mIndices[indIndex++] = 1 + Precision * i + k;
				mIndices[indIndex++] = k != Precision - 1 ? Precision + Precision * i + 2 + k : Precision * i + 2 + k;
				mIndices[indIndex++] = Precision + Precision * i + 1 + k;

				mIndices[indIndex++] = 1 + Precision * i + k;
				mIndices[indIndex++] = k != Precision - 1 ? 2 + Precision * i + k : 2 + Precision * i + k - Precision;
				mIndices[indIndex++] = k != Precision - 1 ? 2 + Precision * i + Precision + k : 2 + Precision * i + k;
			}
		}

		for(int i = 0; i < Precision; ++i)
		{
			mIndices[indIndex++] = mVertices.Length - 1;
			mIndices[indIndex++] = mWaveVerticeEndIndex + i + 1;
			mIndices[indIndex++] = i != Precision - 1 ? mWaveVerticeEndIndex + i + 2 : mWaveVerticeEndIndex + i + 2 - Precision;
		}

		for(int i = 0; i < Precision; ++i)
		{
			mIndices[indIndex++] = mWaveVerticeEndIndex + 1 + i;
			// mWaveVerticeEndIndex + 1 + i - Precision is spoke i of the outermost top ring, so
			// the skirt joins that ring to the bottom edge.
			mIndices[indIndex++] = mWaveVerticeEndIndex + 1 + i - Precision;
			mIndices[indIndex++] = i != Precision - 1 ? mWaveVerticeEndIndex + 2 + i : mWaveVerticeEndIndex + 2 + i - Precision;

			mIndices[indIndex++] = mWaveVerticeEndIndex + 1 + i - Precision;
			mIndices[indIndex++] = i != Precision - 1 ? mWaveVerticeEndIndex + 2 + i - Precision : mWaveVerticeEndIndex + 2 + i - Precision - Precision;
			mIndices[indIndex++] = i != Precision - 1 ? mWaveVerticeEndIndex + 2 + i : mWaveVerticeEndIndex + 2 + i - Precision;
		}

		mMesh.colors = mColors;
		mMesh.vertices = mVertices;
		mMesh.normals = mNormals;
		mMesh.triangles = mIndices;
	}

	//计算边缘射线检测点
	protected void CalcEdgeRayTests(Vector3 srcPoint)
	{
		// Unit-circle directions in local space are moved to world space, cast from the world
		// source point, and the hit or MaxRadius end point is moved back to local space.
		float anglePrecision = 6.28f / Precision;
		for(int i = 0; i < Precision; ++i)
		{
			mRayTests[i].y = srcPoint.y;
			mRayTests[i].x = Mathf.Cos(i * anglePrecision);
			mRayTests[i].z = Mathf.Sin(i * anglePrecision);
			mRayTests[i] = gameObject.transform.localToWorldMatrix.MultiplyPoint(mRayTests[i]);
		}

		srcPoint = gameObject.transform.localToWorldMatrix.MultiplyPoint(srcPoint);

		for(int i = 0; i < Precision; ++i)
		{
			RaycastHit hitInfo;
			if(Physics.Raycast(srcPoint, mRayTests[i] - srcPoint, out hitInfo, MaxRadius, EdgeLayerMask))
			{
				mRayTests[i] = hitInfo.point;
			}
			else
			{
				// Without a hit the point lies exactly MaxRadius from the source in world units
				// along the spoke direction.
				mRayTests[i] = srcPoint + (mRayTests[i] - srcPoint).normalized * MaxRadius;
			}
			mRayTests[i] = gameObject.transform.worldToLocalMatrix.MultiplyPoint(mRayTests[i]);
		}
	}

	void Update()
	{
		UpdateHeight();
		UpdateVertices();
		UpdateWaves();
		UpdateNormals();
	}

	//更新基础定点
	protected void UpdateHeight()
	{
		if(mBaseHeightDirty)
		{
			Vector3 srcPoint = new Vector3(0, mBaseHeight, 0);
			CalcEdgeRayTests(srcPoint);

			int vertexIndex = 1;
			float difAngle = 1.0f / PrecisionCircle;

			mVertices[0] = srcPoint;

			for(int i = 0; i < PrecisionCircle; ++i)
			{
				// Ring i sits at (i + 1) / PrecisionCircle of the way to the outline, so the first
				// of 15 rings is at 1/15 and the outermost lands on the outline.
				float ratio = difAngle * (i + 1);

				for(int k = 0; k < Precision; ++k)
				{
					mVertices[vertexIndex++] = Vector3.Lerp(srcPoint, mRayTests[k], ratio);
				}
			}

			mMesh.vertices = mVertices;
			mBaseHeightDirty = false;

			//force collider
			if(mCollider == null)
			{
				mCollider = gameObject.AddComponent<BoxCollider>();
			}

			float xMin = float.MaxValue;
			float zMin = float.MaxValue;
			float xMax = float.MinValue;
			float zMax = float.MinValue;
			for(int i = 0; i < Precision; ++i)
			{
				xMin = Mathf.Min(mRayTests[i].x, xMin);
				zMin = Mathf.Min(mRayTests[i].z, zMin);
				xMax = Mathf.Max(mRayTests[i].x, xMax);
				zMax = Mathf.Max(mRayTests[i].z, zMax);
			}

			// A zero-height box spanning the outline's x and z bounds at BaseHeight; outline x
			// from -3 to 5 gives size 8 and centre 1.
			mCollider.size = new Vector3(xMax - xMin, 0.0f, zMax - zMin);
			mCollider.center = new Vector3((xMax + xMin) / 2.0f, BaseHeight, (zMax + zMin) / 2.0f);
		}
	}

	//更新顶点数组
	protected void UpdateVertices()
	{
		//更新除边缘的顶点
		for(int i = 0; i <= mWaveVerticeEndIndex; ++i)
		{
			// Height is rebuilt from scratch each frame, so waves never accumulate over frames.
			mVertices[i].y = mBaseHeight;

			for(int k = 0; k < mWaves.Count; ++k)
			{
				mVertices[i].y += CalcWaveDepth(mWaves[k], new Vector2(mVertices[i].x, mVertices[i].z));
			}

			// Heights are floored at 0, so the surface never dips below the bottom plane.
			mVertices[i].y = Mathf.Max(0, mVertices[i].y);
		}

		mMesh.vertices = mVertices;
	}

	//更新波
	protected void UpdateWaves()
	{
		int removeIndex = -1;

		//更新波数组
		for(int i = 0; i < mWaves.Count; ++i)
		{
			mWaves[i].Time += Time.deltaTime;

			//水波完成，删除水波
			if(mWaves[i].Duration >= 0.0f && mWaves[i].Time > mWaves[i].Duration && mWaves[i].Time - mWaves[i].Duration >= mWaves[i].DestoryDelay)
			{
				removeIndex = i;
			}
		}

		//删除水波
		if(removeIndex != -1)
		{
			// At most one wave, the last qualifying one, is removed per frame; the rest wait for
			// later frames.
			mWaves.RemoveAt(removeIndex);
		}
	}

	//更新法线
	protected void UpdateNormals()
	{
		//更新中心点法线
		mNormals[0] = Vector3.zero;
		// Centre normal sums the cross products with each pair of neighbouring first-ring spokes,
		// wrapping the last spoke to spoke 1.
		for(int i = 1; i <= Precision; ++i)
		{
			if(Precision == i)
			{
				mNormals[0] += Vector3.Cross(mVertices[1] - mVertices[0], mVertices[i] - mVertices[0]);
			}
			else
			{
				mNormals[0] += Vector3.Cross(mVertices[i + 1] - mVertices[0], mVertices[i] - mVertices[0]);
			}
		}
		mNormals[0].Normalize();

		int index = 1;

		//更新中间
		for(int i = 0; i < PrecisionCircle; ++i)
		{
			// Each ring vertex sums four cross products with its next spoke, outer, previous spoke
			// and inner neighbour; the first ring uses the centre as inner neighbour, spokes 0 and
			// Precision - 1 wrap, and for the outermost ring index + Precision is the matching
			// bottom edge vertex. Bottom vertices keep their initial up normal.
			for(int k = 0; k < Precision; ++k)
			{
				mNormals[index] = Vector3.zero;

				if(i == 0)
				{
					if(k == Precision - 1)
					{
						mNormals[index] += Vector3.Cross(mVertices[index + 1 - Precision] - mVertices[index], mVertices[index + Precision] - mVertices[index]);
						mNormals[index] += Vector3.Cross(mVertices[index + Precision] - mVertices[index], mVertices[index - 1] - mVertices[index]);
						mNormals[index] += Vector3.Cross(mVertices[index - 1] - mVertices[index], mVertices[0] - mVertices[index]);
						mNormals[index] += Vector3.Cross(mVertices[0] - mVertices[index], mVertices[index + 1 - Precision] - mVertices[index]);
					}
					else if(k == 0)
					{
						mNormals[index] += Vector3.Cross(mVertices[index + 1] - mVertices[index], mVertices[index + Precision] - mVertices[index]);
						mNormals[index] += Vector3.Cross(mVertices[index + Precision] - mVertices[index], mVertices[index + Precision - 1] - mVertices[index]);
						mNormals[index] += Vector3.Cross(mVertices[index + Precision - 1] - mVertices[index], mVertices[0] - mVertices[index]);
						mNormals[index] += Vector3.Cross(mVertices[0] - mVertices[index], mVertices[index + 1] - mVertices[index]);
					}
					else
					{
						mNormals[index] += Vector3.Cross(mVertices[index + 1] - mVertices[index], mVertices[index + Precision] - mVertices[index]);
						mNormals[index] += Vector3.Cross(mVertices[index + Precision] - mVertices[index], mVertices[index - 1] - mVertices[index]);
						mNormals[index] += Vector3.Cross(mVertices[index - 1] - mVertices[index], mVertices[0] - mVertices[index]);
						mNormals[index] += Vector3.Cross(mVertices[0] - mVertices[index], mVertices[index + 1] - mVertices[index]);
					}
				}
				else
				{
					if(k == Precision - 1)
					{
						mNormals[index] += Vector3.Cross(mVertices[index + 1 - Precision] - mVertices[index], mVertices[index + Precision] - mVertices[index]);
						mNormals[index] += Vector3.Cross(mVertices[index + Precision] - mVertices[index], mVertices[index - 1] - mVertices[index]);
						mNormals[index] += Vector3.Cross(mVertices[index - 1] - mVertices[index], mVertices[index - Precision] - mVertices[index]);
						mNormals[index] += Vector3.Cross(mVertices[index - Precision] - mVertices[index], mVertices[index + 1 - Precision] - mVertices[index]);
					}
					else if(k == 0)
					{
						mNormals[index] += Vector3.Cross(mVertices[index + 1] - mVertices[index], mVertices[index + Precision] - mVertices[index]);
						mNormals[index] += Vector3.Cross(mVertices[index + Precision] - mVertices[index], mVertices[index + Precision - 1] - mVertices[index]);
						mNormals[index] += Vector3.Cross(mVertices[index + Precision - 1] - mVertices[index], mVertices[index - Precision] - mVertices[index]);
						mNormals[index] += Vector3.Cross(mVertices[index - Precision] - mVertices[index], mVertices[index + 1] - mVertices[index]);
					}
					else
					{
						mNormals[index] += Vector3.Cross(mVertices[index + 1] - mVertices[index], mVertices[index + Precision] - mVertices[index]);
						mNormals[index] += Vector3.Cross(mVertices[index + Precision] - mVertices[index], mVertices[index - 1] - mVertices[index]);
						mNormals[index] += Vector3.Cross(mVertices[index - 1] - mVertices[index], mVertices[index - Precision] - mVertices[index]);
						mNormals[index] += Vector3.Cross(mVertices[index - Precision] - mVertices[index], mVertices[index + 1] - mVertices[index]);
					}
				}

				mNormals[index].Normalize();
				index++;
			}
		}

		mMesh.normals = mNormals;

		//绘制法线
		if(IsDebug)
		{
			for(int i = 0; i < mNormals.Length; ++i)
			{
				Debug.DrawLine(transform.localToWorldMatrix.MultiplyPoint(mVertices[i]), transform.localToWorldMatrix.MultiplyPoint(mVertices[i] + mNormals[i]), Color.red);
			}

			Debug.Log("Wave Count: " + mWaves.Count);
		}

	}

	//给定一个波，计算此波的深度。
	protected float CalcWaveDepth(LBWaveInfo waveSource, Vector2 point)
	{
		//计算距离
		float distance = (point - waveSource.Position).magnitude;
		//计算时间差
		float difTime = distance / waveSource.MoveSpeed;
		// The ripple reaches a point distance / MoveSpeed after it starts; before that difTime is
		// 0 and sin(0) leaves the point flat.
		difTime = waveSource.Time - difTime;
		difTime = Mathf.Max(difTime, 0);

		float range = 0.0f;

		//滤波衰减(振幅半径差)
		if(waveSource.Duration >= 0.0f && difTime > waveSource.Duration)
		{
			// After Duration the amplitude shrinks by DestoryDamping per second, on top of the
			// Damping * distance loss below, and never goes below 0.
			range = waveSource.MaxRange - (difTime - waveSource.Duration) * waveSource.DestoryDamping;
		}
		else
		{
			range = waveSource.MaxRange;
		}
		range -= waveSource.Damping * distance;
		range = Mathf.Max(0, range);

		//正弦波
		return Mathf.Sin(difTime * waveSource.Frequency) * range;
	}

	/// <summary>
	/// 添加一个位置（本地位置）
	/// </summary>
	public void AddWaveInLocalPosition(Vector2 pos)
	{
		AddWaveInLocalPosition(pos, MoveSpeed, MaxRange, Frequency, Damping, Duration, DestoryDamping, DestoryDelay);
	}

	/// <summary>
	/// 添加一个位置（本地位置）
	/// </summary>
	public void AddWaveInLocalPosition(Vector2 pos, float moveSpeed, float maxRange, float frequency, float damping = 0.1f, float duration = -1.0f, float destoryDamping = 0.1f, float destoryDelay = 5.0f)
	{
		// Once MaxWaveCount waves exist, new requests are dropped without notice.
		if(MaxWaveCount <= mWaves.Count)
		{
			return;
		}

		LBWaveInfo waveInfo = new LBWaveInfo();
		waveInfo.Time = 0;
		waveInfo.MoveSpeed = moveSpeed;
		waveInfo.MaxRange = maxRange;
		waveInfo.Frequency = frequency;
		waveInfo.Position = pos;
		// The default duration of -1 gives a wave that never decays after Duration and is never
		// removed.
		waveInfo.Duration = duration;
		waveInfo.Damping = damping;
		waveInfo.DestoryDamping = destoryDamping;
		waveInfo.DestoryDelay = destoryDelay;

		mWaves.Add(waveInfo);
	}

	/// <summary>
	/// 添加一个位置
	/// </summary>
	public void AddWaveInWorldPosition(Vector3 pos)
	{
		AddWaveInWorldPosition(pos, MoveSpeed, MaxRange, Frequency, Damping, Duration, DestoryDamping, DestoryDelay);
	}

	/// <summary>
	/// 添加一个位置（世界坐标位置）
	/// </summary>
	public void AddWaveInWorldPosition(Vector3 pos, float moveSpeed, float maxRange, float frequency, float damping = 0.1f, float duration = -1.0f, float destoryDamping = 0.1f, float destoryDelay = 5.0f)
	{
		Vector3 localPos = transform.worldToLocalMatrix.MultiplyPoint(pos);

		// Only local x and z are kept, matching the vertex x and z used by CalcWaveDepth.
		AddWaveInLocalPosition(new Vector2(localPos.x, localPos.z), moveSpeed, maxRange, frequency, damping, duration, destoryDamping, destoryDelay);
	}

	//按下事件
	void OnPress(bool isPressed)
	{
		if(isPressed)
		{
			//屏幕触控坐标转化为世界坐标
			Ray ray = Camera.main.ScreenPointToRay(UICamera.currentTouch.pos);

			RaycastHit hit;
			// Only the nearest hit counts, and it must be this object, which the BoxCollider from
			// UpdateHeight makes hittable.
			if(Physics.Raycast(ray, out hit) && hit.transform.gameObject == gameObject)
			{
				AddWaveInWorldPosition(hit.point);
				if(OnTouch != null)
				{
					OnTouch(this);
				}
			}
		}
	}

	//拖动事件
	void OnDragStart()
	{
	}

	void OnDrag(Vector2 delta)
	{
	}

	void OnDragEnd()
	{
	}
}
