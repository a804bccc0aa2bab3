/*
 * Holds several independent Unity components. A leaderboard panel loads the stored player name and
 * best score when it is shown, requests rankings in a coroutine, and fills a reused set of row
 * items from the returned JSON. A billboard turns its object along the main camera's view
 * direction, a button helper plays a click animation and sound, and a camera helper exposes a
 * static instance for field-of-view tweens and shakes. A ring obstacle builds a partial annulus
 * mesh, can animate its arc with an endless tween, and places a marker on the arc's middle. The
 * leaderboard runs OnEnable, then LoadData, then ReadData, and UpdateName depends on the rank and
 * score that ReadData stored.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardController : MonoBehaviour
{
    [SerializeField]
    private Transform _myBorder;
    /// <summary>
    /// Row components are created lazily in ReadData and reused on later openings; a slot's index
    /// is the row's position in the returned array.
    /// </summary>
    private ItemLeaderboard[] _listItems = new ItemLeaderboard[10];
    [SerializeField]
    private Text _txtLoading;
    [SerializeField]
    private GameObject _changeNamePopup;
    [SerializeField]
    private Button _changeNameBtn;
    [SerializeField]
    private Sprite[] _imgCups;
    [SerializeField]
    private Text _myRankTxt;
    [SerializeField]
    private Text _myNameTxt;
    [SerializeField]
    private Text _myScoreTxt;
    [SerializeField]
    private InputField _changeNameField;
    private int modeID;
    private string _myName;
    private int _myScore;

    public GameObject parentItem;
    private int highScore;
    /// <summary>
    /// Rank and score of the player's own row, saved by ReadData. UpdateName matches them against
    /// rankItem and scoreItem to find that row, which is why the score is kept as a string.
    /// </summary>
    private int meRank;
    private string meScore;
    [SerializeField]
    private GameObject _itemPrefabs;
    private GameObject _tempgameObject;
    private int topScore;

    /// <summary>
    /// Runs on every showing: hides the rename popup, pops the border in from half size with an
    /// overshoot ease, blanks existing rows so old results are not shown during loading, then
    /// starts the request.
    /// </summary>
    private void OnEnable()
    {
        _changeNamePopup.SetActive(false);

        _myBorder.localScale = Vector3.one * 0.5f;
        _myBorder.DOScale(1.0f, 0.3f).SetEase(Ease.OutBack);
        _myName = PlayerPrefsController.GetStringData("USER_NAME", "Guest");

        // A stored name longer than 15 characters is decrypted, its first seven characters are
        // dropped, and the result is written back, so later openings read the plain value
        // directly.
        if (_myName.Length > 15)
        {
            _myName = StringCipher.Decrypt(_myName).Substring(7);
            PlayerPrefsController.SetStringData("USER_NAME", _myName);
        }
        _changeNameField.text = _myName;
        // This best score is what LoadData submits.
        highScore = GameData.GetScoreBest();

        _txtLoading.text = "Loading data...";
        for (int i = 0; i < _listItems.Length; i++)
        {
            if (_listItems[i] != null)
            {
                _listItems[i]._txtName.text = string.Empty;
                _listItems[i]._txtRank.text = string.Empty;
                _listItems[i]._txtScore.text = string.Empty;
            }
        }
        BaseService.LogEvent("Leaderboard");
        StartCoroutine(LoadData());
    }

    /// <summary>
    /// Waits for HTTPControllerScript.SubmitScore, which is given the best score, name and mode id;
    /// the string that reaches the callback goes to ReadData.
    /// </summary>
    public IEnumerator LoadData()
    {
        modeID = int.Parse("28");

        yield return StartCoroutine(HTTPControllerScript.SubmitScore(highScore, _myName, modeID, (string result) =>
         {
             ReadData(result);
         }));
    }


    internal void ReadData(string data)
    {
        // On a null or empty reply only the error text is shown, and rows keep whatever they last
        // held.
        if (string.IsNullOrEmpty(data))
        {
            _txtLoading.text = "Data error!";
            return;

        }
        _txtLoading.text = string.Empty;
        // The first character and the character just before the last are removed before parsing;
        // for a 10-character reply, this line leaves 9 characters and the next removes index 7,
        // leaving 8.
        data = data.Remove(0, 1);
        data = data.Remove(data.Length - 2, 1);
        var N = JSON.Parse(data);

        JSONArray array = N["data"].AsArray;
        var index = 0;
        foreach (JSONNode item in array.Children)
        {
            // The row flagged "me" reveals the own-rank widgets, which DeactivePopup hides again
            // when the panel closes.
            if (item["me"].AsBool)
            {
                _changeNameBtn.gameObject.SetActive(true);
                _myRankTxt.gameObject.SetActive(true);
                _myNameTxt.gameObject.SetActive(true);
                _myScoreTxt.gameObject.SetActive(true);
                var myScore = item["score"].AsInt;
                _myRankTxt.text = "Ranke Me: " + item["stt"].Value;
                meRank = item["stt"].AsInt;
                meScore = myScore.ToString();

                _myNameTxt.text = item["name"].Value;
                _myScoreTxt.text = item["score"].Value;
                // The server score is written to the "HighScore" float pref when it is at least
                // the local best read in OnEnable.
                if (myScore >= highScore)
                {
                    PlayerPrefs.SetFloat("HighScore", myScore);
                }
            }

            // A slot gets a row instance only on first use; parenting under parentItem, unit scale
            // and zero local z keep it laid out inside the list.
            if (_listItems[index] == null)
            {
                _tempgameObject = Instantiate(_itemPrefabs);
                _tempgameObject.transform.SetParent(parentItem.transform);
                _tempgameObject.transform.localScale = Vector3.one;
                _tempgameObject.transform.localPosition = new Vector3(_tempgameObject.transform.localPosition.x, _tempgameObject.transform.localPosition.y, 0);
                _listItems[index] = _tempgameObject.GetComponent<ItemLeaderboard>();
                _listItems[index].SetIndex(index);
            }
            _listItems[index].SetData(item["stt"].AsInt, item["name"].Value, item["score"].Value, item["me"].AsBool);
            index++;
        }
    }

    /// <summary>
    /// Id 0 opens the rename popup, id 1 closes the panel through the shrink tween, and any other
    /// id does nothing.
    /// </summary>
    public void BtnClick(int id)
    {
        if (id == 0)//open change name
        {
            _changeNamePopup.SetActive(true);
        }
        else if (id == 1)
        {
            _myBorder.DOScale(0.3f, 0.3f).SetEase(Ease.InOutBack).OnComplete(DeactivePopup);
        }
    }

    private void Update()
    {
        // Escape closes the panel the same way as BtnClick(1).
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            _myBorder.DOScale(0.3f, 0.3f).SetEase(Ease.InOutBack).OnComplete(DeactivePopup);
        }
    }

    /// <summary>
    /// Renames only the local display: the own row is found by the rank and score from the last
    /// ReadData, and the new name is stored in prefs without being sent anywhere here.
    /// </summary>
    public void UpdateName()
    {
        var nameStr = _changeNameField.text;
        _myNameTxt.text = nameStr;
        foreach (var item in _listItems)
        {
            if (item != null)
            {
                if (item.rankItem == meRank && item.scoreItem == meScore)
                    item._txtName.text = nameStr;
            }
        }
        PlayerPrefsController.SetStringData("USER_NAME", nameStr);
        _changeNamePopup.SetActive(false);
    }

    /// <summary>
    /// Called when the closing shrink tween completes; the own-row widgets stay hidden until a
    /// later ReadData finds the player's row again.
    /// </summary>
    void DeactivePopup()
    {
        _changeNameBtn.gameObject.SetActive(false);
        _myRankTxt.gameObject.SetActive(false);
        _myNameTxt.gameObject.SetActive(false);
        _myScoreTxt.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

}

/// <summary>
/// Each frame the object looks at a point one unit ahead along the main camera's forward, so it
/// stays parallel to the view plane rather than pointing at the camera. Nothing happens while there
/// is no main camera.
/// </summary>
public class BillBoard : MonoBehaviour
{

    void Update()
    {
        OnUpdate();
    }
    #region API
    protected virtual void OnUpdate()
    {
        if (Camera.main)
        {
            var lookPosition = transform.position + Camera.main.transform.forward;
            transform.LookAt(lookPosition);
        }
    }

    /// <summary>
    /// Applies the same orientation on demand, outside the Update loop.
    /// </summary>
    public void UpdateImmediate()
    {
        OnUpdate();
    }
    #endregion



}

public class ButtonEffect : MonoBehaviour
{
    public bool NeedSoundEffect = true;
    public bool NeedAnimation = true;

    void Start()
    {
        // OnButtonEffect is registered by name, so that string must match the method name; objects
        // without a UIButton get no effect.
        UIButton button = gameObject.GetComponent<UIButton>();
        if (button != null)
        {
            button.onClick.Add(new EventDelegate(this, "OnButtonEffect"));
        }
    }

    void OnButtonEffect()
    {
        if (NeedAnimation)
        {
            Animation animation = gameObject.GetComponent<Animation>();
            // The Animation component is added on the first click with a copy of the
            // "Animation/Button" resource clip, and later clicks reuse it.
            if (animation == null)
            {
                animation = gameObject.AddComponent<Animation>();
                animation.clip = Instantiate(Resources.Load("Animation/Button")) as AnimationClip;
                animation.AddClip(animation.clip, "Button(Clone)");
            }
            animation.Play();
        }
        if (NeedSoundEffect)
        {
            Common.PlaySoundEffect("Common:button");
        }
    }
}

public class CameraMotion : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to awake is the one returned. Both methods act on
    /// Camera.main, not on this object.
    /// </summary>
    public static CameraMotion Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void FOVLerp(float fov, float duration)
    {
        // Stops tweens already running on the camera so that a new field-of-view tween does not
        // compete with an earlier one.
        Camera.main.DOKill();
        Camera.main.DOFieldOfView(fov, duration).SetAutoKill();
    }

    public void Shake()
    {
        // Shakes for 1 second with strength 0.2, vibrato 100, randomness 90 and snapping enabled.
        Camera.main.transform.DOShakePosition(1.0f, 0.2f, 100, 90, true).SetAutoKill();
    }
	
}

public class CircleUnit : ObstacleUnit
{
    /// <summary>
    /// 圆的厚度
    /// </summary>
    const float THICKNESS = 0.25f;
    /// <summary>
    /// 外圆半径
    /// </summary>
    const float RADIUS_OUTER = 0.60f;
    /// <summary>
    /// 内圆半径
    /// </summary>
    const float RADIUS_INNER = 0.50f;
    /// <summary>
    /// 最大分段数
    /// </summary>
    const int MAX_SEGMENTS = 64;

    public MeshFilter m_MeshFilter;
    public MeshCollider m_MeshCollider;

    /// <summary>
    /// 是否中心
    /// </summary>
    public bool m_bCenter;
    /// <summary>
    /// 段落数
    /// </summary>
    int Segments;
    /// <summary>
    /// 起始角度
    /// </summary>
    float m_AngleFrom = 0;
    /// <summary>
    /// End angle passed to Init; it is the tween target when it differs from the start angle.
    /// </summary>
    float m_AngleTo = 0;

    /// <summary>
    /// 当前度数
    /// </summary>
    public float AngleCurrent { get; private set; }

    [SerializeField]
    float TestAngleFrom = 30;
    [SerializeField]
    float TestAngleTo = 90;
    DG.Tweening.Tweener m_Tweener;

    /// <summary>
    /// Arc start in degrees, read from the local z rotation and kept within 0 to 360.
    /// </summary>
    public float AngleStart
    {
        get
        {
            float angle = transform.localEulerAngles.z;
            if (angle < 0) angle = 360 + angle;
            return angle;
        }
    }

    /// <summary>
    /// Not wrapped: a start of 300 with an arc of 90 gives 390, and CheckAngleInArea compares
    /// against this raw sum.
    /// </summary>
    public float AngleEnd
    {
        get { return AngleStart + AngleCurrent; }
    }

    void LateUpdate()
    {
        // The mark is hidden when there is no mark or mesh, or the ring does not match the player
        // colour or has no colour.
        if (m_CenterMark == null || m_MeshFilter.sharedMesh == null || m_Type == ObstacleConfig.ColorType.None || m_Type != GameSceneManager.Instance.GetPlayerColor())
        {
            if (m_CenterMark != null)
                m_CenterMark.gameObject.SetActive(false);
            return;
        }
        // Arcs narrower than 10 degrees hide the mark.
        if (AngleCurrent < 10)
        {
            m_CenterMark.gameObject.SetActive(false);
            return;
        }

        m_CenterMark.gameObject.SetActive(true);
        // The mark sits at the arc's middle and is pushed 0.01 further along forward, so it is not
        // coplanar with the ring face.
        m_CenterMark.position = GetCenter() + transform.forward * 0.01f;
        m_CenterMark.forward = -transform.forward;
        var oldRotation = m_CenterMark.rotation;
        m_CenterMark.up = (m_CenterMark.position - transform.position).normalized;
        m_CenterMark.rotation *= oldRotation;
        m_CenterMark.localRotation = Quaternion.Euler(0, 180, oldRotation.z);
    }

    public void Init(ObstacleConfig.ColorType type, float angleFrom, float angleTo)
    {
        // A loop started by an earlier Init would keep rebuilding the mesh over this one.
        if (m_Tweener != null)
        {
            m_Tweener.Kill(false);
        }
        m_AngleFrom = angleFrom;
        m_AngleTo = angleTo;
        SetColor(type);

        // When both angles are zero or there is no colour, the meshes are emptied rather than
        // destroyed, so a later Init can refill them.
        if ((angleFrom == angleTo && angleTo == 0) || type == ObstacleConfig.ColorType.None)
        {
            SetColor(ObstacleConfig.ColorType.None);
            if (m_MeshFilter.sharedMesh != null)
                m_MeshFilter.sharedMesh.Clear();
            if (m_MeshCollider.sharedMesh != null)
                m_MeshCollider.sharedMesh.Clear();
            return;
        }

        // Equal angles build a static arc once; for example, 90 degrees gives ceil(64 * 90 / 360)
        // = 16 segments.
        if (angleFrom == angleTo)
        {
            Segments = Mathf.CeilToInt(MAX_SEGMENTS * angleTo / 360.0f);
            CreateMesh(RADIUS_OUTER, RADIUS_INNER, angleTo, Segments);
            AngleCurrent = angleTo;
        }
        else
        {
            // Otherwise a local angle runs from angleFrom to angleTo over one second and back,
            // endlessly. The mesh is rebuilt on every tween update, and AngleCurrent follows
            // through CreateMesh.
            var angle = angleFrom;
            m_Tweener = DOTween.To(() => { return angle; }, (x) => { angle = x; }, angleTo, 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).OnUpdate(() =>
              {
                  Segments = Mathf.CeilToInt(MAX_SEGMENTS * angle / 360.0f);
                  CreateMesh(RADIUS_OUTER, RADIUS_INNER, angle, Segments);
              });
        }
    }

    /// <summary>
    /// 检测角度是否在范围内
    /// </summary>
    /// <param name="angle"></param>
    /// <returns></returns>
    public bool CheckAngleInArea(float angle)
    {
        // Half-open range: the start angle counts as inside and the end angle does not.
        return angle >= AngleStart && angle < AngleEnd;
    }


    /// <summary>
    /// Rebuilds the mesh every frame while lerping from angleFrom to angleTo over duration seconds;
    /// WaitWhile evaluates the lambda once per frame until time runs out.
    /// </summary>
    IEnumerator ChangeAngle(float angleFrom, float angleTo, float duration)
    {
        float time = duration;
        yield return new WaitWhile(() =>
        {
            float angle = Mathf.Lerp(angleFrom, angleTo, 1 - time / duration);
            int segments = Mathf.CeilToInt(MAX_SEGMENTS * angle / 360.0f);
            CreateMesh(RADIUS_OUTER, RADIUS_INNER, angle, segments);

            time -= Time.deltaTime;
            return time > 0;
        });
    }

    /// <summary>
    /// 创建圆
    /// </summary>
    /// <param name="OuterRadius">外圆半径</param>
    /// <param name="InnerRadius">内圆半径</param>
    /// <param name="angleDegree">弧的度数</param>
    /// <param name="segments">扇形单元数，越小越粗糙</param>
    void CreateMesh(float OuterRadius, float InnerRadius, float angleDegree, int segments)
    {
        AngleCurrent = angleDegree;

        // Each of the segments + 1 angle steps adds four vertices: outer and inner at z = 0, then
        // outer and inner at z = THICKNESS. For 16 segments that is 68 vertices.
        int vertCount = (segments * 2 + 2) * 2;

        Vector3[] vertices = new Vector3[vertCount];
        Vector2[] uvs = new Vector2[vertCount];
        Vector3[] normals = new Vector3[vertCount];

        float rad = Mathf.Deg2Rad * angleDegree;
        float deltaAngle = rad / segments;
        // Angles run downward from the full arc to zero, so the first vertex group sits at the
        // arc's end and the last group at angle zero.
        float currentAngle = rad;

        for (int i = 0; i < vertCount; i += 4)
        {
            var cos = Mathf.Cos(currentAngle);
            var sin = Mathf.Sin(currentAngle);

            vertices[i + 0] = new Vector3(OuterRadius * cos, OuterRadius * sin, 0);
            vertices[i + 1] = new Vector3(InnerRadius * cos, InnerRadius * sin, 0);
            vertices[i + 2] = new Vector3(OuterRadius * cos, OuterRadius * sin, THICKNESS);
            vertices[i + 3] = new Vector3(InnerRadius * cos, InnerRadius * sin, THICKNESS);

            normals[i + 0] = new Vector3(0, 0, 1);
            normals[i + 1] = new Vector3(0, 0, 1);
            normals[i + 2] = new Vector3(0, 0, 1);
            normals[i + 3] = new Vector3(0, 0, 1);

            currentAngle -= deltaAngle;
        }

        // Submesh 0 holds the outer wall and both flat faces; submesh 1 holds the inner wall and
        // the end caps. UVs are per vertex, so each later write to the same index replaces the
        // earlier one.
        List<int> triangles = new List<int>();
        List<int> triangles2 = new List<int>();
        for (int i = 0; i < vertCount - 4; i += 4)
        {
            //i:0 1 2 3
            //i+4:4 5 6 7
            //顺时针计算 0->6->4->0->2->6
            triangles.Add(i);
            triangles.Add(i + 6);
            triangles.Add(i + 4);

            triangles.Add(i);
            triangles.Add(i + 2);
            triangles.Add(i + 6);

            uvs[i] = new Vector2(0, 0);
            uvs[i + 2] = new Vector2(1, 0);
            uvs[i + 4] = new Vector2(1, 1);
            uvs[i + 6] = new Vector2(0, 1);

            //1->5->7->1->7->3
            triangles2.Add(i + 1);
            triangles2.Add(i + 5);
            triangles2.Add(i + 7);

            triangles2.Add(i + 1);
            triangles2.Add(i + 7);
            triangles2.Add(i + 3);

            uvs[i + 1] = new Vector2(0, 0);
            uvs[i + 3] = new Vector2(1, 0);
            uvs[i + 5] = new Vector2(1, 1);
            uvs[i + 7] = new Vector2(0, 1);

            //3->7->6->3->6->2
            triangles.Add(i + 3);
            triangles.Add(i + 7);
            triangles.Add(i + 6);

            triangles.Add(i + 3);
            triangles.Add(i + 6);
            triangles.Add(i + 2);

            uvs[i + 2] = new Vector2(0, 0);
            uvs[i + 3] = new Vector2(1, 0);
            uvs[i + 6] = new Vector2(1, 1);
            uvs[i + 7] = new Vector2(0, 1);

            //1->4->5->1->0->4
            triangles.Add(i + 1);
            triangles.Add(i + 4);
            triangles.Add(i + 5);

            triangles.Add(i + 1);
            triangles.Add(i);
            triangles.Add(i + 4);

            uvs[i] = new Vector2(0, 0);
            uvs[i + 1] = new Vector2(1, 0);
            uvs[i + 4] = new Vector2(1, 1);
            uvs[i + 5] = new Vector2(0, 1);


            // End caps are added only for partial arcs; at 360 degrees the first and last vertex
            // groups coincide and no cap is needed.
            if (angleDegree < 360)
            {
                if (i == 0)
                {
                    triangles2.Add(i + 1);
                    triangles2.Add(i + 3);
                    triangles2.Add(i + 2);

                    triangles2.Add(i + 1);
                    triangles2.Add(i + 2);
                    triangles2.Add(i);

                    uvs[i] = new Vector2(0, 0);
                    uvs[i + 1] = new Vector2(1, 0);
                    uvs[i + 2] = new Vector2(1, 1);
                    uvs[i + 3] = new Vector2(0, 1);
                }

                if (i == vertCount - 8)
                {
                    triangles2.Add(i + 7);
                    triangles2.Add(i + 5);
                    triangles2.Add(i + 4);

                    triangles2.Add(i + 7);
                    triangles2.Add(i + 4);
                    triangles2.Add(i + 6);

                    uvs[i + 4] = new Vector2(0, 0);
                    uvs[i + 5] = new Vector2(1, 0);
                    uvs[i + 6] = new Vector2(1, 1);
                    uvs[i + 7] = new Vector2(0, 1);
                }
            }

        }

        // One Mesh is created on first use and reused afterwards. Clearing it before assigning
        // keeps old triangle indices from pointing past a shorter new vertex array, and
        // reassigning the collider makes it use the rebuilt shape.
        if (m_MeshFilter.sharedMesh == null)
        {
            m_MeshFilter.sharedMesh = new Mesh();
        }

        m_MeshFilter.sharedMesh.Clear();
        m_MeshFilter.sharedMesh.subMeshCount = 2;
        m_MeshFilter.sharedMesh.vertices = vertices;
        m_MeshFilter.sharedMesh.normals = normals;
        m_MeshFilter.sharedMesh.SetTriangles(triangles.ToArray(), 0);
        m_MeshFilter.sharedMesh.SetTriangles(triangles2.ToArray(), 1);
        m_MeshFilter.sharedMesh.uv = uvs;

        m_MeshCollider.sharedMesh = m_MeshFilter.sharedMesh;
    }

    public override Vector3 GetCenter()
    {
        // A point 0.55 to the right of the origin, midway between the 0.5 and 0.6 radii, is
        // rotated in world XY by minus half the arc and then moved THICKNESS along forward; an arc
        // of 90 degrees rotates it by -45 degrees.
        Vector3 point2 = transform.position + transform.right * 0.55f;
        Vector3 point1 = transform.position;
        float theta = -AngleCurrent / 2 * Mathf.Deg2Rad;//旋转的角度 弧度
        float cos = Mathf.Cos(theta);
        float sin = Mathf.Sin(theta);
        float px = (point2.x - point1.x) * cos - (point2.y - point1.y) * sin + point1.x;
        float py = (point2.x - point1.x) * sin + (point2.y - point1.y) * cos + point1.y;
        Vector3 center = new Vector3(px, py, transform.position.z) + transform.forward * THICKNESS;
        return center;
    }

    void OnDestroy()
    {
        // Killing the tween stops its update callback from rebuilding a mesh that is about to be
        // destroyed.
        if (m_Tweener != null)
        {
            m_Tweener.Kill(false);
        }

        if (m_MeshFilter.sharedMesh != null)
            Destroy(m_MeshFilter.sharedMesh);
        if (m_MeshCollider.sharedMesh != null)
            Destroy(m_MeshCollider.sharedMesh);
    }

    /// <summary>
    /// Context-menu entry that builds a TestAngleTo arc and runs LateUpdate once, so the mark's
    /// placement can be checked.
    /// </summary>
    [ContextMenu("Test")]
    void TestMesh()
    {
        Segments = Mathf.CeilToInt(MAX_SEGMENTS * TestAngleTo / 360.0f);
        CreateMesh(RADIUS_OUTER, RADIUS_INNER, TestAngleTo, Segments);
        LateUpdate();
    }
}
