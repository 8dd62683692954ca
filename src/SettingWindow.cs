/*
 * Settings window with two toggle buttons, shake and sound, and a confirm button that closes it.
 * Each toggle flips its flag on GameManager.I and redraws the button through ChangeState. Awake
 * draws both buttons from the stored flags when the window opens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingWindow : MonoBehaviour
{
    [SerializeField]
    private Button mBtnSure;
    [SerializeField]
    private Button mBtnSound;
    [SerializeField]
    private Button mBtnShake;

    /// <summary>
    /// Positions for the button's child Image, index 0 when off and 1 when on; tV3 does the same
    /// for its child Text.
    /// </summary>
    [SerializeField]
    private List<Vector3> qV3;
    [SerializeField]
    private List<Vector3> tV3;

    [SerializeField]
    private List<Sprite> sprites;

    /// <summary>
    /// Labels filled in the constructor; index 1 is shown when a setting is on, index 0 when it is
    /// off.
    /// </summary>
    private List<string> contents;

    void Awake()
    {
        mBtnShake.onClick.AddListener(OnBtnShakeClick);
        mBtnSound.onClick.AddListener(OnBtnSoundClick);
        mBtnSure.onClick.AddListener(OnBtnSureClick);
        ChangeState(mBtnShake.gameObject, GameManager.I.bOpenShake);
        ChangeState(mBtnSound.gameObject, GameManager.I.bOpenSound);
    }


    void OnBtnShakeClick()
    {
        GameManager.I.bOpenShake = !GameManager.I.bOpenShake;
        ChangeState(mBtnShake.gameObject, GameManager.I.bOpenShake);
    }

    void OnBtnSoundClick()
    {
        GameManager.I.bOpenSound = !GameManager.I.bOpenSound;
        ChangeState(mBtnSound.gameObject, GameManager.I.bOpenSound);
    }

    void OnBtnSureClick()
    {
        UIManager.I.CloseWindow(UIUtil.Setting);
    }

    void ChangeState(GameObject obj, bool state)
    {
        Image m_ImgBg = obj.GetComponent<Image>();
        // The button needs children named Image and Text, and sprites, contents, qV3 and tV3 each
        // need at least two entries.
        Image m_ImgQp = obj.transform.Find("Image").GetComponent<Image>();
        Text m_TextSt = obj.transform.Find("Text").GetComponent<Text>();
        m_ImgBg.overrideSprite = state ? sprites[1] : sprites[0];
        m_TextSt.text = state ? contents[1] : contents[0];

        m_ImgQp.transform.localPosition = state ? qV3[1] : qV3[0];
        m_TextSt.transform.localPosition = state ? tV3[1] : tV3[0];
    }

    public SettingWindow()
    {
        contents = new List<string>();
        contents.Add("打开");
        contents.Add("关闭");
    }
}
