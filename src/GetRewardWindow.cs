/*
 * Shows and grants the reward described by RewardUtil.strIcon and strNum, two '&'-separated lists
 * matched by index. Init builds the text and icons; for a weapon entry it picks a random equip
 * from the tier in the icon name and keeps it in _equip, so the claim grants the weapon shown.
 * OnGetClick grants each entry, then DelayClose closes the window after 1 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetRewardWindow : MonoBehaviour
{
    [SerializeField] private Button mBtnGet;
    [SerializeField] private Text mTxtDesc;
    [SerializeField] private Image mImgIcon;
    [SerializeField] private Image mImgLight;
    [SerializeField] private List<Image> mImgIcons;

    /// <summary>
    /// Holds the last weapon picked in Init, so with several weapon entries each claim uses this
    /// one.
    /// </summary>
    private EquipItemData _equip;

    private void Awake()
    {
        mBtnGet.onClick.AddListener(OnGetClick);
        Init();
    }

    private void Update()
    {
        // Turns the light 0.5 degrees per frame, so its speed follows the frame rate.
        mImgLight.transform.Rotate(new Vector3(0, 0, -0.5f));        
    }


    private void Init()
    {
        string desc = string.Empty;
        // For example, icons "coin&gem" with numbers "100&5" give "金币x100\n钻石x5\n".
        string[] icon = RewardUtil.strIcon.Split('&');
        string[] num = RewardUtil.strNum.Split('&');
        for (int i = 0; i < icon.Length; i++)
        {
            if (icon[i].StartsWith("coin"))
            {
                desc += "金币x" + int.Parse(num[i]) + "\n";
            }
            else if (icon[i].StartsWith("gem"))
            {
                desc += "钻石x" + int.Parse(num[i]) + "\n";
            }
            else if(icon[i].StartsWith("weapon"))
            {
                // "-1" marks a permanent weapon; any other number is a trial count.
                if(num[i].Equals("-1"))
                {
                    desc += "永久飞刀";
                }
                else
                {
                    desc += "飞刀试用x" + int.Parse(num[i])+"\n";
                }
            }
        }
        mTxtDesc.text = desc;
        // Several entries fill the mImgIcons slots by index; a single entry uses mImgIcon.
        if (icon.Length > 1)
        {         
            for (int i = 0; i < icon.Length; i++)
            {
                mImgIcons[i].gameObject.SetActive(true);
                string sIcon = icon[i];
                if (sIcon.StartsWith("weapon"))
                {
                    // An icon such as "weapon_3" passes tier 3 to EquipUtil.getRandomEquip.
                    string[] strs = icon[i].Split('_');
                    _equip= EquipUtil.getRandomEquip(int.Parse(strs[1]));
                    sIcon = _equip.icon;
                }
                Sprite spr = SpriteManager.I.getSprite(sIcon);
                mImgIcons[i].overrideSprite = spr;
                // Fits the sprite into a 180 box and keeps its aspect: a 256x128 texture becomes
                // 180x90.
                if (spr.texture.width> spr.texture.height)
                {
                    mImgIcons[i].rectTransform.sizeDelta = new Vector2(180, 180 * (spr.texture.height / (spr.texture.width * 1f)));
                }
                else
                {
                    mImgIcons[i].rectTransform.sizeDelta = new Vector2(180 * (spr.texture.width / (spr.texture.height * 1f)), 180);
                }               
            }

        }
        else
        {
            mImgIcon.gameObject.SetActive(true);
            string sIcon = icon[0];
            if (sIcon.StartsWith("weapon"))
            {
                string[] strs = icon[0].Split('_');
                _equip = EquipUtil.getRandomEquip(int.Parse(strs[1]));
                sIcon = _equip.icon;
            }
            Sprite spr = SpriteManager.I.getSprite(sIcon);
            mImgIcon.overrideSprite = spr;
            if (spr.texture.width > spr.texture.height)
            {
                mImgIcon.rectTransform.sizeDelta = new Vector2(180, 180 * (spr.texture.height / (spr.texture.width * 1f)));
            }
            else
            {
                mImgIcon.rectTransform.sizeDelta = new Vector2(180 * (spr.texture.width / (spr.texture.height * 1f)), 180);
            }
        }
    }

    private void OnGetClick()
    {        
        // One claim only: the button is off until the window closes.
        mBtnGet.enabled = false;
        string[] icon = RewardUtil.strIcon.Split('&');
        string[] num = RewardUtil.strNum.Split('&');
        // Set by coin and gem entries; weapon callbacks read it when they run and, while it is
        // false, start an extra close that calls action_end. Only the coin callback calls
        // action_end otherwise.
        bool isEnd = false;
        for (int i = 0; i < icon.Length; i++)
        {            
            if (icon[i].StartsWith("coin"))
            {
                isEnd = true;
                MainUIManager.I.CurrencyItem.AddCoin(int.Parse(num[i]), 1.0f, () =>
                {
                    RewardUtil.action_end?.Invoke();
                });
            }
            else if (icon[i].StartsWith("gem"))
            {
                isEnd = true;
                MainUIManager.I.CurrencyItem.AddGem(int.Parse(num[i]), 1.0f, () =>
                {

                });
            }
            else if (icon[i].StartsWith("weapon"))
            {
                if(_equip!=null)
                {
                    if(num[i].Equals("-1"))
                    {
                        UserDataUtil.AddWeapon(_equip.icon, "max", () =>
                        {
                            if (!isEnd)
                                StartCoroutine(DelayClose(isEnd));
                            MainUIManager.I.RefeshKnife();
                        });
                    }
                    else
                    {
                        UserDataUtil.AddWeapon(_equip.icon, num[i], () =>
                        {
                            if (!isEnd)
                                StartCoroutine(DelayClose(isEnd));
                            MainUIManager.I.RefeshKnife();
                        });
                    }
                }              
            }
        }


        // Always scheduled with isEnd true, so this close never calls action_end itself.
        StartCoroutine(DelayClose());
    }

    IEnumerator DelayClose(bool isEnd=true)
    {
        yield return new WaitForSeconds(1.0f);
        UIManager.I.CloseWindow(UIUtil.Reward);

        if(!isEnd)
        {
            RewardUtil.action_end?.Invoke();
        }
    }
}
