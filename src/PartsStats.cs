/*
 * Per-part stat block. ApplyStats adds this part's values, with plus bonuses, onto the
 * SpinnerStats of its root object and clamps each running total. The part must already be parented
 * under the spinner when ApplyStats is called.
 */
using UnityEngine;

/*–––––––パーツが持つステータス情報を管理するクラス––––––*/

public class PartsStats : MonoBehaviour
{
    //パーツサムネイル
    public Sprite _thumbnail;

    //パーツのid(パーツのタグ)
    public string _partsID;
    //パーツの名前
    public string _name;
    //パーツの説明
    [Multiline]
    public string _comment;
    //パーツのランク
    public int _partsRank;

    public float _power;
    public float _critical;
    public float _defence;
    public float _stamina;
    public float _attackEnergy;
    public float _moveSpeed;
    
    public int _plus;

    //装備時に自分のパーツの持つ値をスピナーのインスペクタに知らせる！！
    public void ApplyStats()
    {
        //装備パーツの値をSpinnerStatsに足す
        SpinnerStats statsDestination = transform.root.GetComponent<SpinnerStats>();
        // _plus / 2 and _plus / 5 are integer divisions, so plus 7 adds 3 to power and 1 to
        // critical.
        statsDestination._power += this._power + _plus / 2;
        // The clamp runs after each part, so it bounds the running total; e.g. a total over 400 is
        // cut to 400, and later parts add on from there.
        statsDestination._power = Mathf.Clamp(statsDestination._power, 1f, 400f);
        statsDestination._critical += this._critical + _plus / 5;
        statsDestination._critical = Mathf.Clamp(statsDestination._critical, 0f, 100f);
        statsDestination._defence += this._defence + _plus / 2;
        statsDestination._defence = Mathf.Clamp(statsDestination._defence, 1f, 400f);
        statsDestination._stamina += this._stamina + _plus / 2;
        statsDestination._stamina = Mathf.Clamp(statsDestination._stamina, 10f, 400f);
        statsDestination._attackCapacity += this._attackEnergy + _plus / 2;
        statsDestination._attackCapacity = Mathf.Clamp(statsDestination._attackCapacity, 30f, 400f);
        statsDestination._moveSpeed += this._moveSpeed;
        statsDestination._moveSpeed = Mathf.Clamp(statsDestination._moveSpeed, 1f, 400f);
    }
}
