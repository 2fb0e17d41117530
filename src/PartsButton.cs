/*
 * One parts button. Start shows its thumbnail, a plus badge when _plus is above zero, and the
 * equipped marker. A tap calls SetParts, which equips the part through CustomizePartsCtrl and has
 * every button under the same parent refresh its marker. Holding the pointer for _longTapTime
 * seconds opens DetailPanel instead. The panel is given the pressed part, the equipped part of the
 * same category and both plus values to compare. Equipped part IDs are read from ES2 under the
 * DataKey equip keys, which are seeded with default IDs when missing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PartsButton : MonoBehaviour, IPointerDownHandler, IPointerExitHandler
{
    //このボタンが保持するパーツの名前
    public string _partsName;
    //このパーツのプラス値
    public int _plus;
    //サムネイル画像
    public Sprite _partsThumbnail;
    //何カテゴリのパーツか
    [HideInInspector] public int _partsCategory;
    //装備中パーツを示すオブジェクト
    public GameObject _activeCheck;
    public GameObject _plusMark;
    //長押しの判定を始めるか
    private bool _isLongTapStart;
    //長押しの長さ
    private float _longTapTime = 1.5f;
    /// <summary>
    /// Accumulated hold time in seconds; it is reset to zero in every frame where no hold is in
    /// progress.
    /// </summary>
    private float _longTapCount;
    //長押し成功
    private bool _longTapComplete;

	public void Start ()
    {
        //サムネイル画像設定
        GetComponent<Image>().sprite = _partsThumbnail;

        //プラス値判定
        if (_plus > 0)
        {
            _plusMark.SetActive(true);
            _plusMark.transform.Find("Num").GetComponent<Text>().text = _plus.ToString();
        }
        else
        {
            _plusMark.SetActive(false);
        }

        //装備中かどうかをチェックしてマークを点ける
        CheckPartsButton();
    }

    //ボタンが押されたとき（長押し判定開始）
    public void OnPointerDown(PointerEventData eventData)
    {
        // Pressing only arms the hold; Update advances the count.
        _isLongTapStart = true;
        Debug.Log("アイコンを押した");
    }

    //ボタンから手が離れたとき
    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving the button is the only event here that cancels a hold, since the class handles
        // no pointer-up.
        _isLongTapStart = false;
        _longTapComplete = false;
        Debug.Log("アイコンから指が離れた");
    }

    private void Update()
    {
        //長押し開始確認
        if (_isLongTapStart)
        {
            // Time.deltaTime adds each frame's time in seconds, so e.g. at 60 fps about 90 frames
            // reach 1.5 seconds.
            _longTapCount += Time.deltaTime;
            Debug.Log("長押し中");
            //長押し成功確認
            if (_longTapCount >= _longTapTime && !_longTapComplete)
            {
                Debug.Log("長押し完了");
                _longTapComplete = true;
                // Transform.Find can reach the panel while it is inactive, before SetActive(true)
                // shows it.
                var detail = GameObject.Find("Canvas_UI").transform.Find("DetailPanel").gameObject;
                //選択中のパーツを保持
                detail.SetActive(true);
                // CheckSelectedParts matches _partsName against each prefab's _partsID, so the
                // name field must hold the part ID.
                detail.GetComponent<PartsDetailCtrl>()._parts = CheckSelectedParts();
                //装備中のパーツを保持
                detail.GetComponent<PartsDetailCtrl>()._currentParts = CheckCurrentParts();
                //選択中のパーツのプラス値を渡す
                detail.GetComponent<PartsDetailCtrl>()._plus = _plus;

                // The equipped part's plus key is created as 0 when absent, so the Load below
                // always finds a value.
                if (!ES2.Exists(CheckCurrentParts().GetComponent<PartsStats>()._partsID + "_Plus"))
                {
                    ES2.Save(0, CheckCurrentParts().GetComponent<PartsStats>()._partsID + "_Plus");
                }

                //装備中のパーツ名を使って現在装備中のパーツのプラス値を保持して渡す
                detail.GetComponent<PartsDetailCtrl>()._currentPlus = ES2.Load<int>(CheckCurrentParts().GetComponent<PartsStats>()._partsID + "_Plus");
                //ステータスをチェックして表示する
                detail.GetComponent<PartsDetailCtrl>().SetPartsDetail();
                //判定終了
                _isLongTapStart = false;
            }
        }
        else
        {
            //長押ししていない間はカウントをリセット
            _longTapCount = 0f;
        }
    }

    //ボタンが押されたら装備するパーツを名前で検索して呼び出し、装備を変更する
    public void SetParts()
    {
        FindObjectOfType<CustomizePartsCtrl>().SetParts(_partsName, _partsCategory);
        // BroadcastMessage calls CheckPartsButton on the parent and every child, this button
        // included, so only the newly equipped button keeps its marker.
        transform.parent.BroadcastMessage("CheckPartsButton");
        _isLongTapStart = false;
        _longTapComplete = false;
    }
    
    //タップしたパーツを探す
    public GameObject CheckSelectedParts()
    {
        var manager = FindObjectOfType<CustomizePartsCtrl>();
        GameObject selectedParts = null;

        switch(_partsCategory)
        {
            case (int)partsCategory.bumper:
                // List.Find returns null when no prefab has a matching _partsID; an unknown
                // category also leaves the result null.
                selectedParts = manager._partsList._bumperList.Find(x => x.GetComponent<PartsStats>()._partsID == _partsName);
                break;
            case (int)partsCategory.body:
                selectedParts = manager._partsList._bodyList.Find(x => x.GetComponent<PartsStats>()._partsID == _partsName);
                break;
            case (int)partsCategory.shaft:
                selectedParts = manager._partsList._shaftList.Find(x => x.GetComponent<PartsStats>()._partsID == _partsName);
                break;
        }

        return selectedParts;
    }

    //現在装備中のパーツを探す
    public GameObject CheckCurrentParts()
    {
        var manager = FindObjectOfType<CustomizePartsCtrl>();
        GameObject currentParts = null;

        switch (_partsCategory)
        {
            //バンパー
            case (int)partsCategory.bumper:
                // When no equipped bumper is saved, a default ID is written first so Load always
                // has a value; CheckPartsButton seeds the same keys the same way.
                if (!ES2.Exists(DataKey.EQUIP_PARTS_NAME_BUMPER))
                {
                    ES2.Save("testbumper", DataKey.EQUIP_PARTS_NAME_BUMPER);
                }
                //装備中のパーツと同名のパーツを探す
                currentParts = manager._partsList._bumperList.
                    Find(x => x.GetComponent<PartsStats>()._partsID == ES2.Load<string>(DataKey.EQUIP_PARTS_NAME_BUMPER));
                break;
            //ボディ
            case (int)partsCategory.body:
                if (!ES2.Exists(DataKey.EQUIP_PARTS_NAME_BODY))
                {
                    ES2.Save("testbody", DataKey.EQUIP_PARTS_NAME_BODY);
                }
                currentParts = manager._partsList._bodyList.
                    Find(x => x.GetComponent<PartsStats>()._partsID == ES2.Load<string>(DataKey.EQUIP_PARTS_NAME_BODY));
                break;
            //シャフト
            case (int)partsCategory.shaft:
                if (!ES2.Exists(DataKey.EQUIP_PARTS_NAME_SHAFT))
                {
                    ES2.Save("testshaft", DataKey.EQUIP_PARTS_NAME_SHAFT);
                }
                currentParts = manager._partsList._shaftList.
                    Find(x => x.GetComponent<PartsStats>()._partsID == ES2.Load<string>(DataKey.EQUIP_PARTS_NAME_SHAFT));
                break;
        }

        return currentParts;
    }

    //装備中のパーツが自分と一致している場合は装備中マークをつける
    public void CheckPartsButton()
    {
        // Each category compares this button's _partsName with the saved equipped ID and shows or
        // hides _activeCheck to match.
        switch (_partsCategory)
        {
            //バンパー
            case (int)partsCategory.bumper:
                if (!ES2.Exists(DataKey.EQUIP_PARTS_NAME_BUMPER))
                {
                    ES2.Save("testbumper", DataKey.EQUIP_PARTS_NAME_BUMPER);
                }
                if (_partsName == ES2.Load<string>(DataKey.EQUIP_PARTS_NAME_BUMPER))
                {
                    _activeCheck.SetActive(true);
                }
                else
                {
                    _activeCheck.SetActive(false);
                }
                break;
            //ボディ
            case (int)partsCategory.body:
                if (!ES2.Exists(DataKey.EQUIP_PARTS_NAME_BODY))
                {
                    ES2.Save("testbody", DataKey.EQUIP_PARTS_NAME_BODY);
                }
                if (_partsName == ES2.Load<string>(DataKey.EQUIP_PARTS_NAME_BODY))
                {
                    _activeCheck.SetActive(true);
                }
                else
                {
                    _activeCheck.SetActive(false);
                }
                break;
            //シャフト
            case (int)partsCategory.shaft:
                if (!ES2.Exists(DataKey.EQUIP_PARTS_NAME_SHAFT))
                {
                    ES2.Save("testshaft", DataKey.EQUIP_PARTS_NAME_SHAFT);
                }
                if (_partsName == ES2.Load<string>(DataKey.EQUIP_PARTS_NAME_SHAFT))
                {
                    _activeCheck.SetActive(true);
                }
                else
                {
                    _activeCheck.SetActive(false);
                }
                break;
        }
    }
}
