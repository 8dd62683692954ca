/*
 * Builds the achievement window: on Awake it hooks up the close button and creates one copy of a
 * template object for each achievement group returned by AchieveUtil. Each copy's AchieveItem is
 * initialised with its group before it is shown and placed under the grid. The instance is found
 * lazily with FindObjectOfType and cached. Closing asks UIManager to close the achieve window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class AchieveGroupData
{
    public int index;
    public List<AchieveData> datas;
}
[Serializable]
public class AchieveData
{
    public int index;
    public string icon;
    public int rwdnum;
    public int compnum;
}
public class AchieveWindow : MonoBehaviour
{
    private static AchieveWindow _i;
    public static AchieveWindow I
    {
        get
        {
            if (_i == null)
            {
                _i = FindObjectOfType<AchieveWindow>();
            }
            return _i;
        }
    }

    [SerializeField] private Button mBtnClose;

    [SerializeField] private GameObject mObjTemplate;
    [SerializeField] private Transform mTfGrid;

    private void Awake()
    {
        mBtnClose.onClick.AddListener(OnBtnCloseClick);

        Init();
    }

    private void Init()
    {
        List<AchieveGroupData> datas = AchieveUtil.getAchieveDatas;

        for (int i = 0; i < datas.Count; i++)
        {
            AddTemplate(datas[i]);
        }
    }

    private void OnBtnCloseClick()
    {
        UIManager.I.CloseWindow(UIUtil.Achieve);
    }

    private void AddTemplate(AchieveGroupData _data)
    {
        GameObject go = Instantiate(mObjTemplate);
        go.GetComponent<AchieveItem>().Init(_data);
        go.SetActive(true);

        // Passing false means the copy takes its position from the grid's local layout instead of
        // keeping its world transform.
        go.transform.SetParent(mTfGrid, false);
    }

    public void RefreshItem()
    {

    }
}
