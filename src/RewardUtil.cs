/*
 * Shared static slots for the icon, amount, equipment and end callback of a reward.
 */
using System;
using UnityEngine;

public static class RewardUtil
{
    public static string strIcon = string.Empty;
    public static string strNum = string.Empty;

    public static EquipItemData equip = null;
    public static Action action_end = null;
}
