/*
 * Shows a coupon-code input box and redeems a matching code from RuleInfo.couponList for gems.
 * OnEnableEvent clears the field each time the box appears. OnConfirmButtonClick searches the
 * list, records the use in Recorder by list index, credits gems according to the coupon type and
 * closes the box.
 */
using UnityEngine;

public class UICouponBox : UIBase
{
	private UIInput mCouponInput;

	void Awake()
	{
		mCouponInput = transform.Find("Pivot/Input").GetComponent<UIInput>();
	}

	void Start()
	{
	}

	public override void OnEnableEvent()
	{
		// Runs on every enable, so a code typed earlier does not remain in the field.
		mCouponInput.defaultText = LangHelper.GetText(90200013);
		mCouponInput.value = null;
	}

	void Update()
	{
	}

	public void OnConfirmButtonClick()
	{
		// Linear search in which the first entry whose name equals the input wins; string.Compare
		// is case-sensitive, so a code in different case does not match.
		for (int i = 0; i < RuleInfo.couponList.Count; ++i)
		{
			GameData.CouponInfo coupon = RuleInfo.couponList[i];
			if (string.Compare(coupon.name, mCouponInput.value) == 0)
			{
				// Used state is keyed by the list position i, so reordering couponList changes
				// which coupons count as used.
				if (Recorder.instance.IsUsedCoupon(i))
				{
					UIMessageBox.Set(UIMessageBox.Type.UsedCoupon);
					return;
				}
				else
				{
					Recorder.instance.CouponUse(i);

					int value = 0;

					// A type not listed here leaves value at 0, so the coupon is marked used but
					// grants no gems.
					switch (coupon.type)
					{
					case CommonEnum.CouponType.normal:
						value = RuleInfo.GEM_NORMAL_COUPON_COUNT;
						break;

					case CommonEnum.CouponType.Regist:
						value = RuleInfo.GEM_REGIST_COUPON_COUNT;
						break;

					case CommonEnum.CouponType.Special:
						value = RuleInfo.GEM_SPECIAL_COUPON_COUNT;
						break;

					case CommonEnum.CouponType.Plus:
						value = RuleInfo.GEM_PLUS_COUPON_COUNT;
						break;

					case CommonEnum.CouponType.Vip:
						value = RuleInfo.GEM_VIP_COUPON_COUNT;
						break;
					}

					LocalInfo.myGem += value;
					LobbyUIRoot.Instance.kTopMenu.Refresh();

					CommonUIRoot.Instance.kReward.GainFreeRewardGem(value);

					// The box closes only on success; both failure paths leave it open behind a
					// message.
					gameObject.SetActive(false);
					return;
				}
			}
		}

		// no coupon data
		UIMessageBox.Set(UIMessageBox.Type.NotCoupon);
	}

	public void OnCancelButtonClick()
	{
		gameObject.SetActive(false);
	}
}
