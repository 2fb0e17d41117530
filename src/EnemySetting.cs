/*
 * Inspector data for one enemy prefab: its battle type and name, the three part prefabs with their
 * plus values, and the battle point bonus shown in the preview panel.
 */
using UnityEngine;

//エネミーが持つステータスやパーツの情報を管理するクラス
public class EnemySetting : MonoBehaviour
{
    public enum BattleType { Attack, Defence, Stamina }
    public BattleType _type;
    public string _name;

    //自分のステータス（生成時に自分自身のパーツのステータス値を取得）
    public SpinnerStats _myStats;
    //装備するパーツとそのプラス値
    public GameObject _bumper;
    public int _bumperPlus;
    public GameObject _body;
    public int _bodyPlus;
    public GameObject _shaft;
    public int _shaftPlus;

    public int _battlePointBonus = 100;
}
