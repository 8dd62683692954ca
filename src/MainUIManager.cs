/*
 * Drives the main menu. Its buttons open windows or views through UIManager, and each enable
 * refreshes the level, currency, knife and progress displays. CurrencyItem and RefeshKnife are
 * exposed for reward windows.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIManager : MonoBehaviour
{
    /// <summary>
    /// Lazy singleton found through FindObjectOfType on first access.
    /// </summary>
    private static MainUIManager _i;
    public static MainUIManager I
    {
        get
        {
            if (null == _i)
            {
                _i = FindObjectOfType<MainUIManager>();
            }
            return _i;
        }
    }

    [SerializeField] private Button mBtnSign;//每日签到按钮
    [SerializeField] private Button mBtnAchive;//成就
    [SerializeField] private Button mBtnEquip;//装备
    [SerializeField] private Button mBtnVideo;//视频按钮
    [SerializeField] private Button mBtnStartGame;//开始游戏按钮
    [SerializeField] private Button mBtnSetting;//设置按钮
    [SerializeField] private CurrencyItem currencyItem;//currency
    [SerializeField] private Image mImgKnife;//当前飞刀Image
    [SerializeField] private LevelItem levelItem;
    [SerializeField] private ProgressItem progressItem;//进度条

    public CurrencyItem CurrencyItem
    {
        get
        {
            return currencyItem;
        }
    }
    private void Awake()
    {
        mBtnStartGame.onClick.AddListener(OnBtnStartGameClick);
        mBtnSign.onClick.AddListener(OnBtnSignClick);
        mBtnAchive.onClick.AddListener(OnBtnAchiveClick);
        mBtnEquip.onClick.AddListener(OnBtnEquipClick);
        mBtnVideo.onClick.AddListener(OnBtnVideoClick);
        mBtnSetting.onClick.AddListener(OnBtnSettingClick);
    }

    /// <summary>
    /// Runs on every enable, so returning from the fight or equip view shows the current data.
    /// </summary>
    private void OnEnable()
    {
        levelItem.Init();
        currencyItem.Init();
        mImgKnife.overrideSprite = SpriteManager.I.getSprite(UserDataUtil.useWeapon);
        progressItem.Init(0);
    }


    /// <summary>
    /// Called by GetRewardWindow after a weapon is added, to show the equipped knife.
    /// </summary>
    public void RefeshKnife()
    {
        mImgKnife.overrideSprite = SpriteManager.I.getSprite(UserDataUtil.useWeapon);
    }

    private void OnBtnSettingClick()
    {
        UIManager.I.ShowWindow(UIUtil.Setting);
    }

    private void OnBtnVideoClick()
    {
        // Plays the currency animation from the video button to the currency display.
        AnimatorMgr.I.ShowCurrencyAnimator(1, mBtnVideo.transform, currencyItem.transform);       
    }

    private void OnBtnEquipClick()//进入装备界面
    {
        UIManager.I.ShowView(UIUtil.Equip);
    }
    private void OnBtnAchiveClick()//成就
    {
        UIManager.I.ShowWindow(UIUtil.Achieve);
    }
    private void OnBtnSignClick()//签到
    {
        UIManager.I.ShowWindow(UIUtil.Sign);
    }

    /// <summary>
    /// The StartGame event is sent only on the first click for this instance; later clicks just
    /// open the fight view.
    /// </summary>
    bool bFirstClick = true;
    private void OnBtnStartGameClick()
    {
        //玩家进入游戏统计
        if(bFirstClick)
        {
            DataStatisticsManager.EventComplete(DataStatisticsType.StartGame, "", UserDataUtil.userLv.ToString());
            bFirstClick = false;
        }
        UIManager.I.ShowView(UIUtil.Fighting);
    }


}
