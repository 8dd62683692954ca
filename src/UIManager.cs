/*
 * Central UI loader that instantiates prefabs listed in uIVIEWs under fixed hang points. Views are
 * cached and swapped, and only one is active at a time. Windows are created on demand, with at
 * most one instance per name, and are destroyed on close. The same name can exist as both a View
 * and a Window because lookups filter by UITYPE first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UIVIEW
{
    public string name;
    public GameObject obj;
    public UITYPE uITYPE;
}

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Cached instance, found once by scene search when first read.
    /// </summary>
    private static UIManager _i;

    public static UIManager I
    {
        get
        {
            if (null == _i)
            {
                _i = FindObjectOfType<UIManager>();
            }

            return _i;
        }
    }

    [SerializeField]
    private List<UIVIEW> uIVIEWs;
    [SerializeField]
    private Transform mViewHangPoint;
    [SerializeField]
    private Transform mWindowHangPoint;
    private GameObject objCurrentView;
    private GameObject objCurrentWindow;

    private Dictionary<string, GameObject> dicView = new Dictionary<string, GameObject>();
    private Dictionary<string, GameObject> dicWindow = new Dictionary<string, GameObject>();

    /// <summary>
    /// 主界面
    /// </summary>
    /// <param name="name"></param>
    public void ShowView(string name)
    {
        if (null != objCurrentView)
        {
            // The current view is hidden before the lookup, so an unknown name leaves no view
            // shown.
            objCurrentView.SetActive(false);
        }

        if (dicView.ContainsKey(name))
        {
            // A view built earlier is reused as it is, so its Awake does not run again.
            objCurrentView = dicView[name];
            objCurrentView.SetActive(true);
            return;
        }

        var v = uIVIEWs.FindAll(x => x.uITYPE.Equals(UITYPE.View)).Find(x => x.name.Equals(name));
        if (null != v && v.name.Equals(name))
        {
            var obj = GameObject.Instantiate(v.obj);
            obj.transform.SetParent(mViewHangPoint, false);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;

            dicView.Add(name, obj);
            objCurrentView = obj;
        }
    }
    
    /// <summary>
    /// 弹出窗口
    /// </summary>
    /// <param name="name"></param>
    public void ShowWindow(string name)
    {
        // A window already open under this name is not opened again.
        if (dicWindow.ContainsKey(name))
        {
            return;
        }

        var v = uIVIEWs.FindAll(x => x.uITYPE.Equals(UITYPE.Window)).Find(x => x.name.Equals(name));
        
        if (null != v && v.name.Equals(name))
        {
            var obj = GameObject.Instantiate(v.obj);
            obj.transform.SetParent(mWindowHangPoint, false);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;

            dicWindow.Add(name, obj);
            // Only the most recently shown window is kept here.
            objCurrentWindow = obj;
        }

    }
    
    /// <summary>
    /// 关闭窗口
    /// </summary>
    /// <param name="name"></param>
    public void CloseWindow(string name)
    {
        if (dicWindow.ContainsKey(name))
        {
            // Destroying the instance means the next ShowWindow builds a fresh copy whose Awake
            // runs again.
            Destroy(dicWindow[name]);
            dicWindow.Remove(name);
        }
    }

}
