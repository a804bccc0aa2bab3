/*
 * Paints a brush texture into a render texture that is shown as this object's material texture,
 * wherever a ray hits the object's own non-convex MeshCollider. Awake loads the blank texture,
 * creates the render target, allocates the fill grid and builds the paint material;
 * RenderToTexture needs that material, so it must exist before any drawing. Screen positions
 * become rays from the main camera, and each hit's UV is clamped to a square or circle, turned
 * into pixel coordinates with v flipped, and stamped once, or nine times in seamless mode. Each
 * hit also marks one cell of a FillTileNum by FillTileNum grid, which IsFinishDraw measures
 * against a pass rate; Clear resets both the pixels and the grid.
 */
using UnityEngine;

public class LBDrawingboard : MonoBehaviour
{
	//文字画板
	//可绘制（文字笔刷），无限绘制较慢，建议限制绘制范围

	//渲染缓冲
	protected RenderTexture mRenderTexture;
	//白板
	protected Texture mNoneTexture;
	//画笔材质球
	protected Material mPaintMat;
	//画笔纹理
	public Texture PaintBrush;

	//填充标记
	protected bool[] mFillSign;
	//当前填充数量
	protected int mCurFillCount;
	//平铺位置和大小
	protected Vector2 mTileLocationSize = new Vector2(0, 0);

	//是否是圆形限制
	public bool IsCircleLimit = false;
	//iCircleLimitRadius内圆范围限制绘制
	public float CircleLimitRadius = 1.0f;
	//限制范围
	public Vector2 LimitRange = new Vector2(0.9f, 0.9f);
	//绘制间隙
	public int Linegap = 8;

	//纹理大小
	public int TextureWith = 256;
	public int TextureHeigth = 256;

	//平铺fill区域
	public int FillTileNum = 10;

	//无缝平铺
	public bool IsSeamless = false;

	//材质使用的shader
	public string PaintShader = "LBShader/Draw Texture";

	//清理为白色的clearColor
	public Color ClearColor = new Color(1, 1, 1, 0);

	void Awake()
	{
		CreateNoneTexture();
		CreateBoard();

		//create filled sign
		CreateFilledSign();

		SetPaintBrushShader(PaintShader);
	}

	void Start()
	{
		Clear();
	}

	void OnDestroy()
	{
		// Reading Renderer.material makes a per-object material instance, so that instance is
		// destroyed here along with the render texture and the paint material.
		mRenderTexture.Release();
		Object.Destroy(mRenderTexture);
		Object.Destroy(mPaintMat);
		Object.Destroy(GetComponent<Renderer>().material);
		mNoneTexture = null;
		mRenderTexture = null;
	}

	protected void CreateFilledSign()
	{
		// With FillTileNum 10 there are 100 cells, each 0.1 wide in UV (set just below).
		mFillSign = new bool[FillTileNum * FillTileNum];
		for(int i = 0; i < mFillSign.Length; ++i)
		{
			mFillSign[i] = false;
		}

		mTileLocationSize = new Vector2(1.0f / FillTileNum, 1.0f / FillTileNum);
	}

	protected void CreateNoneTexture()
	{
		mNoneTexture = Resources.Load<Texture>("Textures/none_texture");

		// An unset brush falls back to the blank texture, so drawing still has a source texture.
		if(PaintBrush == null)
		{
			PaintBrush = mNoneTexture;
		}
	}

	protected void CreateBoard()
	{
		// Width and height come from the public fields, and DrawPoint uses the same fields to turn
		// UV into pixels, so they must stay equal to the texture size.
		mRenderTexture = new RenderTexture(TextureWith, TextureHeigth, 16);
		mRenderTexture.Create();

		GetComponent<Renderer>().material.mainTexture = mRenderTexture;
	}

