/*
 * One weapon slot on the equipment screen. Init stores the weapon data and draws it, and RefreshUI
 * reads ownership and the equipped weapon from UserDataUtil. A tap asks EquipScreenManager to
 * choose this slot unless it is locked or the tap follows a drag. Horizontal drags pass the
 * accumulated x offset to the screen manager and request a one-step move when they end.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EquipItem : MonoBehaviour, IDragHandler, IEndDragHandler
{
    [SerializeField]
    private Image mImgIcon;
    [SerializeField]
    private Image mImgBg;
    [SerializeField]
    private Button mBtnChoose;
    [SerializeField]
    private List<Sprite> sprites;
    [SerializeField]
    private Text mTxtDesc;
    [SerializeField]
    private Transform mtfPar;
    [SerializeField]
    private GameObject mObjmask;
    private EquipItemData data;
    /// <summary>
    /// True when the weapon is not in owenWeapon, which blacks out the icon and ignores taps.
    /// </summary>
    private bool bLock;
    /// <summary>
    /// Set by OnDrag so the click listener can swallow one click that arrives while it is still
    /// set.
    /// </summary>
    private bool isDrag;
    public int iType;

    private void Awake()
    {
        mBtnChoose.onClick.AddListener(() =>
        {
            if (isDrag)
            {
                isDrag = false;
                return;
            }

            if (bLock)
            {
                return;
            }

            EquipScreenManager.I.ChooseClick(this);
        });
    }

    public EquipItemData itemData
    {
        get { return data; }
    }

    public void Init(EquipItemData _data)
    {
        data = _data;
        // iType is copied from unlocktype so callers can read the unlock type without going
        // through itemData.
        iType = data.unlocktype;
        
        mImgIcon.overrideSprite = SpriteManager.I.getSprite(_data.icon);
        RefreshUI();
    }

    public void ChooseAnima()
    {
        mObjmask.SetActive(true);
        mtfPar.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.04f).SetEase(Ease.Linear).OnComplete(() =>
        {
            mtfPar.DOScale(Vector3.one, 0.04f).SetEase(Ease.Linear).OnComplete(() => { mObjmask.SetActive(false); });
        });
    }

    public void RefreshUI()
    {
        mTxtDesc.text = String.Empty;
        // Looks up the owned entry by the icon name. A dur other than "max" marks a trial and
        // shows the remaining count.
        var data = UserDataUtil.owenWeapon.Find(x => x.name.Equals(this.data.icon));
        if (data == null)
        {
            bLock = true;
        }
        else
        {
            if (!data.dur.Equals("max"))
            {
                mTxtDesc.text = "试用x"+data.dur;
            }
           
            bLock = false;
        }

        mImgIcon.color = bLock ? Color.black : Color.white;

        // sprites[0] is the equipped background and sprites[1] the normal one, and the equipped
        // slot also sets the screen's preview image.
        mImgBg.overrideSprite = UserDataUtil.useWeapon.Equals(this.data.icon) ? sprites[0] : sprites[1];

        if (UserDataUtil.useWeapon.Equals(this.data.icon))
        {
            EquipScreenManager.I.mImgShow.overrideSprite = SpriteManager.I.getSprite(this.data.icon);
        }
    }

    /// <summary>
    /// float.MinValue means no drag has been seen yet. After OnEndDrag it is 0, and adding to 0
    /// gives the same total.
    /// </summary>
    private float _delat = float.MinValue;

    public void OnDrag(PointerEventData eventData)
    {
        if (_delat.Equals(float.MinValue))
        {
            _delat = eventData.delta.x;
        }
        else
        {
            _delat += eventData.delta.x;
        }
        EquipScreenManager.I.OnDrag(_delat);
        isDrag = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // A rightward total requests step -1, while a leftward or zero total requests step 1.
        if (_delat > 0)
        {
            EquipScreenManager.I.EndDrag(-1);
        }
        else
        {
            EquipScreenManager.I.EndDrag(1);
        }

        _delat = 0;
        isDrag = false;
    }

    public void Choose(bool bChoose)
    {
        // Deselecting only swaps the background, and selecting also updates the preview and saves
        // useWeapon.
        mImgBg.overrideSprite = bChoose ? sprites[0] : sprites[1];
        if (bChoose)
        {
            EquipScreenManager.I.mImgShow.overrideSprite = SpriteManager.I.getSprite(data.icon);
        }

        if (bChoose)
        {
            UserDataUtil.useWeapon = this.data.icon;
        }
    }
}
