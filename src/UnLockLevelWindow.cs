/*
 * Rank-up window. On creation it shows the rank name and the rank badge for the player's level
 * from LevelUtil. Its confirm button closes it and then opens the win window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnLockLevelWindow : MonoBehaviour
{
    [SerializeField]
    private Button mBtnSure;
    [SerializeField]
    private Text mTxtLv;
    [SerializeField]
    private Image mImgDan;
    [SerializeField]
    private List<Sprite> mSprites;

    private void Awake()
    {
        Init();
        mBtnSure.onClick.AddListener(() =>
        {
            // Closing first frees the UnLock entry before the Win window is shown.
            UIManager.I.CloseWindow(UIUtil.UnLock);
            UIManager.I.ShowWindow(UIUtil.Win);
        });
    }

    private void Init()
    {
        int lv = 0;
        int star;
        // The returned id is 1-based, so the badge sprite is mSprites[id - 1].
        var id = LevelUtil.iDan(UserDataUtil.userLv, out lv, out star);
        var str = LevelUtil.strDan(id, lv);
        mTxtLv.text = "恭喜达到" + str;
        mImgDan.overrideSprite = mSprites[id - 1];
        mImgDan.SetNativeSize();
    }
}
