/*
 * Holds one ad's id, name, type and error text as a serializable record.
 */
using System;
using UnityEngine;

namespace velrerix.advertising
{
    [Serializable]
    public class AdvertisingInfo
    {
        public string id;
        public string name;
        public string error;
        public string type;
    }
}
