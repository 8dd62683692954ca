/*
 * Scene-wide lookup of named sprites and indexed colours set in the Inspector, reached through the
 * cached static I.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class SpriteJson
{
    public string name;
    public Sprite sprite;
}

public class SpriteManager : MonoBehaviour
{
    [SerializeField]
    private List<SpriteJson> spriteJsons;
    [SerializeField]
    private List<Color> colorJsons;


    private static SpriteManager _i;
    public static SpriteManager I
    {
        get
        {
            if (null == _i)
            {
                // Found once and cached; FindObjectOfType returns null when no active
                // SpriteManager exists, so the search repeats on each access until one does.
                _i = (SpriteManager)GameObject.FindObjectOfType(typeof(SpriteManager));
            }
            return _i;
        }
    }

    public Color getColor(int idx)
    {
        // Any idx at or beyond the list length gives white.
        if (colorJsons.Count > idx)
        {
            return colorJsons[idx];
        }
        return Color.white;
    }

    public Sprite getSprite(string name)
    {
        // Find returns the first entry with that name, or null when none matches, and null is
        // returned then.
        SpriteJson json = spriteJsons.Find(x => x.name.Equals(name));
        if (null != json && json.name.Equals(name))
        {
            return json.sprite;
        }
        return null;
    }
}
