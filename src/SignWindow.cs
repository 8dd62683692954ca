/*
 * Daily sign-in window: it lists the sign-in days from SignUtil, marks those already claimed from
 * UserDataUtil.signCnt, and lets the player claim the next day once per calendar day. A claim
 * advances signCnt and lastSignTime. It then hands that day's rewards to RewardUtil and opens the
 * reward window, whose end action grants coins, gems or weapons and closes this window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SignWindow : MonoBehaviour
{
    [SerializeField]
    private Button mBtnGet;
    [SerializeField]
    private Button mBtnClose;
    [SerializeField]
	private List<SignItem> signItems;
    [SerializeField]
    private Image mImgGet;
    [SerializeField]
    private List<Sprite> sprites;

	private bool _canRwd = false;
	private List<SignItemData> _lits = new List<SignItemData>();

    void Awake()
    {
        mBtnGet.onClick.AddListener(OnBtnGetClick);
        mBtnClose.onClick.AddListener(OnBtnCloseClick);
        Init();
    }

	void Init()
	{
		_lits = SignUtil.getDatas;
		// signItems needs at least as many entries as _lits; any extra items only get a state.
		for (int i = 0; i < _lits.Count; i++)
		{
			signItems[i].Init(_lits[i]);
		}
		for (int i = 0; i < signItems.Count; i++)
		{
			// Items before signCnt show as claimed: with signCnt 2, items 0 and 1.
			signItems[i].SetState(i < UserDataUtil.signCnt);
		}
		// Compares dates only, so a claim is allowed once the local date has moved past the last
		// claim's date, whatever the hour, while a day of the list is left.
		if (System.DateTime.Now.Date > GlobalConst.ConvertLongToDateTime(UserDataUtil.lastSignTime).Date && UserDataUtil.signCnt < _lits.Count)
		{
			_canRwd = true;
		}
		mImgGet.overrideSprite = _canRwd ? sprites[0] : sprites[1];
	}

	void Refresh()
	{
		for (int i = 0; i < signItems.Count; i++)
		{
			signItems[i].SetState(i < UserDataUtil.signCnt);
		}
	}

    void OnBtnGetClick()
    {
		if (_canRwd)
		{
			// Cleared first, so a second tap cannot claim again until the window runs Init anew.
			_canRwd = false;
			// Init allows a claim only while signCnt is below the length of _lits.
			SignItemData data = _lits[UserDataUtil.signCnt];
			UserDataUtil.signCnt++;
			UserDataUtil.lastSignTime = GlobalConst.ConvertDateTimeToInt(System.DateTime.Now);
			GetReward(data);
			Refresh();
		}

    }

    void OnBtnCloseClick()
    {
        UIManager.I.CloseWindow(UIUtil.Sign);
    }

	void GetReward(SignItemData data)
	{
        RewardUtil.strIcon = data.icon;
		RewardUtil.strNum = data.num;
		RewardUtil.action_end = () =>
		{
			// icon and num hold '&'-separated lists matched by position, so nums needs an entry
			// for each icon.
			string[] icons = data.icon.Split('&');
			string[] nums = data.num.Split('&');
			bool isEnd = false;
			for (int i = 0; i < icons.Length;i++ )
			{
				if(icons[i].StartsWith("coin"))
				{
					isEnd = true;
					MainUIManager.I.CurrencyItem.AddCoin(int.Parse(nums[i]), 1.0f, () => { Refresh(); UIManager.I.CloseWindow(UIUtil.Sign); });
				}
				else if(icons[i].StartsWith("gem"))
				{
					isEnd = true;
					MainUIManager.I.CurrencyItem.AddGem(int.Parse(nums[i]), 1.0f, () => { Refresh(); UIManager.I.CloseWindow(UIUtil.Sign); });
				}
				else if (icons[i].StartsWith("weapon"))
                {
					if(RewardUtil.equip != null)
                    {
						// A count of "-1" is passed on as "max"; weapon entries are skipped while
						// RewardUtil.equip is null.
						if (nums[i].Equals("-1"))
						{
							UserDataUtil.AddWeapon(RewardUtil.equip.icon, "max", () =>
							{
								MainUIManager.I.RefeshKnife();
								// This callback refreshes and closes only if no coin or gem entry
								// has set isEnd by the time it runs, leaving that to the currency
								// callback.
								if (!isEnd)
								{
									Refresh();
									UIManager.I.CloseWindow(UIUtil.Sign);
								}
							});
						}
						else
						{
							UserDataUtil.AddWeapon(RewardUtil.equip.icon, nums[i], () =>
							{
								MainUIManager.I.RefeshKnife();
								if (!isEnd)
								{
									Refresh();
									UIManager.I.CloseWindow(UIUtil.Sign);
								}
							});
						}
					}
                }
			}

		};
		UIManager.I.ShowWindow(UIUtil.Reward);
	}
}
