/*
 * Random selection helpers built on UnityEngine.Random. RandomObject hands a requested number of
 * list items to a callback, and getRandomObj is the single draw it relies on. getlitIntbyDiff
 * draws distinct integers from a range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public static class Algorithm
{
    public abstract class TClass : UnityEngine.Object
    {

    }



    public static List<T> getLitrandom_object<T>(List<T> list_all) where T : TClass
    {
        return new List<T>();
    }

    public static void RandomObject<T>(int _count,  List<T> _all,Action<T>action=null ) where T:TClass
    {
        // With more requests than items, every item is passed once and only the surplus is drawn
        // with repeats. E.g. _count 5 and three items give all three plus two random ones.
        int needRandom = _count;
        if (needRandom >= _all.Count)
        {
            needRandom = needRandom - _all.Count;
            
            for (int i = 0; i < _all.Count; i++)
            {
                if (null != action)
                {
                    action.Invoke(_all[i]);
                }
            }

           

            for (int i = 0; i < needRandom; i++)
            {
                var tObj = getRandomObj(_all);
                if (null != action)
                {
                    action.Invoke(tObj);
                }
            }
        }
        else
        {
           
            // Fewer requests than items draw without repeats from a copy, removing each pick, so
            // _all itself is left unchanged.
            var cpyTlist = new List<T>(_all);

            for (int i = 0; i < needRandom; i++)
            {
                var tObj = getRandomObj(cpyTlist);
                if (null != action)
                {
                    action.Invoke(tObj);
                }
                cpyTlist.Remove(tObj);
            }
        }


    }

  
    public static T getRandomObj<T>(List<T> list) where T : TClass
    {
        // Range with ints excludes the upper bound, so an index from 0 to Count - 1 comes out, and
        // the list must not be empty.
        int retsult= UnityEngine.Random.Range(0, list.Count);
        if (retsult >= list.Count)
        {
            retsult = list.Count - 1;
        }
        return list[retsult];
    }

    public static List<int> getlitIntbyDiff(int _min,int _max,int num)
    {
        int Lenth = num;
        List<int> litNum = new List<int>();
        // Repeated draws are thrown away, so the loop ends only when num distinct values exist,
        // and num must not exceed _max - _min.
        while (Lenth > 0)
        {
            int tempPos = UnityEngine.Random.Range(_min, _max);
            if (!litNum.Contains(tempPos))
            {
                litNum.Add(tempPos);
                Lenth--;
            }
        }

        return litNum;
    }


}