	protected void ClearTexture(RenderTexture rtt, Color color)
	{
		// The active target is saved and restored at the end, so other rendering keeps its own
		// target.
		RenderTexture currentRT = RenderTexture.active;
		RenderTexture.active = rtt;

		GL.PushMatrix();
		// Top is 0, so rectangles are in pixels with y growing downwards; DrawPoint flips v for
		// this reason.
		GL.LoadPixelMatrix(0, rtt.width, rtt.height, 0);
		// A temporary material is made for each clear and destroyed once the full-size quad has
		// been drawn.
		Material mat = new Material(Shader.Find("LBShader/CoverDest"));
		mat.color = color;
		Graphics.DrawTexture(new Rect(0, 0, rtt.width, rtt.height), mNoneTexture, mat);
		GL.PopMatrix();
		Object.Destroy(mat);

		RenderTexture.active = currentRT;
	}

	protected void RenderToTexture(RenderTexture dest, Texture src, Vector2 posInPixel, Color color, Vector2 scale)
	{
		// The stamp size is the brush texture size times scale; a 64 by 64 brush at scale 0.5
		// gives a 32 by 32 rect centred on posInPixel.
		Vector2 size = new Vector2();
		size.x = scale.x * src.width;
		size.y = scale.y * src.height;

		RenderTexture currentRT = RenderTexture.active;

		mPaintMat.color = color;

		RenderTexture.active = dest;

		GL.PushMatrix();
		GL.LoadPixelMatrix(0, dest.width, dest.height, 0);
		Graphics.DrawTexture(new Rect(posInPixel.x - size.x / 2.0f, posInPixel.y - size.y / 2.0f, size.x, size.y), src, mPaintMat);
		GL.PopMatrix();

		RenderTexture.active = currentRT;
	}

	protected void RenderToTexture(RenderTexture dest, Texture src, Vector2 posInPixelStart, Vector2 posInPixelEnd, Color color, Vector2 scale)
	{
		float length = (posInPixelEnd - posInPixelStart).magnitude;
		Vector2 dir = (posInPixelEnd - posInPixelStart).normalized;

		Vector2 size = new Vector2();
		size.x = scale.x * src.width;
		size.y = scale.y * src.height;

		RenderTexture currentRT = RenderTexture.active;

		mPaintMat.color = color;

		RenderTexture.active = dest;

		GL.PushMatrix();
		GL.LoadPixelMatrix(0, dest.width, dest.height, 0);
		// Stamps every Linegap pixels along the segment; with length 20 and gap 8 they fall at 0,
		// 8 and 16, so the end point is stamped only when the length is a multiple of the gap.
		for(float i = 0; i <= length; i += Linegap)
		{
			Vector2 posInPixel = posInPixelStart + dir * i;
			Graphics.DrawTexture(new Rect(posInPixel.x - size.x / 2.0f, posInPixel.y - size.y / 2.0f, size.x, size.y), src, mPaintMat);
		}
		GL.PopMatrix();

		RenderTexture.active = currentRT;
	}

	public void SetPaintBrushShader(string name)
	{
		// On the first call from Awake mPaintMat is still null.
		Object.Destroy(mPaintMat);
		mPaintMat = new Material(Shader.Find(name));
	}

	public void DrawLine(Vector3 screenStartPos, Vector3 screenEndPos, Color color, Vector2 scale)
	{
		//绘制线的间隙为 this.Linegap
		Vector3 screenDir = (screenEndPos - screenStartPos) / Linegap;
		Vector3 screenPos = screenStartPos;
		// The segment is split into Linegap equal steps whatever its length, so Linegap 8 gives 9
		// points; long strokes space them more widely.
		for(float i = 0.0f; i <= this.Linegap; i += 1)
		{
			DrawPoint(screenPos, color, scale);
			screenPos += screenDir;
		}
	}

	public bool DrawPoint(Vector3 screenPos, Color color, Vector2 scale)
	{
		Vector3 nearPos = screenPos;
		// Setting z to the near clip plane makes ScreenToWorldPoint give a point on the near
		// plane, and the ray runs from the camera through it.
		nearPos.z = Camera.main.nearClipPlane;

		Ray ray = new Ray(Camera.main.transform.position, (Camera.main.ScreenToWorldPoint(nearPos) - Camera.main.transform.position).normalized);
		return DrawPoint(ray, color, scale);
	}

