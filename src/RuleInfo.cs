/*
 * Holds game-wide constants grouped in regions, a static coupon list that Load fills, and helpers
 * that read 'name:value' lines from one shared StringReader. AdManager reads FORCE_STAGE_AD_TIMER
 * as its interstitial cooldown in seconds. The helpers share mReaded, so each call consumes the
 * next line and callers must read in the text's line order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RuleInfo
{
    //=========================================================
    // Bus 기본 값
    //=========================================================
    #region Bus 기본 값

	public const float MAX_BUS_SPEED = 35.0f;
	public const float MAX_BUS_ACCEL = 12000.0f;
	public const float MAX_BUS_BREAK = 12.0f;

    #endregion

    //=========================================================
    // 구매 조각량 범위
    //=========================================================
    #region 구매 조각량 범위

    public const int LICENSE1_PARTS = 400;
    /// <summary>
    /// Each tier is three times the one before: 400, 1200, 3600, 10800, 32400.
    /// </summary>
    public const int LICENSE2_PARTS = 1200;
    public const int LICENSE3_PARTS = 3600;
    public const int LICENSE4_PARTS = 10800;
    public const int LICENSE5_PARTS = 32400;

    #endregion

    //=========================================================
    // 보석 판매가격
    //=========================================================
    #region 보석 판매가격

    public const int GEM_TO_BUS_PARTS = 10;

    /// <summary>
    /// Gems per dollar rise with pack size: A 100, B 105, C 110, D 120; in every pack the won price
    /// is the dollar price times 1000.
    /// </summary>
    public const int GEM_GOODSA_COUNT = 100;
    public const int GEM_GOODSA_PAY_DOLLAR = 1;
    public const int GEM_GOODSA_PAY_WON = 1000;
    public const int GEM_GOODSB_COUNT = 525;
    public const int GEM_GOODSB_PAY_DOLLAR = 5;
    public const int GEM_GOODSB_PAY_WON = 5000;
    public const int GEM_GOODSC_COUNT = 1100;
    public const int GEM_GOODSC_PAY_DOLLAR = 10;
    public const int GEM_GOODSC_PAY_WON = 10000;
    public const int GEM_GOODSD_COUNT = 3000;
    public const int GEM_GOODSD_PAY_DOLLAR = 25;
    public const int GEM_GOODSD_PAY_WON = 25000;

    #endregion

    //=========================================================
    // 골드 판매 가격
    //=========================================================
    #region 골드 판매 가격

    public const int GOLD_GOODSA_COUNT = 10000;
    /// <summary>
    /// Gold per gem rises with pack size: A 1000, B 1050, C 1100, D 1200.
    /// </summary>
    public const int GOLD_GOODSA_PAY_GEM = 10;
    public const int GOLD_GOODSB_COUNT = 52500;
    public const int GOLD_GOODSB_PAY_GEM = 50;
    public const int GOLD_GOODSC_COUNT = 110000;
    public const int GOLD_GOODSC_PAY_GEM = 100;
    public const int GOLD_GOODSD_COUNT = 600000;
    public const int GOLD_GOODSD_PAY_GEM = 500;

    #endregion

    //=========================================================
    // 인게임 스테이지 보유 보석 수량 증가 빈도
    // GEM_ADD_PERCENT / 10,000 %
    //=========================================================
    #region 인게임 스테이지 보유 보석 수량 증가 빈도

    public const int GEM_ADD_PERCENT = 15;
    #endregion

    //=========================================================
    // 인게임 스테이지 광고 보상 수량
    //=========================================================
    #region 인게임 스테이지 광고 보상 수량

    public const int GEM_STAGE_AD_COUNT = 20;

    #endregion

    //=========================================================
    // 로비 광고 보상 수량
    //=========================================================
    #region 로비 광고 보상 수량

    public const int GEM_LOBBY_AD_TIMER = 900;
    /// <summary>
    /// At 300 this is five minutes of unscaled time, counted from AdManager's Awake and again after
    /// each finished interstitial.
    /// </summary>
    public const int FORCE_STAGE_AD_TIMER = 300;

    #endregion

    //=========================================================
    // 초보자 패키지 보상 수량
    //=========================================================
    #region 초보자 패키지 보상 수량

    public const int BEGINNER_PACKAGE_GEM_REWARD = 500;
    public const float BEGINNER_PACKAGE_PASSENGER_GOLD_BONUS = 1.500f;
    public const float BEGINNER_PACKAGE_PASSENGER_GEM_BONUS = 2.000f;
    public const float BEGINNER_PACKAGE_PARTS_BONUS = 1.500f;
    public const int BEGINNER_PACKAGE_PAY_DOLLAR = 3;

    #endregion

    //=========================================================
    // 로비 광고 보상 수량
    //=========================================================
    #region 로비 광고 보상 수량

    public const int GEM_LOBBY_AD_COUNT = 20;
    public const int GEM_LOBBY_FREE_TIMER = 600;
    public const int GEM_LOBBY_FREE_COUNT = 5;

    #endregion

    //=========================================================
    // 쿠폰 보상 개수
    //=========================================================
    #region 쿠폰 보상 개수

    public const int GEM_NORMAL_COUPON_COUNT = 50;  //일반 쿠폰 업종 GEM 증가량
    public const int GEM_REGIST_COUPON_COUNT = 300;  //가입 기념 쿠폰 GEM 증가량
    public const int GEM_SPECIAL_COUPON_COUNT = 500;  //특수 쿠폰 GEM 증가량
    public const int GEM_PLUS_COUPON_COUNT = 600;  //프리미엄 쿠폰 GEM 증가량
    public const int GEM_VIP_COUPON_COUNT = 2000;  //VIP 쿠폰 GEM 증가량

    #endregion

    //=========================================================
    // 승객 수량
    //=========================================================
    #region 승객 수량

    public const int MIN_PASSENGER = 5;
    public const int MAX_PASSENGER = 7;

    #endregion

    //=========================================================
    // 스테이지 Clear 보상
    //=========================================================
    #region 스테이지 Clear 보상

    public const int MISSION_CLEAR_REWARD_GOLD = 6000;     //미션 완료시 보상 Gold
    public const int NORMAL_STAR_REWARD_GOLD = 4000;     //별 획득시 보상 Gold
    public const int ACCIDENTFREE_STAR_REWARD_GOLD = 7000;     //별 획득시 보상 Gold
    /// <summary>
    /// Accident-free and crazy stars pay the same 7000, which is 3000 more than a normal star and
    /// 1000 more than a mission clear.
    /// </summary>
    public const int CRAZY_STAR_REWARD_GOLD = 7000;     //별 획득시 보상 Gold

    #endregion

    //=========================================================
    // 스테이지 추가 타입 변수
    //=========================================================

    #region 스테이지 추가 타입 변수

    public const float OVERTIME_ADD_BONUS_TIME = 30.0f;

    #endregion

    /// <summary>
    /// Static and shared: each Load call appends to it and no shown code clears it, so a second
    /// Load adds the five coupons again.
    /// </summary>
    public static List<GameData.CouponInfo> couponList = new List<GameData.CouponInfo>();

    static System.IO.StringReader mReaded;
    /// <summary>
    /// 룰 짜기
    /// </summary>
    public static void Load() 
    {
        // Two of the five entries share CouponType.Regist, so a lookup by type alone does not
        // identify one coupon.
        SetCoupon(CommonEnum.CouponType.Regist, "NOVICE DRIVER");
        SetCoupon(CommonEnum.CouponType.Regist, "MASTEROFDRIVING");
        SetCoupon(CommonEnum.CouponType.Special, "UNLICENSED");
        SetCoupon(CommonEnum.CouponType.Plus, "INTERMEDIATE");
        SetCoupon(CommonEnum.CouponType.Vip, "OPTIMAUSDIVER");
    }

    /// <summary>
    /// Builds a new CouponInfo on each call without checking for an existing name.
    /// </summary>
    static void SetCoupon(CommonEnum.CouponType _type, string _name)
    {
        var info = new GameData.CouponInfo();
        info.type = _type;
        info.name = _name;
        couponList.Add(info);
    }

    /// <summary>
    /// Returns the text between the first colon and the next one, e.g. 'name:BUS' gives 'BUS' and
    /// 'a:b:c' gives 'b'; a line without a colon throws IndexOutOfRangeException, and a null from
    /// ReadLine at the end throws NullReferenceException.
    /// </summary>
    static string NextReadString()
    {
        string _line = mReaded.ReadLine();
        string[] str = _line.Split(':');
        return str[1];
    }

    /// <summary>
    /// float.Parse follows the current culture, so '1.5' can fail where the decimal separator is a
    /// comma.
    /// </summary>
    static float NextReadFloat()
    {
        string _line = mReaded.ReadLine();
        string[] str = _line.Split(':');
        return float.Parse(str[1]);
    }

    /// <summary>
    /// int.Parse on the second field; '12.5' or an empty value throws FormatException, and a value
    /// beyond int range throws OverflowException.
    /// </summary>
    static int NextReadInt()
    {
        string _line = mReaded.ReadLine();
        string[] str = _line.Split(':');
        return int.Parse(str[1]);
    }

    /// <summary>
    /// Skips _cnt lines without parsing them; a count of zero or less skips nothing.
    /// </summary>
    static void NextRead(int _cnt = 1)
    {
        for (int i = 0; i < _cnt; i++)
        {
            string _line = mReaded.ReadLine();
        }
    }

	void Update () 
    {
	    
	}
}
