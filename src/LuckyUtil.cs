/*
 * Holds the lucky-wheel prize table, loaded from JSON by InitData, and picks a prize index at
 * random, weighted by each item's prob value. getLuckyNum sums all weights, draws one number below
 * that total and walks the running sum until it passes the draw. getRot then turns that index into
 * the wheel's angle. InitData must run first, or the list is empty and index 0 always comes back.
 */
using DG.Tweening;
using velrerix;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class LuckyUtil
{
    #region 数据
    // 各个道具
    public static List<LuckyItemData> luckyItems
    {
        get
        {
            return _luckyItems;
        }
    }
    // 获取幸运道具索引
    public static int getLuckyNum
    {
        get
        {
            int _result = 0;
            int _maxProb = 0;
            // 获取总概率
            for (int i = 0; i < luckyItems.Count; i++)
            {
                _maxProb += luckyItems[i].prob;
            }
            // 获取概率
            int _prob = Random.Range(0, _maxProb);
            int _saveProb = 0;
            for (int i = 0; i < luckyItems.Count; i++)
            {
                _saveProb += luckyItems[i].prob;
                // Weights 10,20,30 select index 0 for draws 0..9, so index 0 wins 10 of 60 draws.
                if (_prob < _saveProb)
                {
                    _result = i;
                    break;
                }
            }
            return _result;
        }
    }
    // 获取幸运转盘的角度
    public static float getRot(int id)
    {
        // Each of the six slots is 60 degrees further back, so id 3 gives -180; any id outside
        // 0..5 gets 0, the same as id 0.
        switch (id)
        {
            case 0:
                {
                    return 0;
                }
            case 1:
                {
                    return -60;
                }
            case 2:
                {
                    return -120;
                }
            case 3:
                {
                    return -180;
                }
            case 4:
                {
                    return -240;
                }
            case 5:
                {
                    return -300;
                }

            default:
                return 0;
        }
    }
    #endregion
    #region 私有部分
    static List<LuckyItemData> _luckyItems = new List<LuckyItemData>();
    [System.Serializable]
    public class LuckyGroup
    {
        public List<LuckyItemData> datas;
    }
    public static void InitData(string _text)
    {
        // The whole list is replaced, so a list fetched earlier through luckyItems keeps the old
        // data.
        _luckyItems = JsonUtility.FromJson<LuckyGroup>(_text).datas;
        _luckyItems.AsReadOnly();
    }
    #endregion
}
