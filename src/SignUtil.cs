/*
 * Loads the sign-in item table from JSON and exposes it through getDatas; InitData must run before
 * the list is read.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public static class SignUtil
{
    #region 数据
    static List<SignItemData> _datas = new List<SignItemData>();
    public static List<SignItemData> getDatas
    {
        get
        {
            return _datas;
        }
    }
    #endregion
    #region 私有部分
    [Serializable]
    public class SignItemGroup
    {
        public List<SignItemData> datas;
    }
    public static void InitData(string _text)
    {
        // If parsing throws, the error is only logged and the previous list stays in place, which
        // is empty before the first successful load.
        try
        {
            _datas = UnityEngine.JsonUtility.FromJson<SignItemGroup>(_text).datas;
        }
        catch (Exception)
        {
            Debug.LogError("签到数据解析错误-查看数据表");
        }
    }
    #endregion
}
