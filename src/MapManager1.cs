/*
 * Builds a level from a map's list of fruit codes, fills the slot transforms with fruit copies and
 * spins this whole object with one of ten looping DOTween patterns. Init must run first: it picks
 * the pattern, clears the previous level's slots and sets furitNum, the count that Update,
 * DelFruit and IsOver share. While that count is above zero, Update makes a random live fruit play
 * its rotation every 0.2 seconds. DelFruit removes one fruit, and IsOver turns true once the count
 * reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MapManager1 : MonoBehaviour
{
    /// <summary>
    /// Prefab holders looked up by fruit code minus one, so codes 1 to 7 need at least seven
    /// entries here.
    /// </summary>
    [SerializeField]
    private List<FruitObj> fruitObjs;
    /// <summary>
    /// Slot parents matched to map positions by index: slot i receives the fruit for map.json[i].
    /// </summary>
    [SerializeField]
    private List<Transform> mtfFurits;

    /// <summary>
    /// Live fruit copies; Update picks from this list and DelFruit removes from it.
    /// </summary>
    private List<FruitItem> fruitItems = new List<FruitItem>();
    /// <summary>
    /// Fruits left in the level, kept apart from fruitItems.Count and read by IsOver and Update.
    /// </summary>
    private int furitNum = 0;
    /// <summary>
    /// Seconds until Update's next spin pick; set back to 0.2 after each pick.
    /// </summary>
    private float timer = 0.2f;
    /// <summary>
    /// The looping rotation built by setRotateType, kept so the next Init can kill it.
    /// </summary>
    private Sequence s;

    void Awake() 
    {
    }

    public void Init(MapJson map)
    {
        // The int overload of Random.Range excludes its upper bound, so index is 0 to 9.
        int index = UnityEngine.Random.Range(0,10);
        //判断状态类型
        setRotateType((RotateType)index);
        fruitItems.Clear();
        furitNum = 0;

        // Only the first child of each slot is removed, and Destroy takes effect at the end of the
        // frame, so the old fruit is still a child when the new one is added below it.
        for (int i = 0; i < mtfFurits.Count; i++)
        {
            if(mtfFurits[i].childCount > 0)
                Destroy(mtfFurits[i].GetChild(0).gameObject);
        }

        for (int i = 0; i < map.json.Count; i++)
        {
            // Codes outside 1 to 7 give null and are skipped without being counted, leaving that
            // slot empty; for map.json [1, 0, 3], furitNum ends at 2 with slots 0 and 2 filled.
            FruitItem item = getObj(map.json[i]);
            if (null != item)
            {
                furitNum++;
                GameObject obj = Instantiate(item.gameObject);
                // The copy, not the prefab, is initialised with its map position, its code and 4,
                // and it is the copy's component that goes into fruitItems.
                obj.GetComponent<FruitItem>().Init(i,map.json[i],4);
                fruitItems.Add(obj.GetComponent<FruitItem>());
                // A fruit whose position has no matching slot is still counted and listed but
                // stays at the scene root; false keeps the prefab's local pose relative to the
                // slot.
                if (i <= mtfFurits.Count - 1)
                {
                    obj.transform.SetParent(mtfFurits[i], false);
                }
            }
        }
    }

    /// <summary>
    /// Each call lowers furitNum by one with no guard, so calling it twice for the same fruit ends
    /// the level early; the item is taken out of fruitItems.
    /// </summary>
    public void DelFruit(FruitItem fruitItem)
    {
        furitNum--;
        fruitItems.Remove(fruitItem);
        Destroy(fruitItem.gameObject);
    }

    /// <summary>
    /// 获取物品
    /// </summary>
    /// <returns></returns>
	private FruitItem getObj(int idx)
	{
		// Codes 1 to 7 fall through to one line that returns the prefab's fruit at idx - 1, so
		// code 1 reads fruitObjs[0]; 0, negatives and 8 upward give null.
		switch (idx)
		{
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:case 6:case 7:
			return fruitObjs[idx - 1].fruit;
		default:
			return null;
		}
	}

    void Update()
    {
        // Nothing spins before Init or after the last fruit is removed, since furitNum is then
        // zero or less.
        if (furitNum > 0)
        {
            // A pick happens once per 0.2 seconds of frame time; any overshoot below zero is
            // dropped when timer is reset.
            timer -= Time.deltaTime;
            if (timer > 0)
            {
                return;
            }
            timer = 0.2f;
            // Keeps Random.Range and the index below from running on an empty list while furitNum
            // is still positive.
            if (fruitItems.Count <= 0)
            {
                return;
            }
            int m = UnityEngine.Random.Range(0, fruitItems.Count);
            // A draw of 4 is redrawn from 0 to 3, so the item at index 4 is never spun and indices
            // 0 to 3 take its share.
            if (m == 4)
            {
                m = UnityEngine.Random.Range(0, 4);
            }
            fruitItems[m].playRotate();
        }
    }


    /// <summary>
    /// 是否结束
    /// </summary>
    /// <value><c>true</c> if this instance is over; otherwise, <c>false</c>.</value>
    public bool IsOver
    {
        // Also true before the first Init, while furitNum is still 0.
        get { return furitNum <= 0; }
    }
    

    //0 匀速 1 反向匀速 2 抖动
    private void setRotateType(RotateType type)
    {

        // Every pattern loops forever (-1), so the sequence of an earlier Init is killed first and
        // a new map replaces its spin.
        if (s != null) s.Kill();
        s =  DOTween.Sequence();
        // Types 0 and 1 turn one full circle at constant speed: type0 with Yoyo turns 360 degrees
        // and back, type1 with Restart repeats -360 so each loop starts where the last ended. The
        // other types chain relative turns (WorldAxisAdd), each eased InCubic to start slow and
        // end fast, and Yoyo then plays the whole chain backwards.
        switch (type)
        {
            case RotateType.type0:
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 360), 2.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear));
                s.SetLoops(-1, LoopType.Yoyo);
                break;
            case RotateType.type1:
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -360), 2.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear));
                s.SetLoops(-1, LoopType.Restart);
                break;
            case RotateType.type2:
                // Net -2160 degrees, six full turns, over 14.9 seconds before the reverse pass.
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -330), 2.5f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -370), 2.5f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -400), 2.7f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -440), 2.7f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -380), 2.5f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -240), 2f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.SetLoops(-1, LoopType.Yoyo);
                break;
            case RotateType.type3:
                // Mirror of type2: the same six steps in reverse order and sign, net +2160
                // degrees.
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 240), 2f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 380), 2.5f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 440), 2.7f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 400), 2.7f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 370), 2.5f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 330), 2.5f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.SetLoops(-1, LoopType.Yoyo);
                break;
            case RotateType.type4:
                // Alternating swings that add up to -360 degrees: -500 + 600 - 540 + 590 - 510.
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -500), 2f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 600), 2.5f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -540), 2f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 590), 2.5f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -510), 2f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.SetLoops(-1, LoopType.Yoyo);
                break;
            case RotateType.type5:
                // Mirror of type4, net +360 degrees.
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 510), 2f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -590), 2.5f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 540), 2f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -600), 2.5f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 500), 2f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.SetLoops(-1, LoopType.Yoyo);
                break;
            case RotateType.type6:
                // Shorter back-and-forth steps summing to -360 degrees in 9.9 seconds.
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -170), 1.2f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -220), 1.5f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 280), 2f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -220), 2f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -190), 2f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 160), 1.2f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.SetLoops(-1, LoopType.Yoyo);
                break;
            case RotateType.type7:
                // Net +360 degrees: 140 + 170 - 220 + 250 + 190 - 170.
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 140), 1.2f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 170), 1.5f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -220), 2f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 250), 2f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 190), 2f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -170), 1.2f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.SetLoops(-1, LoopType.Yoyo);
                break;
            case RotateType.type8:
                // The steps sum to 0, so each forward pass ends at the angle it started from.
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -110), 0.8f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 380), 1.5f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -520), 2f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -190), 0.8f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 440), 1.5f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.SetLoops(-1, LoopType.Yoyo);
                break;
            case RotateType.type9:
                // Net +1080 degrees, three full turns, in 6.6 seconds.
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 440), 1.5f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -160), 0.8f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 520), 2f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, 380), 1.5f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.Append(transform.DOLocalRotate(new Vector3(0, 0, -100), 0.8f, RotateMode.WorldAxisAdd).SetEase(Ease.InCubic));
                s.SetLoops(-1, LoopType.Yoyo);
                break;
            default:
                    
                    break;
        }
    }
}
