/*
 * Shows the player's rank badge. LevelUtil.iDan turns UserDataUtil.userLv into a tier, sub-level
 * and star count, and this fills the name, the tier sprite and one StarItem row to match.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour
{
    [SerializeField]
    Image mImgIcon;

    [SerializeField]
    Text mTxtLv;

    [SerializeField]
    List<Sprite> sprites;

    [SerializeField]
    List<StarItem> starItems;

    [SerializeField]
    List<Transform> mtfPos;

    [SerializeField]
    GameObject mObjStar;


    public void Init()
    {
        int _tarLv = UserDataUtil.userLv;
        if(_tarLv<5)
        {
            mTxtLv.text = "初学乍练";
            mImgIcon.overrideSprite = sprites[0];
            mObjStar.SetActive(false);
            return;
        }                
        
        int _iStar;
        // iDan overwrites _tarLv with the sub-level and fills _iStar.
        int _iDan = LevelUtil.iDan(_tarLv , out _tarLv , out _iStar);
        string _strDan = LevelUtil.strDan(_iDan , _tarLv);
        mTxtLv.text = _strDan;

        // Tier 7 has no sub-level numeral, so its star count is shown as a number after the name.
        if(_iDan.Equals(7))
        {
            mTxtLv.text = _strDan + "x" + _iStar;
        }
        // sprites needs one entry per tier, at index tier - 1.
        mImgIcon.overrideSprite = sprites[_iDan - 1];

        mObjStar.SetActive(_iDan.Equals(7));       
        int _iNeedStar = LevelUtil.getNeedCnt(_iDan);
        int _iMax = 10;
        // Maps 3, 4 and 5 stars per sub-level to StarItem 0, 1 and 2. Any other count leaves 10,
        // which shows no row unless starItems has eleven or more entries.
        if(_iNeedStar.Equals(3))
        {
            _iMax = 0;
        }
        else if(_iNeedStar.Equals(4))
        {
            _iMax = 1;
        }
        else if(_iNeedStar.Equals(5))
        {
            _iMax = 2;
        }

        for (int i = 0; i < starItems.Count; i++)
        {
            // Tiers 1 and 2 use their own anchor, and tier 3 and above share mtfPos[2].
            if(_iDan<3)
            {
                starItems[i].transform.position = mtfPos[_iDan - 1].position;
            }
            else
            {
                starItems[i].transform.position = mtfPos[2].position;
            }
            
            starItems[i].gameObject.SetActive(_iMax.Equals(i));
            if(_iMax.Equals(i))
            {
                starItems[i].star = _iStar;
            }
        }
    }
}
