/*
 * Runs the parts gacha. Start loads the saved battle point balance, shows it with the cost, and
 * enables the draw button only while the balance covers the cost. DoGacha plays the handle
 * animation and waits for it. SelectGachaItem then picks a weighted random part from the category
 * set by ChangeGachaType, spawns it at the matching position, records ownership and plus value in
 * ES2, deducts the cost and saves the new balance. DestroyAllGachaParts clears the spawned parts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GachaCtrl : MonoBehaviour
{
    [SerializeField] private int _gachaCost;
    public Text _gachaCostText;

    //----ガチャのリストを取ってくる
    public GachaList _myGachaList;

    public Button _gachaButton;
    public GameObject _gachaEffectHandle;
    //ガチャ結果を表示するキャンバス
    [HideInInspector] public GameObject _gachaResultCanvas;
    public GameObject _resultCanvasPrefab;

    private long _currentBattlePoint;
    [SerializeField]
    private Text _gachaTicketNumText;

    //ガチャの種類（0:Bumper 1:Body 2:Shaft）
    private int _gachaType;

    public GameObject _guard;

    //パーツ生成位置
    public Transform[] _partsPositions;

    void Start()
    {
        _gachaCostText.text = _gachaCost.ToString("n0");
        if (ES2.Exists(DataKey.LONG_CURRENT_BATTLEPOINT))
        {
            _currentBattlePoint = ES2.Load<long>(DataKey.LONG_CURRENT_BATTLEPOINT);
        }
        else
        {
            _currentBattlePoint = 0;
        }
        // The balance is shown in the ticket count text, formatted with group separators by "n0".
        _gachaTicketNumText.text = _currentBattlePoint.ToString("n0");

        //ボタンがコストに反応して有効化／無効化
        CheckGachaButtonEnable();
    }

    public void CheckGachaButtonEnable()
    {
        //ガチャコストが所持ポイント以下、クリック可能
        if(_currentBattlePoint < _gachaCost)
        {
            _gachaButton.interactable = false;
        }
        else
        {
            _gachaButton.interactable = true;
        }
    }

    //ガチャを回すメソッド
    public void DoGacha()
    {
        StartCoroutine(DoGachaCoroutine());
    }

    IEnumerator DoGachaCoroutine()
    {
        //ハンドルのアニメーション再生
        _gachaEffectHandle.GetComponent<Animator>().Play("GachaHandleAnim");
        // Waiting one frame lets the Animator enter the new state before WaitForAnimation is given
        // layer 0.
        yield return null;
        yield return new WaitForAnimation(_gachaEffectHandle.GetComponent<Animator>(), 0);
        _guard.SetActive(false);
        //抽選をランダムで行い、ガチャを出現させる
        SelectGachaItem();
        // The text is refreshed after SelectGachaItem because that call deducts the cost.
        _gachaTicketNumText.text = _currentBattlePoint.ToString("n0");
    }

    public void ChangeGachaType(int gachaType)
    {
        _gachaType = gachaType;
    }

    public void SelectGachaItem()
    {
        // A new result canvas is made per draw. Its close button removes the spawned parts, and its
        // Destroyer the canvas itself.
        _gachaResultCanvas = Instantiate(_resultCanvasPrefab);
        // _gachaType must be 0, 1 or 2; any other value leaves gettedParts null for the lookups
        // below.
        GameObject gettedParts = null;
        switch (_gachaType)
        {
            //バンパー
            case (int)partsCategory.bumper:
                // Choose returns the index as a float, so it is cast back to int; the same list is
                // both passed to Choose and indexed.
                gettedParts = _myGachaList._bumperList[(int)_myGachaList.Choose(_myGachaList._bumperList)]._parts;
                GameObject bumper = Instantiate(gettedParts, _partsPositions[0]);
                bumper.transform.localEulerAngles = Vector3.zero;
                break;
            //ボディ
            case (int)partsCategory.body:
                gettedParts = _myGachaList._bodyList[(int)_myGachaList.Choose(_myGachaList._bodyList)]._parts;
                GameObject body = Instantiate(gettedParts, _partsPositions[1]);
                body.transform.localEulerAngles = Vector3.zero;
                break;
            //シャフト
            case (int)partsCategory.shaft:
                gettedParts = _myGachaList._shaftList[(int)_myGachaList.Choose(_myGachaList._shaftList)]._parts;
                GameObject shaft = Instantiate(gettedParts, _partsPositions[2]);
                shaft.transform.localEulerAngles = Vector3.zero;
                break;
        }

        //プラス値をセーブデータに保持しておく
        //パーツIDをパーツスタッツから取得
        string getPartsID = gettedParts.GetComponent<PartsStats>()._partsID;

        //もし所持パーツIDがここにあったら
        if (ES2.Exists(getPartsID))
        {
           int currentPartsPlus = 0;//初期化
            //プラス値が無ければ作る
            if (!ES2.Exists(getPartsID + "_Plus"))
            {
                ES2.Save(currentPartsPlus, getPartsID + "_Plus");
            }
            //プラス値を整数化して取得
            currentPartsPlus = ES2.Load<int>(getPartsID + "_Plus") + 1;
            //clampでプラスの上限を決める
            currentPartsPlus = Mathf.Clamp(currentPartsPlus, 0, 99);
            //更新されたプラス値を保存
            ES2.Save(currentPartsPlus, getPartsID + "_Plus");
        }
        else
        {
            ES2.Save(0, getPartsID + "_Plus");
        }

        //所持している戦闘ポイントからガチャ代金を引く
        _currentBattlePoint -= _gachaCost;
        //ガチャ代金を引いた後の戦闘ポイントをデータに保存する
        ES2.Save(_currentBattlePoint, DataKey.LONG_CURRENT_BATTLEPOINT);

        //当選したパーツのデータ更新
        ES2.Save(true, gettedParts.GetComponent<PartsStats>()._partsID);

        //UIに当選したパーツの名前を表示させる
        //プラス値の表示を追加(正の整数だったら前に+を付け、0なら表示しない）
        _gachaResultCanvas.transform.Find("Result").GetComponent<Text>().text =
            gettedParts.GetComponent<PartsStats>()._name + ES2.Load<int>(getPartsID + "_Plus").ToString("+#;-#;''");

        //ガチャ代によってボタンの制限をかける
        CheckGachaButtonEnable();
    }

    public void DestroyAllGachaParts()
    {
        // Only children of the first three positions are cleared, one per category.
        foreach (Transform n in _partsPositions[0].transform)
        {
            Destroy(n.gameObject);
        }

        foreach (Transform n in _partsPositions[1].transform)
        {
            Destroy(n.gameObject);
        }

        foreach (Transform n in _partsPositions[2].transform)
        {
            Destroy(n.gameObject);
        }
    }
}
