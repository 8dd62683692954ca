/*
 * Maps a fruit id from 0 to 6 to the name of its effect, one name per id, and returns the empty
 * string for any other id.
 */
using UnityEngine;

public static class EffectUtil
{
    public static string getStr(int tid)
    {
        switch(tid)
        {
            case 0:
                return "Eff_Apple_xiao";
            case 1:
                return "Eff_Kivi_xiao";
            case 2:
                return "Eff_Lemon_xiao";
            case 3:
                return "Eff_Mango_xiao";
            case 4:
                return "Eff_Orange_xiao";
            case 5:
                return "Eff_Pineapple_xiao";
            case 6:
                return "Eff_Watermelon_xiao";
            default:
                return string.Empty;

        }
    }
}
