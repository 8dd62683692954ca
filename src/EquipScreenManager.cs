/*
 * Runs an equipment draw screen with four pages, one per equip type 1 to 4, that the player swipes
 * between. Init builds one EquipItem per equip into that type's grid and keeps them all in
 * allData. dToogle.id is the current page index 0 to 3, and id + 1 is the type that sets the cost,
 * the title and the pool drawn from. The get button pays coins or gems and the video button shows
 * a rewarded ad; either one adds a random equip of the page's type. After that a roll animation
 * highlights random items before selecting the drawn one.
 */
using velrerix.advertising;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[Serializable]
public class EquipItemData
{
    public string icon;
    public int unlocktype;///1 近战 2 远程 3 辅助 4 终极
}
public class EquipScreenManager : MonoBehaviour
{
    private static EquipScreenManager _i;
    public static EquipScreenManager I
    {
        get
        {
            if (_i == null)
            {
                _i = FindObjectOfType<EquipScreenManager>();
            }
            return _i;
        }
    }

    [SerializeField] private Button mBtnBack;
    [SerializeField] private Button mBtnGet;
    [SerializeField] private Button mBtnVideo;

    [SerializeField] private Text mTxtTitle;
    [SerializeField] private Text mTxtCurNum;
    [SerializeField] private Image mImgCurIcon;
    public Image mImgShow;

    [SerializeField] private DToogle dToogle;

    [SerializeField] private List<Transform> mTfGrids;
    [SerializeField] private GameObject mObjTemplate;
    [SerializeField] private Transform mTfMove;
    [SerializeField] private CurrencyItem currencyItem;

    /// <summary>
    /// Filled through the out parameter of getSpendIconByType along with costIcon, so the two
    /// always come from the same type.
    /// </summary>
    private int costNum;

    private void Awake()
    {
        mBtnBack.onClick.AddListener(OnBtnBackClick);
        mBtnGet.onClick.AddListener(OnBtnGetClick);
        mBtnVideo.onClick.AddListener(OnBtnVideoClick);
        Init();
    }

    private void OnEnable()
    {
        // Resets to the first page and snaps the container to x 0, which matches the type 1 cost
        // and title read next.
        dToogle.id = 0;
        mTfMove.DOLocalMoveX(0, 0.01f);
        costIcon = EquipUtil.getSpendIconByType(1, out costNum);
        RefreshUI();
        mTxtTitle.text = EquipUtil.getStrByType(1);
        RefreshList();
        currencyItem.Init();
    }

    private void RefreshList()
    {
        for (int i = 0; i < allData.Count; i++)
        {
            allData[i].RefreshUI();
        }
    }

    private void ChooseItem(string name)
    {
        for (int i = 0; i < allData.Count; i++)
        {
            // Every item whose icon equals name is chosen and all others are cleared, so duplicate
            // icons would all be highlighted.
            allData[i].Choose(name.Equals(allData[i].itemData.icon));
        }
    }

    private void RefreshUI()
    {
        // An empty cost icon hides both buttons and leaves the cost text and icon unchanged.
        if (string.IsNullOrEmpty(costIcon))
        {
            mBtnGet.gameObject.SetActive(false);
            mBtnVideo.gameObject.SetActive(false);
        }
        else
        {
            mBtnGet.gameObject.SetActive(true);
            mBtnVideo.gameObject.SetActive(true);
            mTxtCurNum.text = costNum.ToString();
            mImgCurIcon.overrideSprite = SpriteManager.I.getSprite(costIcon);
        }
    }

    /// <summary>
    /// Starts empty rather than null, so a RefreshUI call before OnEnable simply hides the buttons.
    /// </summary>
    private string costIcon = string.Empty;
    private void Init()
    {
        List<EquipItemData> melee = EquipUtil.getEquips(1);
        List<EquipItemData> ranged = EquipUtil.getEquips(2);
        List<EquipItemData> support = EquipUtil.getEquips(3);
        List<EquipItemData> ultimate = EquipUtil.getEquips(4);

        // Grid index is type minus one, and allData keeps the order melee, ranged, support,
        // ultimate.
        for (int i = 0; i < melee.Count; i++)
        {
            allData.Add(AddTemplate(0, melee[i]));
        }
        for (int i = 0; i < ranged.Count; i++)
        {
            allData.Add(AddTemplate(1, ranged[i]));
        }
        for (int i = 0; i < support.Count; i++)
        {
            allData.Add(AddTemplate(2, support[i]));
        }
        for (int i = 0; i < ultimate.Count; i++)
        {
            allData.Add(AddTemplate(3, ultimate[i]));
        }
    }
    private List<EquipItem> allData = new List<EquipItem>();

    private EquipItem AddTemplate(int idx, EquipItemData data)
    {
        GameObject go = Instantiate(mObjTemplate);
        go.SetActive(true);
        // The default SetParent keeps the copy's world transform rather than adopting the grid's
        // local layout.
        go.transform.SetParent(mTfGrids[idx]);

        EquipItem item = go.GetComponent<EquipItem>();
        item.Init(data);
        return item;
    }

    public void ChooseClick(EquipItem item)
    {
        for (int i = 0; i < allData.Count; i++)
        {
            // The match is on the component reference, so exactly the clicked item is chosen when
            // it is in allData.
            allData[i].Choose(allData[i].Equals(item));
        }
    }

