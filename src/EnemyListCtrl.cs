/*
 * Builds the enemy selection list. On start it plays the battle BGM and fills _content with one
 * button per matching enemy prefab. The sort button cycles a type filter and rebuilds the list.
 * Each button gets its prefab, a background sprite picked by the enemy's BattleType, and the
 * enemy's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyListCtrl : MonoBehaviour
{
    //バトルのBGM
    public AudioClip _defaultBGM;

    //コンテンツ（sortingするオブジェクト達をコンテンツの子として登録しておく）
    public GameObject _content;

    //敵情報の入ったリスト
    public EnemyList _enemyList;
    //リストボタンのプレハブ(タイプ別に４種類作る)
    public GameObject _listButton;
    //ボタンの画像セット
    public Sprite[] _buttonType;

    //リスト表示を切り替えるボタン
    //アタック　ディフェンス　スタミナ　オール
    public Image _sortTypeIndivator;
    public Sprite[] _sortTypeImages;

    //ソートの種類（-1はオール、0はアタック、１はディフェンス、2はスタミナ）
    private int _sortType = -1;

    void Start()
    {
        BGMManager.InstanceBGMManager.StartBGM(_defaultBGM, false);
        SortEnemyListContent(_sortType);
    }

    //ボタンが押されたら次のSortTypeに変更して、SortTypeIndicatorの表示を変更する
    public void ChangeSortType()
    {
        _sortType++;
        // The cycle is -1, 0, 1, 2, then back to -1; e.g. from 2 the increment gives 3, which
        // wraps to -1 (all).
        if (_sortType >= 3)
        {
            _sortType = -1;
        }
        SortEnemyListContent(_sortType);
        // _sortTypeImages needs at least four entries: index 0 for all and 1 to 3 for the three
        // types.
        _sortTypeIndivator.sprite = _sortTypeImages[_sortType + 1];//SortType+1はインデックス合わせ
    }

    private void SortEnemyListContent(int sortType)
    {
        //コンテンツ内の子オブジェクトを全削除する
        foreach (Transform n in _content.transform)
        {
            // Destroy is deferred to the end of the frame, so the old buttons are still children
            // while the new ones are being added.
            Destroy(n.gameObject);
        }

        for (int i = 0; i < _enemyList._enemyList.Length; i++)
        {
            if (sortType == -1 || sortType == (int)_enemyList._enemyList[i].GetComponent<EnemySetting>()._type)
            {
                /*－－－－－－－enemylistのボタンを生成－－－－－－－－*/
                GameObject enemyButton = Instantiate(_listButton, _content.transform);
                //ボタン内の情報を書き換え
                enemyButton.GetComponent<EnemyListSetting>()._enemySpinner = _enemyList._enemyList[i];
                //ボタンの画像をステータスタイプ別に変更
                enemyButton.GetComponent<Image>().sprite = _buttonType[(int)_enemyList._enemyList[i].GetComponent<EnemySetting>()._type];
                //ボタン中のテキストの名前を書き換え
                enemyButton.transform.Find("Text_Name").GetComponent<Text>().text = _enemyList._enemyList[i].GetComponent<EnemySetting>()._name;
            }
        }
    }
}
