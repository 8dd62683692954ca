/*
 * Setting star gives the first value images sprites[0] and the rest sprites[1], so 2 with three
 * images gives two of the first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StarItem : MonoBehaviour
{
    [SerializeField]
    List<Image> mObjStars;

    [SerializeField]
    List<Sprite> sprites;


    public int star
    {
        set
        {
            for (int i = 0; i < mObjStars.Count; i++)
            {
                mObjStars[i].overrideSprite = i < value ? sprites[0] : sprites[1];
            }
        }
    }
}
