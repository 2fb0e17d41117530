/*
 * Holds the ES2 save keys as static strings, so every script reads and writes each saved value
 * under one shared name. All fields are static, so the MonoBehaviour base plays no part in them.
 */
using UnityEngine;

//他のスクリプトでデータの文字列を使う場合にダイレクトに文字列を渡さず
//このスクリプトを介して使うことで文字列を一括で各スクリプトへ反映させるようにする
public class DataKey : MonoBehaviour
{
    /*　プレイヤーデータセーブ用の文字列    その型　次のカンマ以降がテキストの中身*/
    //プレイヤーのスピナー名
    public static string STRING_PLAYER_SPINNER_NAME = "PlayerSpinnerName";
    //装備中パーツ名
    public static string EQUIP_PARTS_NAME_BUMPER = "EquipBumper";
    /// <summary>
    /// The equip keys hold a part ID string, which PartsButton compares with each prefab's _partsID
    /// and seeds with a default ID when absent.
    /// </summary>
    public static string EQUIP_PARTS_NAME_BODY = "EquipBody";
    public static string EQUIP_PARTS_NAME_SHAFT = "EquipShaft";

    //所持している戦闘値
    public static string LONG_CURRENT_BATTLEPOINT = "CurrentBattlePoint";
    //現在までに獲得した戦闘値
    public static string LONG_ALL_BATTLEPOINT = "AllBattlePoint";
   
    //戦闘記録
    public static string INT_RECORD_BATTLE_NUM = "RecordBattleNum";
    public static string INT_RECORD_WIN = "RecordWin";
    public static string INT_RECORD_LOSE = "RecordLose";
    public static string INT_RECORD_DRAW = "RecordDraw";
    public static string INT_RECORD_STAMINA_KO = "RecordStaminaKO";
    public static string INT_RECORD_RINGOUT = "RecordRingout";
   
    //戦闘アド用カウンタ
    public static string INT_INTERSTITIAL_COUNT = "InterstitialCount";

    //レビューアド用カウンター
    public static string INT_REVIEW_COUNT = "ReviewCount";

    //Bool
    public static string BOOL_IS_SOUND_ON = "IsSoundOn";
}
