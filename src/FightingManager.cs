/*
 * Runs the knife-throwing fight screen. It builds one map instance per stage of the current level
 * from MapUtil data, keeps the active one in _mapManager, and steps progress through those stages.
 * A shot fires the main knife and, while triple mode is on, the extra knives too, spending triple
 * charges and weapon durability. Settlement runs after a throw: zero shots shows the failure
 * window; otherwise it adds rewards and then resets the knives, moves to the next stage through
 * NextLv, or ends the level through NextDlv(false). Each stage or level change waits on the
 * OverLevel coroutine before it swaps maps, and it clears the slash marks that AddImage left under
 * mtfGrid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FightingManager : MonoBehaviour
{
    private static FightingManager _i;
    public static FightingManager I
    {
        get
        {
            if (null == _i)
            {
                _i = FindObjectOfType<FightingManager>();
            }
            return _i;
        }
    }

    //地图管理(当前地图关卡)
    private MapManager _mapManager;
    /// <summary>
    /// Assigned only in NextLv and NextDlv, always as dicMaps[progress], so it is the map of the
    /// current stage.
    /// </summary>
    public MapManager mapManager
    {
        get
        {
            return _mapManager;
        }
    }

    /// <summary>
    /// Map descriptions for the loaded level; list index i becomes the dicMaps key and the stage
    /// number.
    /// </summary>
    private List<MapJson> _jsonLit = new List<MapJson>();

    [SerializeField] private Button mBtnShoot;
    [SerializeField] private Knife knife;
    /// <summary>
    /// Extra knives for triple mode; ThreeEvent places index 0 at offset -120 and every other knife
    /// at 120.
    /// </summary>
    [SerializeField] private List<Knife> knifes;
    [SerializeField] private List<MapManager> maps;
    [SerializeField] private Transform mtfPointMap;

    [SerializeField] private Button mBtnMain;
    [SerializeField] private CurrencyItem currency;
    public CurrencyItem currencyItem
    {
        get
        {
            return currency;
        }
    }

    //三联飞刀
    [SerializeField] private Button mBtnThree;
    //下一关按钮
    [SerializeField] private Button mBtnNext;
    [SerializeField] private Text mTxtThree;

    //key 对应关卡号+MapManager 地图   
    private Dictionary<int, MapManager> dicMaps = new Dictionary<int, MapManager>();
    [SerializeField] private Image mImgJuc;
    //关卡进度
    [SerializeField] private ProgressItem progressItem;
    /// <summary>
    /// Index of the current stage within the level, counting from 0 until it reaches MapUtil.Prog.
    /// </summary>
    public int mIProg
    {
        get
        {
            return progress;
        }
    }
    /// <summary>
    /// Indexed by the dlv value that MapUtil.LevelOver returns when a level ends; defalutSpr puts
    /// the banner back at each stage change.
    /// </summary>
    [SerializeField] private List<Sprite> mlitJuc;
    [SerializeField] private Sprite defalutSpr;
    private int progress;//当前进度
    public Transform mtfEnd;

    //是否三联飞刀
    private bool bThree;
    /// <summary>
    /// Read by Settlement, where zero or less counts as a failed stage.
    /// </summary>
    public int thisShot;//本关消耗的飞刀数量
    /// <summary>
    /// Sums thisShot over the stages of a level and is reset when the next level's maps are built.
    /// </summary>
    public int allShot;//本关消耗飞刀数量
    /// <summary>
    /// Set to the current time through GlobalConst.ConvertDateTimeToInt whenever NextDlv starts a
    /// level.
    /// </summary>
    public long _startTime;
    private long _endTime;

    /// <summary>
    /// Wires the buttons once. The triple button turns on triple mode only while charges remain;
    /// otherwise it opens the UIUtil.Three window.
    /// </summary>
    private void Awake()
    {
        mBtnShoot.onClick.AddListener(BtnShootClick);
        mBtnMain.onClick.AddListener(BtnMainClick);
        mBtnThree.onClick.AddListener(() =>
        {
            if(UserDataUtil.threeCnt>0)
            {
                bThree = true;
                ThreeEvent(true);
            }
            else
            {
                UIManager.I.ShowWindow(UIUtil.Three);
            }           
        });
        // Setting thisShot to 3 passes the failure check in Settlement and adds 0+1+2 = 3 to
        // MapUtil.iRwdCnt.
        mBtnNext.onClick.AddListener(() =>
        {
            thisShot = 3;
            mapManager.Over();
            Settlement();
        });
    }

    //隐藏 ,显示 三联刀
    private void ThreeEvent(bool bTure)
    {
        // With two extra knives, they sit at -120 and 120, one on each side of the main knife.
        for (int i = 0; i < knifes.Count; i++)
        {
            knifes[i].gameObject.SetActive(bTure);
            knifes[i].ResetPositin(i.Equals(0) ? -120 : 120);
        }
    }

    /// <summary>
    /// Each time the fight view is enabled, it starts the level fresh with NextDlv(), applies the
    /// equipped weapon sprite to every knife, clears the slash marks and refreshes the triple
    /// count.
    /// </summary>
    private void OnEnable()
    {
        NextDlv();
        currency.Init();
        knife.GetComponent<Image>().overrideSprite = SpriteManager.I.getSprite(UserDataUtil.useWeapon);
        for (int i = 0; i < knifes.Count; i++)
        {
            knifes[i].GetComponent<Image>().overrideSprite = SpriteManager.I.getSprite(UserDataUtil.useWeapon);
        }
        for (int i = 0; i < mtfGrid.childCount; i++)
        {
            Destroy(mtfGrid.GetChild(i).gameObject);
        }
        mTxtThree.text = UserDataUtil.threeCnt.ToString();


    }

    //返回主页
    private void BtnMainClick()
    {        
        UIManager.I.ShowView(UIUtil.Main);
    }


    /// <summary>
    /// 管理地图(管理大关->小关卡->及地图皮肤)
    /// </summary>
    /// <param name="lv">地图标记关卡</param>
    /// <param name="_mapjson">Map json</param>
    /// <param name="bShow">whether the map is shown</param>   
    /// <returns></returns>
    private MapManager manager(int lv, MapJson _mapjson, bool bShow = false)
    {       
        MapManager m = null;//地图预设
        //根据大关销毁预加载的地图
        if (dicMaps.ContainsKey(lv))
        {
            // Destroy takes effect at the end of the frame, but the key is removed at once so the
            // Add below does not throw on a duplicate key.
            Destroy(dicMaps[lv].gameObject);
            dicMaps.Remove(lv);



            if (_mapjson.type - 1 < maps.Count)
            {
                GameObject go = Object.Instantiate(maps[_mapjson.type - 1].gameObject);
                go.transform.SetParent(mtfPointMap, false);
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
                m = go.GetComponent<MapManager>();
                m.Init(_mapjson, lv);
                dicMaps.Add(lv, m);

            }
        }
        else
        {

            if (_mapjson.type - 1 < maps.Count)
            {
                GameObject go = Object.Instantiate(maps[_mapjson.type - 1].gameObject);
                go.transform.SetParent(mtfPointMap, false);
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
                m = go.GetComponent<MapManager>();
                m.Init(_mapjson, lv);
                dicMaps.Add(lv, m);

            }
        }
        m.gameObject.SetActive(bShow);
        return m;
    }


    /// <summary>
    /// 下一关
    /// </summary>
    /// <param name="action">切换完成后的回调</param>
    private void NextLv(System.Action action = null)
    {        
        // The map is hidden at once; the map for the new progress value is shown only after the
        // OverLevel delay.
        mImgJuc.overrideSprite = defalutSpr;
        mapManager.gameObject.SetActive(false);
        StartCoroutine(OverLevel(() =>
        {
            //将超级关卡 不是当前的关卡 全部关闭
            List<int> keys = new List<int>(dicMaps.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                // Activates only the map whose key equals progress, so one stage is visible at a
                // time.
                dicMaps[keys[i]].gameObject.SetActive(progress.Equals(keys[i]));
            }

            //使用当前进入的关卡
            _mapManager = dicMaps[progress];

            knife.ResetPositin();
            // Triple mode carries into the next stage only while charges remain.
            bThree = bThree && UserDataUtil.threeCnt > 0;
            ThreeEvent(bThree);

            action?.Invoke();

            //刀光效
            for (int i = 0; i < mtfGrid.childCount; i++)
            {
                Destroy(mtfGrid.GetChild(i).gameObject);

            }
        }));
        // The 1f factor forces float division: with Prog = 5 and progress = 2 the bar fills to 0.4
        // over 0.5 s, where integer division would give 0.
        progressItem.FillAmount(progress / (1f * MapUtil.Prog), 0.5f);
    }


    /// <summary>
    /// 下一大关
    /// </summary>
    private void NextDlv(bool isFrist=true)
    {
        // With isFrist true, it builds the current userLv's maps at once and shows stage 0. With
        // false, it shows the full bar and the level banner, then after OverLevel builds the next
        // level's maps and increments userLv.
        _startTime = GlobalConst.ConvertDateTimeToInt(System.DateTime.Now);
        _jsonLit = MapUtil.GetMapJsons(UserDataUtil.userLv);
        progress = 0;        
        if (isFrist)
        {
            progressItem.Init(0);
        }
        else
        {
            int dlv;
            MapUtil.LevelOver(out dlv);
            progressItem.FillAmount(1);
            mImgJuc.overrideSprite = mlitJuc[dlv];
        }

        if (isFrist)
        {
            for (int i = 0; i < _jsonLit.Count; i++)
            {
                MapJson mapjson = _jsonLit[i];
                manager(i, mapjson, i.Equals(0));
            }
            _mapManager = dicMaps[progress];//获取当前地图
            knife.ResetPositin();
            for (int i = 0; i < mtfGrid.childCount; i++)
            {
                Destroy(mtfGrid.GetChild(i).gameObject);
            }
        }
        else
        {
            StartCoroutine(OverLevel(() =>
            {
                // Uses userLv + 1 because userLv is only incremented further down in this
                // callback.
                _jsonLit = MapUtil.GetMapJsons(UserDataUtil.userLv + 1);
                allShot = 0;
                for (int i = 0; i < _jsonLit.Count; i++)
                {
                    MapJson mapjson = _jsonLit[i];
                    manager(i, mapjson, i.Equals(0));
                }
                _mapManager = dicMaps[progress];//获取当前地图
                knife.ResetPositin();
                bThree = bThree && UserDataUtil.threeCnt > 0;
                ThreeEvent(bThree);

                if(!isFrist)
                {
                    //刷新日常任务通关数量
                    UserDataUtil.RefreshTask(12, 1);
                    //刷新关卡
                    UserDataUtil.userLv++;
                    UserDataUtil.RefreshTask(4, 1);
                }

                //刀光效
                for (int i = 0; i < mtfGrid.childCount; i++)
                {
                    Destroy(mtfGrid.GetChild(i).gameObject);
                }
                progressItem.Init(0);


                // The win window appears only when LockLevel has not already opened the unlock
                // window.
                if (!LockLevel())
                {
                    UIManager.I.ShowWindow(UIUtil.Win);
                }
               

            }));
        }



        //关卡开始时间统计
        DataStatisticsManager.EventComplete(DataStatisticsType.Level, "", UserDataUtil.userLv.ToString());
    }

    //出现不在同一分区则返回true
    private bool LockLevel()
    {
        // LevelUtil.iDan splits userLv into current and dlv. The key current_dlv is compared with
        // the saved userDan; if it changed, the new key is saved and the unlock window opens.
        // Levels below 5 never trigger this.
        string lockDan = UserDataUtil.userDan;
        int dlv;
        int star;
        int current = LevelUtil.iDan(UserDataUtil.userLv, out dlv, out star);

        if(UserDataUtil.userLv<5)
        {
            return false;
        }
        string s = current + "_" + dlv;

        
        if (!lockDan.Equals(s))//开放新分区
        {
            UIManager.I.ShowWindow(UIUtil.UnLock);
            UserDataUtil.userDan = s;
            return true;
        }
        return false;
    }


    private IEnumerator OverLevel(System.Action action = null)
    {

        // Waits 1.5 s, shows the banner for 2.5 s, then runs the action, so each map swap comes 4
        // s after the call.
        yield return new WaitForSeconds(1.5f);
        mImgJuc.gameObject.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        mImgJuc.gameObject.SetActive(false);

        action?.Invoke();
    }



    /// <summary>
    /// Public hook for other windows to refresh the triple charge label.
    /// </summary>
    public void RefreshKnifeNum()
    {
        mTxtThree.text = UserDataUtil.threeCnt.ToString();
    }

    /// <summary>
    /// Shoot
    /// </summary>
    private void BtnShootClick()
    {       
        // The main knife fires on every click; the extra knives fire with Shoot(false) only in
        // triple mode, and each such shot spends one charge, never going below zero.
        knife.Shoot();
        if (bThree)
        {
            for (int i = 0; i < knifes.Count; i++)
            {
                knifes[i].Shoot(false);
            }
            UserDataUtil.RefreshTask(2, 1);
            UserDataUtil.threeCnt--;
            if(UserDataUtil.threeCnt<=0)
            {
                UserDataUtil.threeCnt = 0;
            }

            mTxtThree.text = UserDataUtil.threeCnt.ToString();
        }


        //耐久消耗
        WeaponSaveData data = UserDataUtil.owenWeapon.Find(x => x.name.Equals(UserDataUtil.useWeapon));
        // A durability of "max" is never used up. Any other value is parsed, lowered by one and
        // saved; at "1" it reaches 0, so the weapon is removed and another owned weapon is
        // equipped.
        if (!data.dur.Equals("max"))
        {
            int dur = int.Parse(data.dur);
            dur -= 1;
            if(dur>0)
            {
                UserDataUtil.ChangeWeapon(data.name, dur.ToString(), null);
            }
            else//Remove
            {
                UserDataUtil.RemoveWeapon(data.name);
                
                //Use defalut
                int rand = Random.Range(0, UserDataUtil.owenWeapon.Count);
                // Random.Range with ints leaves out the upper bound, so the index runs from 0 to
                // Count - 1.
                UserDataUtil.useWeapon = UserDataUtil.owenWeapon[rand].name;
                knife.GetComponent<Image>().overrideSprite = SpriteManager.I.getSprite(UserDataUtil.useWeapon);
                for (int i = 0; i < knifes.Count; i++)
                {
                    knifes[i].GetComponent<Image>().overrideSprite = SpriteManager.I.getSprite(UserDataUtil.useWeapon);
                }
            }
        }



    }




    /// <summary>
    /// last knife check Over
    /// </summary>
    public void Settlement()
    {
        
        // A positive thisShot adds 0+1+...+(thisShot-1) to iRwdCnt; for example 4 shots add 6.
        if (thisShot <= 0)//失败
        {
            UIManager.I.ShowWindow(UIUtil.Failed);
        }
        else
        {
            for (int i = 0; i < thisShot; i++)
            {
                MapUtil.iRwdCnt += i;
            }
            allShot += thisShot;        
            
            // A finished map advances progress. On reaching MapUtil.Prog the level ends, and the
            // return skips NextLv. An unfinished map only resets the knives, keeping triple mode
            // while charges last.
            if (mapManager.IsOver)
            {
                progress++;

                if (progress >= MapUtil.Prog)
                {
                    NextDlv(false);
                    return;                    
                }
                NextLv();
            }
            else
            {
                knife.ResetPositin();
                if (UserDataUtil.threeCnt>0 && bThree)
                {
                    ThreeEvent(true);
                }
                else
                {
                    ThreeEvent(false);
                    bThree = false;
                }             
            }
        }
    }

    /// <summary>
    /// Parent of the slash marks spawned by AddImage; they are cleared on each map change and on
    /// enable.
    /// </summary>
    [SerializeField] private Transform mtfGrid;
    /// <summary>
    /// Returns every knife to its start; the extra knives reset without the side offset that
    /// ThreeEvent gives them.
    /// </summary>
    public void Recive()
    {
        knife.ResetPositin();
        for (int i = 0; i < knifes.Count; i++)
        {
            knifes[i].ResetPositin();
        }
    }

    /// <summary>
    /// Forwards to this screen's currency display; LuckyWindow grants its coin and gem rewards
    /// through this method and AddGem.
    /// </summary>
    public void AddCoin(int num, float timeDlay,System.Action action=null)
    {
        currency.AddCoin(num, timeDlay, action);
    }

    public void AddGem(int num, float timeDlay,System.Action action=null)
    {
        currency.AddGem(num, timeDlay, action);
    }

    [SerializeField] private GameObject mObjTiao;
    [SerializeField] private Animator animator_jui;
    /// <summary>
    /// Spawns a copy of mObjTiao under mtfGrid, tinted with SpriteManager colour idx, and starts
    /// the animator watch.
    /// </summary>
    public void AddImage(int idx)
    {
        animator_jui.SetInteger("input", 0);
        animator_jui.SetInteger("input", 2);

        GameObject go = GameObject.Instantiate(mObjTiao);
        go.SetActive(true);
        go.transform.SetParent(mtfGrid, false);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;
        go.GetComponent<Image>().color = SpriteManager.I.getColor(idx);


        StartCoroutine(WaitAttackStop());
    }


    /// <summary>
    /// Checks once per frame by restarting itself until state juicerAnim_jin has played past its
    /// end (normalizedTime above 1), then sets input to 1. Each AddImage call starts its own chain.
    /// </summary>
    private IEnumerator WaitAttackStop()
    {
        yield return null;

        AnimatorStateInfo info = animator_jui.GetCurrentAnimatorStateInfo(0);
        if (info.IsName("juicerAnim_jin") && info.normalizedTime > 1.0f)
            animator_jui.SetInteger("input", 1);
        else
            StartCoroutine(WaitAttackStop());
    }

}