	public bool DrawPoint(Ray ray, Color color, Vector2 scale)
	{
		bool isAnyCollider = false;

		RaycastHit[] rchs = Physics.RaycastAll(ray);
		for(int i = 0; i < rchs.Length; ++i)
		{
			MeshCollider meshCollider = rchs[i].collider as MeshCollider;
			// Only a non-convex MeshCollider reports a texture coordinate, and only hits on this
			// object count.
			if(meshCollider != null && meshCollider.gameObject == gameObject && !meshCollider.convex)
			{
				isAnyCollider = true;
				Vector2 pos = rchs[i].textureCoord;

				if(IsCircleLimit)
				{
					//根据圆形限制位置
					Vector2 hPos = pos - new Vector2(0.5f, 0.5f);
					// Only the distance from the UV centre is limited here, so with radius values
					// above 0.5 a hit on the board's edge keeps its 1.
					if(hPos.magnitude > CircleLimitRadius)
					{
						// The hit is pulled onto the circle; with radius 0.4 a hit at (1, 0.5)
						// gives hPos (0.5, 0), which becomes (0.4, 0) and pos (0.9, 0.5).
						hPos.Normalize();
						hPos *= CircleLimitRadius;
						pos = hPos + new Vector2(0.5f, 0.5f);
					}
				}
				else
				{
					//正方形
					Vector2 border = new Vector2((1.0f - LimitRange.x) / 2.0f, (1.0f - LimitRange.y) / 2.0f);
					// LimitRange 0.9 gives a border of 0.05, so both coordinates are held in
					// [0.06, 0.94].
					pos.x = Mathf.Clamp(pos.x, border.x + 0.01f, 0.99f - border.x);
					pos.y = Mathf.Clamp(pos.y, border.y + 0.01f, 0.99f - border.y);
				}

				if(IsSeamless)
				{
					// Starts one texture size left and up and stamps a 3 by 3 grid of copies, so a
					// brush crossing an edge reappears on the opposite edge; on a 256 texture, u
					// 0.99 gives copies at about -2.6, 253.4 and 509.4 pixels.
					Vector2 pos2 = new Vector2(pos.x * TextureWith - TextureWith, (1.0f - pos.y) * TextureHeigth - TextureHeigth);
					for(int x = 0; x < 3; ++x)
					{
						for(int y = 0; y < 3; ++y)
						{
							RenderToTexture(mRenderTexture, PaintBrush, pos2 + new Vector2(TextureWith * x, TextureHeigth * y), color, scale);
						}
					}
				}
				else
				{
					RenderToTexture(mRenderTexture, PaintBrush, new Vector2(pos.x * TextureWith, (1.0f - pos.y) * TextureHeigth), color, scale);
				}

				//fill statistics
				int xs = Mathf.Min((int)(pos.x / mTileLocationSize.x), FillTileNum - 1);
				int ys = Mathf.Min((int)(pos.y / mTileLocationSize.y), FillTileNum - 1);
				int index = ys * FillTileNum + xs;
				// Each cell is counted once, so mCurFillCount never exceeds the number of cells.
				if(!mFillSign[index])
				{
					mFillSign[index] = true;
					mCurFillCount++;
				}
			}
		}

		return isAnyCollider;
	}

	public bool IsFinishDraw(float passingRate)
	{
		// 60 marked cells out of 100 with passingRate 0.6 returns true.
		return (mCurFillCount / (float)(mFillSign.Length)) >= passingRate;
	}

	public void Clear()
	{
		// Both resets are guarded, so Clear does nothing to parts that have not been created yet.
		if(mRenderTexture)
		{
			ClearTexture(mRenderTexture, ClearColor);
		}

		if(mFillSign != null)
		{
			for(int i = 0; i < mFillSign.Length; ++i)
			{
				mFillSign[i] = false;
			}
		}

		mCurFillCount = 0;
	}

}
