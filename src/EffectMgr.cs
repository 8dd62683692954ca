/*
 * Holds a serialized list of named effect prefabs and spawns them by name. Awake gives any entry
 * with an empty name the prefab object's name, so unnamed entries can still be looked up.
 * ShowEffect creates the matching prefab at the given transform's position and destroys it after
 * the delay; an unknown name shows nothing. getEffect returns the matching prefab, or the first
 * entry's prefab when none matches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EffectJson
{
    public string name;
    public GameObject obj;
}

public class EffectMgr : MonoBehaviour
{
    private static EffectMgr _i;
    public static EffectMgr I
    {
        get
        {
            if (_i == null)
            {
                _i = FindObjectOfType<EffectMgr>();
            }
            return _i;
        }
    }

    [SerializeField] private List<EffectJson> mObjEffect;

    private void Awake()
    {
        for (int i = 0; i < mObjEffect.Count; i++)
        {
            if (string.IsNullOrEmpty(mObjEffect[i].name))
            {
                mObjEffect[i].name = mObjEffect[i].obj.name;
            }
        }
    }

    public GameObject getEffect(string name)
    {
        // List.Find returns the first match, so a later entry with the same name is never used.
        EffectJson json = mObjEffect.Find(x => x.name.Equals(name));
        if (json != null)
        {
            return json.obj;
        }
        return mObjEffect[0].obj;
    }

    public void ShowEffect(string name, Transform tf, float delay)
    {
        EffectJson json = mObjEffect.Find(x => x.name.Equals(name));
        if (json != null)
        {
            GameObject go = Instantiate(json.obj);
            go.transform.SetParent(this.transform, false);
            go.transform.position = tf.position;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            // Each shown effect gets its own timer coroutine on this object and is destroyed after
            // delay seconds.
            StartCoroutine(Del(go, delay));
        }
    }
    private IEnumerator Del(GameObject obj, float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(obj);
    }
}
