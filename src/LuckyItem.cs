/*
 * Shows one prize from LuckyItemData's icon key and amount. Init sets the icon from SpriteManager,
 * sized to fit a 96 box, and labels the amount by prize kind.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class LuckyItemData
{
    public string icon;
    public int num;
    public int prob;
}

public class LuckyItem : MonoBehaviour
{
    [SerializeField]
    Text mTxtNum;

    [SerializeField]
    Image mImgIcon;    

    public void Init(LuckyItemData data)
    {
        
        Sprite _sprite = SpriteManager.I.getSprite(data.icon);
        mImgIcon.overrideSprite = _sprite;

        // The longer side becomes 96 and the aspect ratio is kept, so a 200x100 texture gives
        // 96x48.
        if (_sprite.texture.width > _sprite.texture.height)
        {
            mImgIcon.rectTransform.sizeDelta = new Vector2(96, 96 * (_sprite.texture.height / (_sprite.texture.width * 1f)));
        }
        else
        {
            mImgIcon.rectTransform.sizeDelta = new Vector2(96 * (_sprite.texture.width / (_sprite.texture.height * 1f)) , 96);
        }

        // Coin and gem prefixes are checked before -1, so only other prizes read -1 as permanent.
        if (data.icon.StartsWith("coin"))
        {
            mTxtNum.text = "金币x"+ data.num;
        }
        else if (data.icon.StartsWith("gem"))
        {
            mTxtNum.text = "钻石x" + data.num;
        }
        else if(data.num.Equals(-1))
        {
            mTxtNum.text = "永久";
        }
        else
        {
            mTxtNum.text = "试用x" + data.num;
        }
    }
}
