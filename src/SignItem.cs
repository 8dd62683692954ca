/*
 * Fills one daily sign-in card with the day title and the icons and amounts from SignItemData. Its
 * icon and num strings hold several rewards separated by '&'. The i-th part goes to the i-th image
 * or text, so more parts than list entries throw. SetState toggles the mask over the card.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class SignItemData
{
    public int day;
    public string icon;
    public string num;
}

public class SignItem : MonoBehaviour
{
    [SerializeField]
    Text mTxtTitle;

    [SerializeField]
    List<Image> mImgIcon;

    [SerializeField]
    List<Text> mTxtNum;

    [SerializeField]
    GameObject mObjMask;

    public void Init(SignItemData signData)
    {
        mTxtTitle.text = string.Format("第{0}天", signData.day);

        string[] tars = signData.icon.Split('&');
        for (int i = 0; i < tars.Length; i++)
        {
            // Any weapon key shows the shared "weapon" sprite at its existing size.
            if (tars[i].StartsWith("weapon"))
            {
                mImgIcon[i].overrideSprite = SpriteManager.I.getSprite("weapon");
            }
            else
            {
                Sprite _sprite = SpriteManager.I.getSprite(tars[i]);
                mImgIcon[i].overrideSprite = _sprite;

                // Fits the sprite into a 97 box keeping its aspect ratio, so 50x100 gives 48.5x97.
                if (_sprite.texture.width > _sprite.texture.height)
                {
                    mImgIcon[i].rectTransform.sizeDelta = new Vector2(97, 97 * (_sprite.texture.height / (_sprite.texture.width * 1f)));
                }
                else
                {
                    mImgIcon[i].rectTransform.sizeDelta = new Vector2(97 * (_sprite.texture.width / (_sprite.texture.height * 1f)), 97);
                }
            }
        }

        string[] tarNum = signData.num.Split('&');
        for (int i = 0; i < tarNum.Length; i++)
        {
            // "-1" shows the permanent label. "1" hides the text, so a single reward shows no
            // count, though its text is still set.
            if (tarNum[i].Equals("-1"))
            {
                mTxtNum[i].text = "永久";
            }
            else
            {
                if(tarNum[i].Equals("1"))
                {
                    mTxtNum[i].gameObject.SetActive(false);
                }
                mTxtNum[i].text = string.Format("x{0}", tarNum[i]);
            }            
        }
    }

    public void SetState(bool bShowMask)
    {
        mObjMask.SetActive(bShowMask);
    }
}
