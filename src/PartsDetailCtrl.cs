/*
 * Fills the parts detail panel, comparing a selected part with the equipped part of the same
 * category. SetPartsDetail adds each part's plus bonus to its base stats. SetSign then writes the
 * selected value, the absolute difference and an equal, up or down sprite for each stat row. The
 * caller must set _parts, _currentParts and both plus values first; if either part is missing, the
 * panel is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartsDetailCtrl : MonoBehaviour
{
    //パーツ情報のコピー
    public GameObject _parts;
    //装備中パーツのコピー
    [HideInInspector] public GameObject _currentParts;
    //パーツのプラス値
    public int _plus;
    //装備パーツのプラス値
    [HideInInspector] public int _currentPlus;

    //ステータスサインのサムネイル
    public Sprite[] _signs;

    //パーツ情報
    public Text _partsName;
    public Text _partsComment;

    public Text _power;
    public Text _powerChange;
    public Image _powerSign;

    public Text _defense;
    public Text _defenseChange;
    public Image _defenseSign;

    public Text _stamina;
    public Text _staminaChange;
    public Image _staminaSign;

    public Text _critical;
    public Text _criticalChange;
    public Image _criticalSign;

    public Text _attackEnergy;
    public Text _attackEnergyChange;
    public Image _attackEnergySign;

    public Image _thumbnail;

    public GameObject _plusNum;

    //パーツステータス情報更新
    public void SetPartsDetail()
    {
        if (_parts == null || _currentParts == null)
        {
            Debug.Log("パーツが存在しません");
            return;
        }
        //ステータスをセットしてもらう
        PartsStats partsStats = _parts.GetComponent<PartsStats>();//渡されたパーツ
        PartsStats currentStats = _currentParts.GetComponent<PartsStats>();//装備中のパーツ

        //プラス値反映後のステータスに更新
        float parts_status_power = partsStats._power + _plus / 2;
        float current_status_power = currentStats._power + _currentPlus / 2;
        SetSign(parts_status_power, current_status_power, _power, _powerChange, _powerSign);

        float parts_status_defense = partsStats._defence + _plus / 2;
        float current_status_defense = currentStats._defence + _currentPlus / 2;
        SetSign(parts_status_defense, current_status_defense, _defense, _defenseChange, _defenseSign);

        float parts_status_stamina = partsStats._stamina + _plus / 2;
        float current_status_stamina = currentStats._stamina + _currentPlus / 2;
        SetSign(parts_status_stamina, current_status_stamina, _stamina, _staminaChange, _staminaSign);

        float parts_status_critical = partsStats._critical + _plus / 5;
        float current_status_critical = currentStats._critical + _currentPlus / 5;
        SetSign(parts_status_critical, current_status_critical, _critical, _criticalChange, _criticalSign);

        float parts_status_attackenergy = partsStats._attackEnergy + _plus / 2;
        float current_status_attackenergy = currentStats._attackEnergy + _currentPlus / 2;
        SetSign(parts_status_attackenergy, current_status_attackenergy, _attackEnergy, _attackEnergyChange, _attackEnergySign);

        _partsName.text = partsStats._name;
        _partsComment.text = partsStats._comment;
        _thumbnail.sprite = partsStats._thumbnail;
    }

    //ステータス差分を設定して、矢印の方向も設定する
    private void SetSign(float selectedStats, float currentStats, Text statsText, Text statsChangeText, Image signImage)
    {
        //差分が同じ場合、「=」
        if (selectedStats == currentStats)
        {
            signImage.sprite = _signs[0];
        }
        //選択したパーツの方が高い場合、「↑」
        if (selectedStats > currentStats)
        {
            signImage.sprite = _signs[1];
        }
        //選択したパーツの方が低い場合、「↓」
        if (selectedStats < currentStats)
        {
            signImage.sprite = _signs[2];
        }
        //それぞれのテキストを更新
        statsText.text = selectedStats.ToString();
        // The change text is unsigned, e.g. 40 against 55 shows 15; only the sign sprite gives the
        // direction.
        statsChangeText.text = Mathf.Abs(selectedStats - currentStats).ToString();

        //プラス値判定
        if (_plus > 0)
        {
            _plusNum.gameObject.SetActive(true);
            _plusNum.transform.Find("PlusNum").GetComponent<Text>().text = _plus.ToString();
        }
        else
        {
            _plusNum.gameObject.SetActive(false);
        }
    }
}
