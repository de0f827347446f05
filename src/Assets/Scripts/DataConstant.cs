/*
 * Game-wide constants kept as public static fields: Unity layer numbers, string ids for upgrades
 * and shop goods, numeric objective type codes and shun type codes. There is no instance data, so
 * the class is used only through its static members. The fields are not readonly and can be
 * reassigned at runtime.
 */
using System;

[Serializable]
public class DataConstant
{    
    /// <summary>
    /// Layer numbers are Unity layer indices, which run from 0 to 31.
    /// </summary>
    [NonSerialized]
    public static int LAYER_TRACK_SURFACE = 8;
    [NonSerialized]
    public static int LAYER_TRACK_GRID = 9;
    [NonSerialized]
    public static int LAYER_BARRIER = 10;
    [NonSerialized]
    public static int LAYER_COIN = 11;
    [NonSerialized]
    public static int LAYER_PLAYER = 12;
    [NonSerialized]
    public static int LAYER_STONE = 13;
    [NonSerialized]
    public static string UPGRADE_MEGA_COIN = "1";
    [NonSerialized]
    public static string UPGRADE_MAGNET = "2";
    [NonSerialized]
    public static string UPGRADE_INVIS = "3";
    [NonSerialized]
    public static string UPGRADE_INVIN = "4";
    [NonSerialized]
    public static string UPGRADE_COIN_VALUE = "5";
    /// <summary>
    /// The goods ids reuse the strings "1", "2" and "3" in two groups, and these also match the
    /// upgrade ids. An id therefore names an entry only together with the list it is looked up in.
    /// GameRoundInfo.AddGoods compares against GOODS_MAGNET, GOODS_INVIN and GOODS_INVIS.
    /// </summary>
    [NonSerialized]
    public static string GOODS_ONE_THOUSAND = "1";
    [NonSerialized]
    public static string GOODS_TWO_THOUSAND = "2";
    [NonSerialized]
    public static string GOODS_FIVE_THOUSAND = "3";
    [NonSerialized]
    public static string GOODS_MAGNET = "1";
    [NonSerialized]
    public static string GOODS_INVIN = "2";
    [NonSerialized]
    public static string GOODS_INVIS = "3";
    [NonSerialized]
    public static int OBJECTIVE_TYPE_DISTANCE = 101;
    [NonSerialized]
    public static int OBJECTIVE_TYPE_COIN = 102;
    [NonSerialized]
    public static int OBJECTIVE_TYPE_SCORE = 103;
    [NonSerialized]
    public static int OBJECTIVE_TYPE_COLLECT_MAGNET = 201;
    [NonSerialized]
    public static int OBJECTIVE_TYPE_COLLECT_RED = 202;
    [NonSerialized]
    public static int OBJECTIVE_TYPE_COLLECT_GREEN = 203;
    [NonSerialized]
    public static int OBJECTIVE_TYPE_SCORE_WO_POWERUP = 301;
    [NonSerialized]
    public static int OBJECTIVE_TYPE_COIN_WO_MAGNET = 302;
    [NonSerialized]
    public static int OBJECTIVE_TYPE_DESTROY_BARRIER = 401;
    [NonSerialized]
    public static int OBJECTIVE_TYPE_THROUGH_BARRIER = 402;
    [NonSerialized]
    public static int OBJECTIVE_TYPE_USE_SPRITN = 501;
    [NonSerialized]
    public static int SHUN_TYPE_ALL = 0;
    [NonSerialized]
    public static int SHUN_TYPE_LEFT = 1;
    [NonSerialized]
    public static int SHUN_TYPE_RIGHT = 2;
    [NonSerialized]
    public static int SHUN_TYPE_JUMP = 3;
}
