/*
 * Drives the skin-picker window of SkinScene. It subscribes to the selection event of
 * SkinSceneManager, then calls MoveToSelectSkin once the frame ends. Each selection shows the
 * Select button for an unlocked skin, or the unlock text for a locked one. Back and Select both
 * unsubscribe and load GameScene, and Select calls SetSkin first.
 */
using Facebook.Unity.Example;
using Stores.Scripts.Stores_base;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UISkin : MonoBehaviour {

    public Text Text_Unlock;
    public Button Btn_Select;

    // Use this for initialization
    IEnumerator Start () {
        SkinSceneManager.Instance.OnSelectSkinEvent += OnSelectSkin;

        yield return new WaitForEndOfFrame();
        SkinSceneManager.Instance.MoveToSelectSkin();
    }

    public void Close () {
        SkinSceneManager.Instance.OnSelectSkinEvent -= OnSelectSkin;
        SceneManager.LoadScene("GameScene");
    }

    public void ButtonEvent_Back () {
        Common.PlaySoundEffect("Common:close");
        Close();
    }

    public void ButtonEvent_Select () {
        Common.PlaySoundEffect("Common:button");
        SkinSceneManager.Instance.SetSkin();
        MTHelper.TrackAppsflyerAndFacebook("new balls selected");
        Close();
    }

    private void OnSelectSkin (bool unlock, string txt) {
        Btn_Select.gameObject.SetActive(unlock);
        Text_Unlock.gameObject.SetActive(!unlock);
        Text_Unlock.text = txt;
    }
}
