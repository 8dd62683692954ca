// Stand-in for the SDK's Android side (the Java "current activity" with the ad networks and the
// statistics server behind it, not rebuilt here). Every slot has one network that is always filled
// and whose ads always play to the end; statistics are recorded and printed; answers go back to the
// scripts through UnitySendMessage, so they arrive on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelrerixAndroid
{
    public class UnityPlayerActivity
    {
        private const string Handler = "fenrirex_adshandle";

        /// <summary>Every call received, one line each, in order.</summary>
        public readonly List<string> Calls = new List<string>();

        void Record(string method, params object[] args)
        {
            string line = method + "(" + string.Join(", ", args) + ")";
            Calls.Add(line);
            Console.Error.WriteLine("[native] " + line);
        }

        static string Info(string slotName, string slotId, string state)
        {
            return "name:" + slotName + ";id:" + slotId + ";state:" + state + ";error:";
        }

        // Ads
        public bool IsReady(string channel, string slotId, string adType)
        {
            Record("IsReady", channel, slotId, adType);
            return true;
        }

        public void adLoad(string channel, string adType, string slotName, string slotId)
        {
            Record("adLoad", channel, adType, slotName, slotId);
            UnityPlayer.UnitySendMessage(Handler, "AdvertisingLoad", Info(slotName, slotId, "loadover"));
        }

        public void adShow(string channel, string adType, string slotName, string slotId)
        {
            Record("adShow", channel, adType, slotName, slotId);
            UnityPlayer.UnitySendMessage(Handler, "AdvertisingShow", Info(slotName, slotId, "showover"));
            UnityPlayer.UnitySendMessage(Handler, "AdvertisingShow", Info(slotName, slotId, "close"));
        }

        public void SendStatusOf(string slotId) { Record("SendStatusOf", slotId); }

        // Statistics
        public void initSdk() { Record("initSdk"); }
        public void getAdConfigByGameIdAndChannelId(string gameId) { Record("getAdConfigByGameIdAndChannelId", gameId); }
        public void statUserInfo(string type, string user, string level, string date) { Record("statUserInfo", type, user, level, date); }
        public void statAdEvent(string type, string name, string id, string level) { Record("statAdEvent", type, name, id, level); }
        public void rewardAdSuccess(int adType, string slotId, string slotName, string platform) { Record("rewardAdSuccess", adType, slotId, slotName, platform); }
        public void customEvent(string code, string value) { Record("customEvent", code, value); }
        public void levelEvent(string level, long start, long end, string status) { Record("levelEvent", level, start, end, status); }
        public void SendErrorLog(string id, string type, string name, string code, string info) { Record("SendErrorLog", id, type, name, code, info); }

        /// <summary>The slot's strategy: one network, its code and space name taken from the slot name.</summary>
        public string getAdArray(string adType, string slotName)
        {
            Record("getAdArray", adType, slotName);
            return "{platformName=\"local\",platformCode=\"" + slotName + "_id\",platformSpaceName=\"" + slotName + "\"}";
        }

        public bool isPlayInterSititial(string slotName, int level)
        {
            Record("isPlayInterSititial", slotName, level);
            return true;
        }

        public int getADShowRewordADNOInterstitialTime()
        {
            Record("getADShowRewordADNOInterstitialTime");
            return 60;
        }

        public void synchronisedTime()
        {
            Record("synchronisedTime");
            UnityPlayer.UnitySendMessage(Handler, "DataStatisticsCallBack", "syncTime&" + DateTimeOffset.UtcNow.ToUnixTimeSeconds() + "&");
        }

        public void getGameEnergyComplete()
        {
            Record("getGameEnergyComplete");
            UnityPlayer.UnitySendMessage(Handler, "DataStatisticsCallBack", "get_energy&&no energy server");
        }

        public void getGameDictionary()
        {
            Record("getGameDictionary");
            UnityPlayer.UnitySendMessage(Handler, "DataStatisticsCallBack", "get_config&&no config server");
        }
    }
}