    private void OnBtnBackClick()
    {
        UIManager.I.ShowView(UIUtil.Main);
    }

    private void OnBtnGetClick()
    {
        // Only the "coin" and "gem" cost icons are handled; any other value makes the button do
        // nothing.
        if (costIcon.Equals("coin"))
        {
            // Coins or gems are deducted only when a random equip exists.
            if (UserDataUtil.coin >= costNum)
            {
                // The draw pool is the type of the current page, id + 1.
                EquipItemData data = EquipUtil.getRandomEquip(dToogle.id + 1);
                if (data != null)
                {
                    UserDataUtil.coin -= costNum;
                    // Reports the amount spent to analytics after the balance is reduced.
                    DataStatisticsManager.CustomEvent("CoinNum", costNum.ToString());
                    // The animation starts only from AddWeapon's callback, so the roll runs after
                    // the weapon is recorded.
                    UserDataUtil.AddWeapon(data.icon, "max", () =>
                    {
                        OnAnimator(data);
                    });
                }
            }
        }
        else if (costIcon.Equals("gem"))
        {
            if (UserDataUtil.diamond >= costNum)
            {
                EquipItemData data = EquipUtil.getRandomEquip(dToogle.id + 1);
                if (data != null)
                {
                    UserDataUtil.diamond -= costNum;
                    DataStatisticsManager.CustomEvent("DiamondNum", costNum.ToString());
                    UserDataUtil.AddWeapon(data.icon, "max", () =>
                    {
                        OnAnimator(data);
                    });
                }
            }
        }
    }

    private void OnAnimator(EquipItemData _data)
    {
        // Candidates are every item of the current page's type, and _item is the one matching the
        // drawn icon.
        List<EquipItem> _temp = allData.FindAll(x => x.itemData.unlocktype.Equals(dToogle.id + 1));
        EquipItem _item = _temp.Find(x => x.itemData.icon.Equals(_data.icon));

        List<EquipItem> _randoms = new List<EquipItem>();

        // Ten random picks plus the drawn item make 11 highlight steps, so the roll ends on the
        // real result.
        for (int i = 0; i < 10; i++)
        {
            _randoms.Add(_temp[UnityEngine.Random.Range(0, _temp.Count)]);
        }
        _randoms.Add(_item);
        StartCoroutine(PlayDrawRoll(_randoms, _data));
    }

    private IEnumerator PlayDrawRoll(List<EquipItem> _randoms, EquipItemData _data)
    {
        // Waits one frame before the first highlight.
        yield return null;
        for (int i = 0; i < _randoms.Count; i++)
        {
            _randoms[i].ChooseAnima();
            // 11 steps at 0.1 s, plus the frame and the final 0.1 s, make the roll last about 1.2
            // s.
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.1f);
        // Only after the roll are the list and currency redrawn and the drawn item selected, so
        // the result is not shown early.
        RefreshList();
        currencyItem.Init();
        ChooseItem(_data.icon);
    }

    private void OnBtnVideoClick()
    {
        // The reward is not granted here: after the ad displays, AdsUtil.actionAds is set, and a
        // later call with true draws an equip for free with "10" instead of "max".
        AdsManager.DisplayAds(AdsType.Reward, "激励视频_武器试用", UserDataUtil.userLv, new HandelResult(), (displayEnum,_result) =>
        {
            if (displayEnum == DisplayEnum.Success)
            {
                AdsUtil.actionAds = (bSuccess) =>
                {
                    if (bSuccess)
                    {
                        EquipItemData data = EquipUtil.getRandomEquip(dToogle.id + 1);
                        if (data != null)
                        {
                            UserDataUtil.AddWeapon(data.icon, "10", () =>
                            {
                                OnAnimator(data);
                            });
                        }
                    }
                };
            }
        });
    }

    /// <summary>
    /// dela is the total offset from where the drag started, not a per-call step; for example, a
    /// start x of -680 and dela 50 give x -630.
    /// </summary>
    public void OnDrag(float dela)
    {
        // No start (null) marks "no drag in progress", so the first drag call records the start
        // position.
        if (startMove == null)
        {
            startMove = mTfMove.localPosition;
        }
        Vector3 _positoin = startMove.Value;
        _positoin.x += dela;
        mTfMove.localPosition = _positoin;
    }

    private Vector3? startMove;
    public void EndDrag(int left)
    {
        // default for Vector3? is null, so the next drag records a fresh start position.
        startMove = default;
        // A negative left moves to the previous page and anything else, zero included, to the
        // next. The page stays within 0 to 3, and each page is 680 units wide, so page 2 slides to
        // x -1360.
        if (left < 0)
        {
            if (dToogle.id <= 0) dToogle.id = 0; else dToogle.id--;
            mTfMove.DOLocalMoveX(dToogle.id * -680, 0.5f);
        }
        else
        {
            if (dToogle.id >= 3) dToogle.id = 3; else dToogle.id++;
            mTfMove.DOLocalMoveX(dToogle.id * -680, 0.5f);
        }
        // Reads the cost and title again for the new page, so the buttons show that type's price.
        costIcon = EquipUtil.getSpendIconByType(dToogle.id + 1, out costNum);
        mTxtTitle.text = EquipUtil.getStrByType(dToogle.id + 1);
        RefreshUI();
    }
}
