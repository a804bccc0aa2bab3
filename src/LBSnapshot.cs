using UnityEngine;

/// <summary>
/// This class represents a scene snapshot, used to display and store the picture.
/// You can call LBSnapshot.Current.ShowSnapshot(Texture2D) to display one.
/// </summary>
[RequireComponent(typeof(UIPanel), typeof(UIAnchor))]
public class LBSnapshot : MonoBehaviour
{
    /// <summary>
    /// Current LBSnapshot
    /// </summary>
    public static LBSnapshot Current;

    /// <summary>
    /// Display Button Click Target
    /// </summary>
    public GameObject ButtonClickTarget;

    /// <summary>
    /// Execute the message method after click button, default by the gameobject name.
    /// </summary>
    public string ButtonClickTargetMethod;

    /// <summary>
    /// Button Click AudioClip
    /// </summary>
    public AudioClip ButtonClickAudioClip;

    /// <summary>
    /// m_snapshotBgTransform
    /// </summary>
    private Transform m_snapshotBgTransform;

    /// <summary>
    /// m_snapshotTransform
    /// </summary>
    private Transform m_snapshotTransform;

    /// <summary>
    /// m_snapshotUITexture
    /// </summary>
    private UITexture m_snapshotUITexture;

    /// <summary>
    /// m_textureMaxWidth
    /// </summary>
    private int m_textureMaxWidth;

    /// <summary>
    /// m_textureMaxHeight
    /// </summary>
    private int m_textureMaxHeight;

    /// <summary>
    /// m_snapshotBgDefaultScale
    /// </summary>
    private Vector3 m_snapshotBgDefaultScale;

    /// <summary>
    /// m_maskSprite
    /// </summary>
    private GameObject m_maskSprite;

    private void Awake()
    {
        m_maskSprite = transform.Find("MaskTexture").gameObject;
        m_maskSprite.SetActive(false);
        // A near-zero alpha keeps the mask present but practically invisible while hidden.
        m_maskSprite.GetComponent<UISprite>().alpha = 0.01f;

        m_snapshotBgTransform = transform.Find("SnapshotBg");
        m_snapshotBgTransform.gameObject.SetActive(false);
        m_snapshotBgDefaultScale = m_snapshotBgTransform.localScale;
        m_snapshotTransform = transform.Find("SnapshotBg/SnapshotTexture");
        m_snapshotUITexture = m_snapshotTransform.GetComponent<UITexture>();
        // Maximum display size includes the texture's scale, because ShowSnapshot later resets
        // that scale to one.
        m_textureMaxWidth = (int)(m_snapshotUITexture.width * m_snapshotTransform.localScale.x);
        m_textureMaxHeight = (int)(m_snapshotUITexture.height * m_snapshotTransform.localScale.y);
        foreach (Transform child in m_snapshotBgTransform)
        {
            if (child.gameObject.name.StartsWith("Button"))
            {
                // Every child whose name starts with Button routes its clicks to OnButtonClick.
                child.GetComponent<UIButton>().onClick.Add(new EventDelegate(this.OnButtonClick));
            }
        }
        
        // The most recently awakened instance becomes Current.
        Current = this;
    }

    private void OnDestroy()
    {
        if(Current == this)
        {
            Current = null;
        }
    }

    private void OnButtonClick()
    {
        string buttonName = UIButton.current.name;
        // The close button still plays its sound and notifies the target after closing.
        if (buttonName == "ButtonClose")
        {
            CloseSnapshot();
        }

        if (ButtonClickAudioClip != null)
        {
            WJSound2D.PlayEffect(ButtonClickAudioClip, false, 1f, 0f);
        }
        if (ButtonClickTarget != null && !string.IsNullOrEmpty(ButtonClickTargetMethod))
        {
            // The clicked button name is passed so one receiver method can tell the buttons apart.
            ButtonClickTarget.SendMessage(ButtonClickTargetMethod, buttonName, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void SetSnapshotVisible()
    {
        m_maskSprite.SetActive(true);
        m_maskSprite.GetComponent<UISprite>().alpha = 0.3f;
        m_snapshotBgTransform.gameObject.SetActive(true);
    }

    /// <summary>
    /// Show a texture then you can store it
    /// </summary>
    /// <param name="texture"></param>
    public void ShowSnapshot(Texture2D texture)
    {
        m_snapshotUITexture.mainTexture = texture;
        m_snapshotUITexture.width = m_textureMaxWidth;
        m_snapshotUITexture.height = m_textureMaxHeight;
        m_snapshotTransform.localScale = Vector3.one;
        Vector2 scale = m_snapshotBgDefaultScale;
        // The background is stretched horizontally by the ratio of aspect ratios; a 16:9 image in
        // a 4:3 slot scales x by about 1.33.
        float widthHeightRatio = (float)texture.width / texture.height;
        float maxRatio = (float)m_textureMaxWidth / m_textureMaxHeight;
        float modifyScaleValue = widthHeightRatio / maxRatio;
        scale.x = modifyScaleValue;
        scale.y = 1;
        m_snapshotBgTransform.localScale = scale;
        Vector3 buttonScale = Vector3.one;
        foreach (Transform child in m_snapshotBgTransform)
        {
            if (child.gameObject.name.StartsWith("Button"))
            {
                // Buttons take the inverse x scale so the background stretch does not distort
                // them.
                buttonScale.x = 1 / scale.x;
                buttonScale.y = 1;
                child.localScale = buttonScale;
            }
        }
        m_maskSprite.SetActive(true);
        this.SetSnapshotVisible();
    }

    /// <summary>
    /// Close the snapshot
    /// </summary>
    public void CloseSnapshot()
    {
        m_maskSprite.SetActive(false);
        m_maskSprite.GetComponent<UISprite>().alpha = 0.01f;
        m_snapshotBgTransform.gameObject.SetActive(false);
    }
}
