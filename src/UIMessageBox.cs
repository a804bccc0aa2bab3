/*
 * Shows a message with one button, whose empty label falls back to a template string. Close
 * destroys the box and then runs the stored callback, which still works because Destroy waits
 * until the end of the frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMessageBox : MonoBehaviour {
    public Text Text_Info;
    public Text Text_Btn;

    private System.Action OnCloseEvent;

	public void Open (string infoTxt, string btnTxt = "", System.Action onClose = null) {
        if (btnTxt == string.Empty)
            btnTxt = StringsTemplate.Tem("@1016").text;
        Text_Info.text = infoTxt;
        Text_Btn.text = btnTxt;
        OnCloseEvent = onClose;
	}

    public void Close () {
        Destroy(gameObject);
        if(OnCloseEvent != null) {
            OnCloseEvent();
        }
    }


    public void ButtonEvent_OK () {
        Close();
    }
}
