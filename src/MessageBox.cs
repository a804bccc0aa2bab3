/*
 * Shows a modal message box built from a UI prefab and reports which button was pressed. Popup
 * instantiates the prefab under the object named "UI Root", attaches this component, starts the
 * show animation, and stores the button flags, callback and text. SuperStart then finds the label
 * and buttons by child name, binds their click handlers, shows only the buttons whose bits are set
 * in MsgBoxFlag, and copies Text into the label. Each click hides the box and then passes the
 * matching Result to the callback, if one was given.
 */
using UnityEngine;

public class MessageBox : PopupBoxBase
{
    /// <summary>
    /// 回调委托
    /// </summary>
    /// <param name="result">点击的按钮</param>
    public delegate void EventMessageBoxCallback(Result result);

    /// <summary>
    /// 返回结果
    /// </summary>
    public enum Result
    {
        /// <summary>
        /// Values are single bits so they can be combined with | into MsgBoxFlag, e.g. Yes | No =
        /// 3, which is the default Popup passes.
        /// </summary>
        Yes = 1,
        No = 2,
        OK = 4,
        /// <summary>
        /// 1 | 2 | 4, so this flag shows all three buttons.
        /// </summary>
        All = 7,
    }

    #region 成员变量
    /// <summary>
    /// 消息内容
    /// </summary>
    public string Text = string.Empty;

    /// <summary>
    /// 消息框的标识，定义消息框上都包含哪几个按钮。
    /// </summary>
    public int MsgBoxFlag = 1;

    /// <summary>
    /// 点击按钮的回调
    /// </summary>
    public EventMessageBoxCallback OnCallback;


    /// <summary>
    /// Filled in SuperStart by looking up children named "Description", "Yes", "No" and "Ok"; the
    /// prefab must contain those names exactly.
    /// </summary>
    protected UILabel mLabelText;    
    protected UIButton mButtonYes;
    protected UIButton mButtonNo;
    protected UIButton mButtonOK;    
    #endregion 成员变量

    /// <summary>
    /// 弹出一个消息框
    /// </summary>
    /// <param name="text">消息内容</param>
    /// <param name="msgboxFlag">组合标识，可以参考类中的介绍</param>
    /// <param name="callback">用户按下按钮后的回调函数</param>
    /// <returns></returns>
    public static MessageBox Popup(
        string text,
        int msgboxFlag = 3,
        EventMessageBoxCallback callback = null,
        string prefabPath = "UI/MessageBox")
    {
        // The new box is parented to the object named "UI Root".
        GameObject parent = GameObject.Find("UI Root");
        GameObject obj = WJUtils.InstantiatePrefab(prefabPath, parent);
        // The component is added at runtime, so the prefab does not need to carry a MessageBox
        // script.
        MessageBox box = obj.AddComponent<MessageBox>();

        // Show is called before the flags, callback and text are assigned; SuperStart reads
        // MsgBoxFlag and Text, so these values must be in place before it runs.
        box.Show(mode: PopupBoxBase.PopupMode.ScaleOutbackWithAlpha);
        box.MsgBoxFlag = msgboxFlag;
        box.OnCallback = callback;
        box.Text = text;
        return box;
    }

    #region 事件
    /// <summary>
    /// 点击OK
    /// </summary>
    private void OnClickOk() 
    {
        // Hides before calling back, so a callback that opens another box does so after this one
        // has started closing; a null callback just closes the box.
        Hide();
        if (OnCallback != null)
        {
            OnCallback(Result.OK);
        }
    }
    /// <summary>
    /// 点击Yes
    /// </summary>
    private void OnClickYes() 
    {
        Hide();
        if (OnCallback != null)
        {
            OnCallback(Result.Yes);
        }
    }
    /// <summary>
    /// 点击No
    /// </summary>
    private void OnClickNo() 
    {
        Hide();
        if (OnCallback != null)
        {
            OnCallback(Result.No);
        }
    }
    #endregion 事件

    #region 接口实现
    protected override void SuperStart()
    {
        base.SuperStart();
        mLabelText = WJUtils.FindComponent<UILabel>(this.gameObject, "Description");
        mButtonYes = WJUtils.FindComponent<UIButton>(this.gameObject, "Yes");
        mButtonNo = WJUtils.FindComponent<UIButton>(this.gameObject, "No");
        mButtonOK = WJUtils.FindComponent<UIButton>(this.gameObject, "Ok");


        // Handlers are bound by method-name string, so renaming OnClickOk, OnClickNo or OnClickYes
        // breaks the binding with no compile error.
        mButtonOK.onClick.Add(new EventDelegate(this, "OnClickOk"));
        mButtonNo.onClick.Add(new EventDelegate(this, "OnClickNo"));
        mButtonYes.onClick.Add(new EventDelegate(this, "OnClickYes"));

        // Each button is shown only if its bit is set, e.g. flag 5 (Yes | OK) shows Yes and OK and
        // hides No.
        mButtonNo.gameObject.SetActive((MsgBoxFlag & (int)Result.No) != 0);
        mButtonOK.gameObject.SetActive((MsgBoxFlag & (int)Result.OK) != 0);
        mButtonYes.gameObject.SetActive((MsgBoxFlag & (int)Result.Yes) != 0);
        // Text is copied once here, so setting Text after SuperStart has run does not update the
        // label.
        mLabelText.text = Text;
    }
    #endregion 接口实现
}
