/*
 * Shows the marker object at index id and hides all the others.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DToogle : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> mImgDui;

    private int _id;

    public int id
    {
        get { return _id; }
        set
        {
            _id = value;
            for (int i = 0; i < mImgDui.Count; i++)
            {
                // An id outside the list hides every marker.
                mImgDui[i].SetActive(i.Equals(_id));
            }
        }
    }
}
