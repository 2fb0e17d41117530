/*
 * Sits on each enemy list button. When ActivatePanel is called, it builds a frozen preview of its
 * enemy on the stage and fills the stats panel. The preview is assembled like a battle spinner.
 * The enemy prefab is instantiated, its gauge and action scripts are disabled, and the bumper,
 * body and shaft from EnemySetting are attached under the spin axis. Each part adds its stats to
 * the root SpinnerStats through ApplyStats. The panel then reads those summed stats back, and the
 * chosen prefab becomes the only entry in GameCtrl._enemySpinner.
 */
using UnityEngine;
using UnityEngine.UI;

//ListItemのボタンに収める処理
public class EnemyListSetting : MonoBehaviour
{
    public GameObject _spinnerStage;
    //パネルを出すScreenの子オブジェクト
    public GameObject _statsPanel;
    //出現させるスピナー
    public GameObject _enemySpinner;

    void Start()
    {
        //シーン中から探してもらう
        _spinnerStage = GameObject.Find("SpinnerStage");
        // Transform.Find also reaches inactive children, which GameObject.Find would not, so the
        // panel can start hidden.
        _statsPanel = GameObject.Find("Canvas_UI").transform.Find("EnemyStatsPanel").gameObject;
    }

    //肝となるメソッド：ステータス出力＋ステージにスピナー召喚
    public void ActivatePanel(bool mode)
    {
        //プレビュー用にスピナーを生成して動作を止める
        GameObject enemy = Instantiate(_enemySpinner);
        enemy.GetComponent<UnitGaugeCtrl>().enabled = false;
        enemy.GetComponent<SpinnerAction>().enabled = false;
        enemy.GetComponent<Rigidbody>().isKinematic = true;
        // Each part is parented to _spinAxis, so ApplyStats, which uses transform.root, writes
        // into this preview's SpinnerStats.
        GameObject bumper = Instantiate(_enemySpinner.GetComponent<EnemySetting>()._bumper, enemy.GetComponent<SpinnerAction>()._spinAxis.position, Quaternion.identity, enemy.GetComponent<SpinnerAction>()._spinAxis);
        // _plus must be set before ApplyStats because the plus bonus is read during that call.
        bumper.GetComponent<PartsStats>()._plus = _enemySpinner.GetComponent<EnemySetting>()._bumperPlus;
        bumper.GetComponent<PartsStats>().ApplyStats();
        GameObject body = Instantiate(_enemySpinner.GetComponent<EnemySetting>()._body, enemy.GetComponent<SpinnerAction>()._spinAxis.position, Quaternion.identity, enemy.GetComponent<SpinnerAction>()._spinAxis);
        body.GetComponent<PartsStats>()._plus = _enemySpinner.GetComponent<EnemySetting>()._bodyPlus;
        body.GetComponent<PartsStats>().ApplyStats();
        GameObject shaft = Instantiate(_enemySpinner.GetComponent<EnemySetting>()._shaft, enemy.GetComponent<SpinnerAction>()._spinAxis.position, Quaternion.identity, enemy.GetComponent<SpinnerAction>()._spinAxis);
        shaft.GetComponent<PartsStats>()._plus = _enemySpinner.GetComponent<EnemySetting>()._shaftPlus;
        shaft.GetComponent<PartsStats>().ApplyStats();

        //パネルを出現させる
        _statsPanel.SetActive(mode);

        //ステータスの値を生成したオブジェクトから取ってくる
        _statsPanel.transform.Find("Text_Name").GetComponent<Text>().text = _enemySpinner.GetComponent<EnemySetting>()._name;

        float status_Power = enemy.GetComponent<SpinnerStats>()._power;
        _statsPanel.transform.Find("PowerNum").GetComponent<Text>().text = status_Power.ToString();
        // Each gauge is stat / 300, e.g. power 150 fills half. Stats can reach 400 through
        // ApplyStats, but Image.fillAmount clamps to 1.
        _statsPanel.transform.Find("Power_Gauge").GetComponent<Image>().fillAmount = (status_Power / 300);

        float status_Defense = enemy.GetComponent<SpinnerStats>()._defence;
        _statsPanel.transform.Find("DefenseNum").GetComponent<Text>().text = status_Defense.ToString();
        _statsPanel.transform.Find("Defense_Gauge").GetComponent<Image>().fillAmount = (status_Defense / 300);

        float status_Stamina = enemy.GetComponent<SpinnerStats>()._stamina;
        _statsPanel.transform.Find("StaminaNum").GetComponent<Text>().text = status_Stamina.ToString();
        _statsPanel.transform.Find("Stamina_Gauge").GetComponent<Image>().fillAmount = (status_Stamina / 300);

        float status_Critical = enemy.GetComponent<SpinnerStats>()._critical;
        _statsPanel.transform.Find("CriticalNum").GetComponent<Text>().text = status_Critical.ToString();
        // Critical uses 100 as its full scale, which matches its 0 to 100 clamp in PartsStats.
        _statsPanel.transform.Find("Critical_Gauge").GetComponent<Image>().fillAmount = (status_Critical / 100);

        float status_AttackEnergy = enemy.GetComponent<SpinnerStats>()._attackCapacity;
        _statsPanel.transform.Find("AttackEnergyNum").GetComponent<Text>().text = status_AttackEnergy.ToString();
        _statsPanel.transform.Find("AttackEnergy_Gauge").GetComponent<Image>().fillAmount = (status_AttackEnergy / 300);

        //敵の戦闘ボーナスを獲得
        int status_BattleBonus = enemy.GetComponent<EnemySetting>()._battlePointBonus;
        _statsPanel.transform.Find("EnemyBonus").GetComponent<Text>().text = status_BattleBonus.ToString();

        //生成したオブジェクトをステージに追加する
        //プレビューの時のスピナーの角度を調整
        enemy.transform.localEulerAngles = new Vector3(0f, 0.0f, 20f);
        // SetParent keeps the world position, so the preview stays where Instantiate placed it
        // rather than moving to the stage's origin.
        enemy.transform.SetParent(_spinnerStage.transform);
        
        //現在のステージのエネミーをgameCtrlに渡す
        //前の回のを渡したら消去
        if (GameCtrl._enemySpinner.Count > 0)
        {
            // The list is emptied so that the enemy clicked last is its only entry.
            GameCtrl._enemySpinner.Clear();
        }
        GameCtrl._enemySpinner.Add(_enemySpinner);
    }
}
