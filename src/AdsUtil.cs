/*
 * Holds one global Boolean callback that any code may assign or invoke.
 */
using velrerix.advertising;
using System;
using UnityEngine;

public static class AdsUtil
{
    public static Action<Boolean> actionAds;
}
