/*
 * Boots the game. Awake loads saved user data and parses each configuration TextAsset into its
 * utility class before any Start runs. Start then sets up statistics and ads and opens the main
 * view, and after that the game reports focus changes to statistics.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Lazy singleton found through FindObjectOfType on first access.
    /// </summary>
    private static GameManager _i;
    public static GameManager I
    {
        get
        {
            if (null == _i)
            {
                _i = FindObjectOfType<GameManager>();
            }
            return _i;
        }
    }

    [SerializeField] private TextAsset text_sign;

    [SerializeField] private TextAsset text_equip;

    [SerializeField] private TextAsset text_lucky;

    [SerializeField] private TextAsset text_level;

    [SerializeField] private TextAsset text_achvlist;
    [SerializeField] private TextAsset text_achvdata;

    [SerializeField] private TextAsset text_maplist;
    [SerializeField] private TextAsset text_mapdata;

    public bool bOpenSound;
    public bool bOpenShake;
    /// <summary>
    /// Set at the end of Start so that focus events arriving earlier are not reported.
    /// </summary>
    private bool bLoadOver;

    private void Awake()
    {
        UserDataUtil.InitData();
        SignUtil.InitData(text_sign.text);
        EquipUtil.Init(text_equip.text);
        LuckyUtil.InitData(text_lucky.text);
        LevelUtil.Init(text_level.text);
        // Achievements and maps each take two files, a list and its data.
        AchieveUtil.InitData(text_achvlist.text, text_achvdata.text);
        MapUtil.InitData(text_maplist.text, text_mapdata.text);
    }

    // Start is called before the first frame update
    void Start()
    {
        DataStatisticsManager.Init();
        DataStatisticsManager.bOpenlog = true;
        AdsManager.Init();
        AdsManager.bOpenlog = true;
        bLoadOver = true;



        UIManager.I.ShowView(UIUtil.Main);

    }

    /// <summary>
    /// Focus gained is reported as Return and focus lost as Back, both with the current userLv.
    /// </summary>
    public void OnApplicationFocus(bool focus)
    {
        if (!bLoadOver) return;

        if (focus)//朝前
        {
            DataStatisticsManager.EventComplete(DataStatisticsType.Return, "", UserDataUtil.userLv.ToString());
        }
        else//朝后
        {
            DataStatisticsManager.EventComplete(DataStatisticsType.Back, "", UserDataUtil.userLv.ToString());
        }
    }
}
