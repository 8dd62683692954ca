/*
 * Builds a board of fruit pieces from a list of map values. It spins the board with an endless
 * DOTween sequence chosen by level, and every 0.2 seconds one random remaining piece plays its own
 * rotation. Init clears the slot transforms, creates one prefab copy per valid map value, and
 * records each in fruitItems and furitNum. DelFruit and Over lower that count, and IsOver reports
 * when it reaches zero. Update works only while the count is positive, so pieces animate only
 * after Init has run.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inspector entry holding a label and a piece prefab; getObj reads only fruit, taking the entry at
/// position value minus one.
/// </summary>
[System.Serializable]
public class FruitObj
{
    public string name;
    public FruitItem fruit;
}

public class MapManager : MonoBehaviour
{
    /// <summary>
    /// Needs at least seven entries, because map values 1 to 7 index it at positions 0 to 6.
    /// </summary>
    [SerializeField]
    private List<FruitObj> fruitObjs;

    /// <summary>
    /// Slot parents: map entry i is placed under slot i, and Init destroys each slot's first child
    /// before rebuilding.
    /// </summary>
    [SerializeField]
    private List<Transform> mtfFurits; //物体位置

    /// <summary>
    /// Handed unchanged to every FruitItem.Init and read back through center.
    /// </summary>
    [SerializeField]
    private int idx; // 中间位置

    /// <summary>
    /// Pieces created by Init minus those removed by DelFruit; Over forces it to zero, which stops
    /// Update and makes IsOver true.
    /// </summary>
    private int furitNum; //当前地图物体数量

    private List<FruitItem> fruitItems = new List<FruitItem>();

    private void Awake()
    {
    }

    /// <summary>
    /// Countdown to the next wobble, reset to 0.2 seconds after each one.
    /// </summary>
    private float timer = 0.2f;

    public int center
    {
        get
        {
            return idx;
        }
    }

    /// <summary>
    /// 初始化物体
    /// </summary>
    public void Init(MapJson map, int lv)
    {
        // Random.Range with ints excludes the upper bound, so level 0 always gives 0, level 1
        // gives 0 to 2, level 2 gives 2 to 4 and level 3 gives 5 to 9; any other level keeps 0.
        var t = 0;
        switch (lv)
        {
            case 0:
                t = Random.Range(0, 1);
                break;
            case 1:
                t = Random.Range(0, 3);
                break;
            case 2:
                t = Random.Range(2, 5);
                break;
            case 3:
                t = Random.Range(5, 10);
                break;
        }
        setRotateType((RotateType)t);
        // Drops the list and count of the previous board before rebuilding.
        fruitItems.Clear();
        furitNum = 0;
        // Only the first child of each slot is destroyed, and Unity defers Destroy to the end of
        // the frame, so old pieces remain children until then.
        for (int i = 0; i < mtfFurits.Count; i++)
        {
            if (mtfFurits[i].childCount > 0)
            {
                Destroy(mtfFurits[i].GetChild(0).gameObject);
            }
        }
        for (int i = 0; i < map.json.Count; i++)
        {
            // Values outside 1 to 7 give null and leave slot i empty and uncounted; for example
            // [1,0,3] creates two pieces, in slots 0 and 2.
            var fitem = getObj(map.json[i]);
            if (null != fitem)
            {
                furitNum++;
                var go = Instantiate(fitem.gameObject);
                // The copy receives its map position, its value and the shared center index.
                go.GetComponent<FruitItem>().Init(i, map.json[i], idx);
                fruitItems.Add(go.GetComponent<FruitItem>());
                // Entries beyond the last slot are still created and counted, but stay unparented
                // at the scene root.
                if (i <= mtfFurits.Count - 1)
                {
                    // Passing false keeps the prefab's local position, rotation and scale relative
                    // to the slot.
                    go.transform.SetParent(mtfFurits[i], false);
                }
            }
        }
    }

    /// <summary>
    /// Lowers the count and takes the piece out of the wobble pool, so Update cannot pick it, then
    /// destroys its object.
    /// </summary>
    public void DelFruit(FruitItem fruitItem)
    {
        furitNum -= 1;
        fruitItems.Remove(fruitItem);
        Destroy(fruitItem.gameObject);
    }

    /// <summary>
    /// Maps a map value to its prefab: 1 returns fruitObjs[0].fruit, 7 returns fruitObjs[6].fruit,
    /// and anything else returns null.
    /// </summary>
    FruitItem getObj(int idx)
    {
        if (idx >= 1 && idx <= 7)
        {
            return fruitObjs[idx - 1].fruit;
        }
        return null;
    }

    private void Update()
    {
        // Nothing runs once the count reaches zero, whether through DelFruit or Over.
        if (furitNum > 0)
        {
            timer -= Time.deltaTime;
            if (timer > 0)
                return;
            timer = 0.2f;
            // Guards the index below, since Random.Range(0, 0) returns 0, which is out of range on
            // an empty list.
            if (fruitItems.Count <= 0)
                return;
            // Picks the piece to wobble among the pieces still on the board; DelFruit takes removed
            // ones out of fruitItems. Index 4 is rerolled into 0 to 3, so it is never picked, as
            // long as the list has at least five entries.
            int idx = Random.Range(0, fruitItems.Count);
            if (idx == 4)
                idx = Random.Range(0, 4);
            fruitItems[idx].playRotate();
        }
    }

    /// <summary>
    /// Ends the round by zeroing the count without destroying pieces, so Update stops and IsOver
    /// becomes true.
    /// </summary>
    public void Over()
    {
        furitNum = 0;
    }

    public bool IsOver
    {
        get
        {
            return furitNum <= 0;
        }
    }

    /// <summary>
    /// Rotates the manager's own transform, so the parented pieces turn with the board. Each
    /// LocalAxisAdd step adds its z angle to the current rotation, and Incremental loops start each
    /// cycle where the last one ended.
    /// </summary>
    void setRotateType(RotateType type)
    {
        var seq = DOTween.Sequence();
        switch (type)
        {
            // One full turn every 2.5 seconds at constant speed, forever.
            case RotateType.type0:
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 360), 2.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear));
                seq.SetLoops(-1, LoopType.Incremental);
                break;
            // The same turn with a negative angle; Restart fits here because -360 ends where it
            // began.
            case RotateType.type1:
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -360), 2.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear));
                seq.SetLoops(-1, LoopType.Restart);
                break;
            // Steps sum to -2160, six full turns, over a 14.9 second cycle.
            case RotateType.type2:
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -330), 2.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -370), 2.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -400), 2.7f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -440), 2.7f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -380), 2.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -240), 2f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.SetLoops(-1, LoopType.Incremental);
                break;
            // Mirror of type2, with the same steps in reverse order and positive angles, adding
            // +2160 per 14.9 second cycle.
            case RotateType.type3:
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 240), 2f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 380), 2.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 440), 2.7f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 400), 2.7f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 370), 2.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 330), 2.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.SetLoops(-1, LoopType.Incremental);
                break;
            // Back-and-forth swings netting -360 per 11 second cycle (-500+600-540+590-510), so
            // the board drifts one turn each loop.
            case RotateType.type4:
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -500), 2f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 600), 2.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -540), 2f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 590), 2.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -510), 2f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.SetLoops(-1, LoopType.Incremental);
                break;
            // Mirror of type4 in reverse order, netting +360 per cycle.
            case RotateType.type5:
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 510), 2f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -590), 2.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 540), 2f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -600), 2.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 500), 2f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.SetLoops(-1, LoopType.Incremental);
                break;
            // Nets -360 per 9.9 second cycle (-170-220+280-220-190+160).
            case RotateType.type6:
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -170), 1.2f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -220), 1.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 280), 2f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -220), 2f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -190), 2f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 160), 1.2f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.SetLoops(-1, LoopType.Incremental);
                break;
            // Nets +360 per cycle (140+170-220+250+190-170).
            case RotateType.type7:
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 140), 1.2f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 170), 1.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -220), 2f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 250), 2f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 190), 2f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -170), 1.2f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.SetLoops(-1, LoopType.Incremental);
                break;
            // Nets 0 per 6.6 second cycle (-110+380-520-190+440), so each cycle returns to the
            // starting angle.
            case RotateType.type8:
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -110), 0.8f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 380), 1.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -520), 2f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -190), 0.8f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 440), 1.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.SetLoops(-1, LoopType.Incremental);
                break;
            // Nets +1080, three turns, per 6.6 second cycle.
            case RotateType.type9:
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 440), 1.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -160), 0.8f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 520), 2f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 380), 1.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -100), 0.8f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic));
                seq.SetLoops(-1, LoopType.Incremental);
                break;
        }
    }
}
