/*
 * Runs one battle from setup to result. Start puts the camera in its orthographic start pose and
 * runs StartSetting, which waits for a press to fix the drop point and for a release to take the
 * drag as the player's start vector. StartDelay then blends the camera into its play pose and
 * builds the player and every enemy in the static list. AreaLimit reports each unit leaving to
 * CheckLoser, which schedules JudgeGame once the player or the last enemy is out; JudgeGame scores
 * the match, fills the result canvas and updates the saved records and points.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameCtrl : MonoBehaviour {

	public PartsList _partsList;
	public GameObject playerSpinner;
	/// <summary>
	/// Being static, this prefab list is shared by every GameCtrl; StartDelay instantiates each
	/// entry once.
	/// </summary>
	public static List<GameObject> _enemySpinner = new List<GameObject>();
	/// <summary>
	/// Live enemy instances: CheckLoser removes each enemy as it leaves, and an empty list means
	/// every enemy is out.
	/// </summary>
	public List<GameObject> _instanceEnemy = new List<GameObject>();

    [HideInInspector]
	public Vector3 _playerStartVector;
	[HideInInspector]
	public Vector3 _mainCameraStartPosition;
	[HideInInspector]
	public Vector3 _mainCameraPlayPosition;
	[HideInInspector]
	public Vector3 _mainCameraPivotStartAngle;
	[HideInInspector]
	public Vector3 _mainCameraPivotPlayAngle;

	[HideInInspector]
	public bool _isFinishGame;
	[HideInInspector]
	public int _battleScore;
	[HideInInspector]
	public float _staminaRatio;
	[HideInInspector]
	public float _moveDistance;

	private float _battleTime;

	public Camera _uiCamera;
	public GameObject _uiCanvas;
	public RectTransform _playerSpinnerPointer;
	public GameObject _startPositionSettingCanvas;
	public GameObject _resultCanvasPrefab;
	[HideInInspector]
	public GameObject _resultCanvas;
 
	public GameObject _dropPointProjector;
	/// <summary>
	/// Where the Projector sat at the press; the player spinner is later moved here.
	/// </summary>
	private Vector3 _playerDropPoint; 

	/// <summary>
	/// Set when any enemy leaves with no stamina, and it decides which win record JudgeGame
	/// increments.
	/// </summary>
	private bool _isStaminaKO;

	// SE
	public AudioClip _battleBGM;
	public GameObject[] _resultObject;
	public AudioClip[] _resultJingle;

	/// <summary>
	/// Sum of each enemy's _battlePointBonus, used as a percentage on the total score, so 150 means
	/// times 1.5 and 0 makes the total 0.
	/// </summary>
	private int _enemyBonus = 0;

	void Start () {
		//ポーズ
		BGMManager.InstanceBGMManager.PauseBGM(true);

		_playerSpinnerPointer.gameObject.SetActive(false);

		_isFinishGame = false;

		Camera.main.transform.localPosition = _mainCameraStartPosition;
		Camera.main.transform.parent.localEulerAngles = _mainCameraPivotStartAngle;
		// Orthographic only while the drop point is chosen; StartSetting switches back to
		// perspective after the release.
		Camera.main.orthographic = true;

		Application.targetFrameRate = 60;

		StartCoroutine(StartSetting());
		_uiCanvas.SetActive(false);
	}

	IEnumerator StartSetting()
	{
		_startPositionSettingCanvas.SetActive(true);
		yield return new WaitUntil(()=>Input.GetMouseButtonDown(0));
		_startPositionSettingCanvas.SetActive(false);
		_playerDropPoint = _dropPointProjector.transform.Find("Projector").transform.position;
		// SetLineRenderer also sets the flag that makes DropPointCtrl keep point 1 on the
		// Projector while the button stays held, so the line stretches with the drag.
		_dropPointProjector.GetComponent<DropPointCtrl>().SetLineRenderer(0);
		_dropPointProjector.GetComponent<DropPointCtrl>().SetLineRenderer(1);

		yield return new WaitUntil(()=>Input.GetMouseButtonUp(0));
		// The start vector is release minus press: pressed at (0,0,0) and released at (2,0,-1)
		// gives (2,0,-1).
		_playerStartVector = _dropPointProjector.transform.Find("Projector").transform.position -_playerDropPoint;

		Camera.main.orthographic = false;

		// The projector is destroyed only after both Projector reads above.
		Destroy(_dropPointProjector);

		StartCoroutine(StartDelay());
	}

	private IEnumerator StartDelay()
	{
		BGMManager.InstanceBGMManager.PlayBGM(_battleBGM, 0f, true);

		// time gains deltaTime times timeScale, so at timeScale 0.5 each frame adds a quarter of
		// the unscaled frame time; time / 3 runs from 0 toward 1.
		for(float time = 0f; time < 3f ; time += Time.deltaTime * Time.timeScale)
		{
			Camera.main.transform.localPosition = Vector3.Slerp(_mainCameraStartPosition,_mainCameraPlayPosition, time / 3f);
			Camera.main.transform.parent.localEulerAngles = Vector3.Slerp(_mainCameraPivotStartAngle,_mainCameraPivotPlayAngle, time / 3f);
			yield return null;
		}
		_uiCanvas.SetActive(true);
		// Realtime waits keep the UI, player spawn and enemy spawns 0.2 s apart whatever the
		// timeScale.
		yield return new WaitForSecondsRealtime(0.2f);
		SetSpinner();
		yield return new WaitForSecondsRealtime(0.2f);
		if(_enemySpinner.Count > 0)
		{
			for(int i = 0; i < _enemySpinner.Count;i++)
			{
				SetEnemySpinner(_enemySpinner[i]);
			}
		}

		// Zeroed after spawning, so the timer Update advances counts from the moment units are on
		// the ring.
		_battleTime = 0f;
	}

	void SetSpinner()
	{
		// The body comes from the Resources prefab SpinnerUnit, and each part is attached under
		// its _spinAxis below.
		playerSpinner = Instantiate(Resources.Load("SpinnerUnit"), transform.position, Quaternion.identity ) as GameObject;

		playerSpinner.GetComponent<UnitGaugeCtrl>()._isPlayer = true;

		FindObjectOfType<InputCtrl>()._playerSpinner = playerSpinner;

		// Each slot falls back to a fixed test part ID when ES2 has no key for that slot.
		string equipBumperKey = "testbumper";
		if(ES2.Exists(DataKey.EQUIP_PARTS_NAME_BUMPER))
		{
			equipBumperKey = ES2.Load<string>(DataKey.EQUIP_PARTS_NAME_BUMPER);
		}

		string equipBodyKey = "testbody";
		if(ES2.Exists(DataKey.EQUIP_PARTS_NAME_BODY))
		{
			equipBodyKey = ES2.Load<string>(DataKey.EQUIP_PARTS_NAME_BODY);
		}

		string equipShaftKey = "testshaft";
		if(ES2.Exists(DataKey.EQUIP_PARTS_NAME_SHAFT))
		{
			equipShaftKey = ES2.Load<string>(DataKey.EQUIP_PARTS_NAME_SHAFT);
		}

		int equipBumperPlus = 0;
		// Upgrade levels sit under the part ID plus _Plus and are clamped to 0..99, so a stored
		// 120 becomes 99 and a missing key leaves 0.
		if(ES2.Exists(equipBumperKey + "_Plus"))
		{
			equipBumperPlus = ES2.Load<int>(equipBumperKey + "_Plus");
			equipBumperPlus = Mathf.Clamp(equipBumperPlus, 0, 99);
		}

		int equipBodyPlus = 0;
		if(ES2.Exists(equipBodyKey + "_Plus"))
		{
			equipBodyPlus = ES2.Load<int>(equipBodyKey + "_Plus");
			equipBodyPlus = Mathf.Clamp(equipBodyPlus, 0, 99);
		}

		int equipShaftPlus = 0;
		if(ES2.Exists(equipShaftKey + "_Plus"))
		{
			equipShaftPlus = ES2.Load<int>(equipShaftKey + "_Plus");
			equipShaftPlus = Mathf.Clamp(equipShaftPlus, 0, 99);
		}

		// Find picks the first prefab in the list whose PartsStats._partsID matches the key, and
		// the copy is parented to _spinAxis at its position.
		var bumper = Instantiate(
			_partsList._bumperList.Find(x => x.GetComponent<PartsStats>()._partsID == equipBumperKey),
			playerSpinner.GetComponent<SpinnerAction>()._spinAxis.position, Quaternion.identity,
			playerSpinner.GetComponent<SpinnerAction>()._spinAxis);

		bumper.GetComponent<PartsStats>()._plus = equipBumperPlus;
		bumper.GetComponent<PartsStats>().ApplyStats();

		var body = Instantiate(
			_partsList._bodyList.Find(x => x.GetComponent<PartsStats>()._partsID == equipBodyKey),
			playerSpinner.GetComponent<SpinnerAction>()._spinAxis.position, Quaternion.identity,
			playerSpinner.GetComponent<SpinnerAction>()._spinAxis);
		
		body.GetComponent<PartsStats>()._plus= equipBodyPlus;
		body.GetComponent<PartsStats>().ApplyStats();

		var shaft = Instantiate(
			_partsList._shaftList.Find(x => x.GetComponent<PartsStats>()._partsID == equipShaftKey),
			playerSpinner.GetComponent<SpinnerAction>()._spinAxis.position, Quaternion.identity,
			playerSpinner.GetComponent<SpinnerAction>()._spinAxis);

		shaft.GetComponent<PartsStats>()._plus = equipShaftPlus;
		shaft.GetComponent<PartsStats>().ApplyStats();

		//カメラ追尾リストに追加
		FindObjectOfType<AutoCameraPosition>()._cameraTargets.Add(playerSpinner);

		//開始位置再設定
		playerSpinner.GetComponent<SpinnerAction>()._startVector = _playerStartVector;
		// The spinner spawns at this object's position and is moved to the chosen drop point only
		// after its parts are attached.
		playerSpinner.transform.position = _playerDropPoint;

		_playerSpinnerPointer.gameObject.SetActive(true);

	}

	void SetEnemySpinner(GameObject enemySpinner)
	{
		// Enemies are built like the player, but parts and _plus levels come from the prefab's
		// EnemySetting instead of ES2.
		var enemy = Instantiate(enemySpinner, transform.position, Quaternion.identity);

		var bumper = Instantiate(
			enemy.GetComponent<EnemySetting>()._bumper,
			enemy.GetComponent<SpinnerAction>()._spinAxis.position, Quaternion.identity,
			enemy.GetComponent<SpinnerAction>()._spinAxis);

		bumper.GetComponent<PartsStats>()._plus = enemy.GetComponent<EnemySetting>()._bumperPlus;
		bumper.GetComponent<PartsStats>().ApplyStats();

		var body = Instantiate(
			enemy.GetComponent<EnemySetting>()._body,
			enemy.GetComponent<SpinnerAction>()._spinAxis.position, Quaternion.identity,
			enemy.GetComponent<SpinnerAction>()._spinAxis);
		
		body.GetComponent<PartsStats>()._plus = enemy.GetComponent<EnemySetting>()._bodyPlus;
		body.GetComponent<PartsStats>().ApplyStats();

		var shaft = Instantiate(
			enemy.GetComponent<EnemySetting>()._shaft,
			enemy.GetComponent<SpinnerAction>()._spinAxis.position, Quaternion.identity,
			enemy.GetComponent<SpinnerAction>()._spinAxis);

		shaft.GetComponent<PartsStats>()._plus = enemy.GetComponent<EnemySetting>()._shaftPlus;
		shaft.GetComponent<PartsStats>().ApplyStats();

		// カメラが追うリストに追加
		FindObjectOfType<AutoCameraPosition>()._cameraTargets.Add(enemy);

		_instanceEnemy.Add(enemy);

		// StartBattleShoot runs only after the parts are attached and the enemy is registered for
		// the camera and _instanceEnemy.
		enemy.GetComponent<EnemyAI>().StartBattleShoot();
		_enemyBonus += enemy.GetComponent<EnemySetting>()._battlePointBonus;
	}

    public void CheckLoser(GameObject _getOutSpinner)
    {
		//敵ならInstanceＥnemyから除外、0ならプレイヤーの勝利確定
		if(_getOutSpinner != playerSpinner)
		{
			// Removing before the count check below means the last enemy leaving brings the count
			// to 0 and schedules judging.
			_instanceEnemy.Remove(_getOutSpinner);
			if(_getOutSpinner.GetComponent<SpinnerStats>()._currentStamina <= 0)
			{
				_isStaminaKO = true;
			}
		}
		//プレイヤー場外か敵の全滅で
		if(_getOutSpinner == playerSpinner || _instanceEnemy.Count <= 0)
		{
			// Invoke waits in scaled time, so scaling the delay by timeScale keeps it near 0.3
			// real seconds: at timeScale 0.5 it waits 0.15 scaled seconds.
			Invoke("JudgeGame", 0.3f * Time.timeScale);
		}
    }

	public void JudgeGame()
	{
		// Several exits can each schedule JudgeGame, and this guard lets only the first run score
		// the match.
		if(_isFinishGame)
		{
			return;
		}

		// Result codes are 1 win, 2 draw and 3 loss; later checks override earlier ones, so any
		// enemy left gives 3 even if the player survives, and both sides gone gives 2.
		int result = 1;

		if(playerSpinner != null)//プレイヤーがまだ残ってる
		{
			Debug.Log("プレイヤーの勝利");
			result = 1;
		}

		if(_instanceEnemy.Count > 0)//敵がまだ残ってる
		{
			Debug.Log("エネミーの勝利");
			result = 3;
		}

		if (playerSpinner == null && _instanceEnemy.Count <= 0)//両方残っていない
		{
			Debug.Log("相打ち");
			result = 2;
		}

		_isFinishGame = true;

		// The logged score is taken before the rounded move distance is added, so a distance of
		// 12.6 adds 13 afterwards.
		Debug.Log("戦闘時間" + _battleTime.ToString("##.00") +
			" バトルスコア" + _battleScore.ToString("N0")  +
			" 残スタミナ" + _staminaRatio.ToString("P1") +
			" 移動距離pt" + Mathf.RoundToInt(_moveDistance).ToString());

		//バトルスコア加算
		_battleScore = _battleScore + Mathf.RoundToInt(_moveDistance);

		//ここステータスUIを非表示にする
		_uiCanvas.SetActive(false);

		//ここから結果表示演出
		_resultCanvas = Instantiate(_resultCanvasPrefab);
		long TotalScore = 0;

		_resultCanvas.transform.Find("Panel/BattleTime").GetComponent<Text>().text = _battleTime.ToString("##.00");
		_resultCanvas.transform.Find("Panel/StaminaRest").GetComponent<Text>().text = (_staminaRatio * 100f).ToString("N1");
		// Dividing by result is integer division: a score of 1000 shows 1000 on a win, 500 on a
		// draw and 333 on a loss.
		_resultCanvas.transform.Find("Panel/BattleScore").GetComponent<Text>().text = (_battleScore / result).ToString("N0");
		_resultCanvas.transform.Find("Panel/EnemyBonus").GetComponent<Text>().text = _enemyBonus.ToString("N0");


		// Example with score 1000, stamina ratio 0.25 and bonus 150: a win gives (1000 + 250) *
		// 1.5 = 1875, a draw (500 + 250) * 1.5 = 1125, and a loss 333 * 1.5 = 499 with no stamina
		// term.
		switch(result)
		{
			//プレイヤー勝利
			case 1:
				//TotalScore計算
				TotalScore = (long)((_battleScore / result + Mathf.RoundToInt(_staminaRatio * 1000f)) * ((float)_enemyBonus / 100));
				//PlayJingle
				BGMManager.InstanceBGMManager.StartCoroutine(
					BGMManager.InstanceBGMManager.
					PlayJingleCoroutine(_resultJingle[0]));

				//Victory
				Instantiate(_resultObject[0], _resultCanvas.transform);

					Debug.Log("かち");
					//勝利の記録++
					int battleWinNum = 1;
					if(ES2.Exists(DataKey.INT_RECORD_WIN))
					{
						battleWinNum = Mathf.Clamp(ES2.Load<int>(DataKey.INT_RECORD_WIN) + 1, 0, 999999999);
					}
					ES2.Save<int>(battleWinNum, DataKey.INT_RECORD_WIN);

					//スタミナKOの記録++
					if(_isStaminaKO)
					{
						// A win counts as a stamina KO if any enemy left with no stamina during
						// the match, and otherwise as a ring-out.
						int battleStaminaKONum = 1;
						if(ES2.Exists(DataKey.INT_RECORD_STAMINA_KO))
						{
							battleStaminaKONum = Mathf.Clamp(ES2.Load<int>(DataKey.INT_RECORD_STAMINA_KO) + 1, 0, 999999999);
						}
						ES2.Save<int>(battleStaminaKONum, DataKey.INT_RECORD_STAMINA_KO);
					}
					//リングアウトの記録
					else
					{
						int battleRingOutNum = 1;
						if(ES2.Exists(DataKey.INT_RECORD_RINGOUT))
						{
							battleRingOutNum = Mathf.Clamp(ES2.Load<int>(DataKey.INT_RECORD_RINGOUT) + 1, 0 , 999999999);
						}

						ES2.Save<int>(battleRingOutNum, DataKey.INT_RECORD_RINGOUT);
					}
				
				Welletec8CoreModel.ShowReview (1, false);
				break;

			//敵勝利の時
			case 3:

				//TotalScore計算
				TotalScore = (long)((_battleScore / result) * ((float)_enemyBonus / 100));
				//PlayJingle
				BGMManager.InstanceBGMManager.StartCoroutine(
					BGMManager.InstanceBGMManager.
					PlayJingleCoroutine(_resultJingle[1]));

				//Losers
				Instantiate(_resultObject[1], _resultCanvas.transform);

				//負けた記録++
					int loseNum = 1;
					if(ES2.Exists(DataKey.INT_RECORD_LOSE))
					{
						loseNum = Mathf.Clamp(ES2.Load<int>(DataKey.INT_RECORD_LOSE) + 1, 0 , 999999999);
					}
					ES2.Save<int>(loseNum, DataKey.INT_RECORD_LOSE);
				Debug.Log("まけ");
                Welletec.Singleton.SingletonMono<Welletec8ADS>.Instance.IntersAdShow(true, null);
				break;

			//引き分けの時
			case 2:
				//TotalScore計算
				TotalScore = (long)((_battleScore / result + Mathf.RoundToInt(_staminaRatio * 1000f)) * ((float)_enemyBonus / 100));
				//PlayJingle
				BGMManager.InstanceBGMManager.StartCoroutine(
					BGMManager.InstanceBGMManager.
					PlayJingleCoroutine(_resultJingle[1]));

				// A draw plays the same jingle as a loss but shows its own result object.
				Instantiate(_resultObject[2], _resultCanvas.transform);

					Debug.Log("ひきわけ");
				//引き分けの記録++
					int drawNum = 1;
					if(ES2.Exists(DataKey.INT_RECORD_DRAW))
					{
						drawNum = Mathf.Clamp(ES2.Load<int>(DataKey.INT_RECORD_DRAW) + 1, 0 , 999999999);
					}
					ES2.Save<int>(drawNum, DataKey.INT_RECORD_DRAW);
				break;
		}

		// ============================ //
		_resultCanvas.transform.Find("Panel/TotalScore").GetComponent<Text>().text = TotalScore.ToString("N0");

		//getCurrentBattlePoint
        long getCurrentBattlePoint = 0;
		// Current points add this match's total and are clamped to 0..10000000000, so a negative
		// sum stores 0; the all-time total below is handled the same way.
		if(ES2.Exists(DataKey.LONG_CURRENT_BATTLEPOINT))
		{
			getCurrentBattlePoint = ES2.Load<long>(DataKey.LONG_CURRENT_BATTLEPOINT);
		}

		long CurrentBattlePoint = System.Math.Clamp(getCurrentBattlePoint + TotalScore, 0L, 10000000000L);
		ES2.Save<long>(CurrentBattlePoint, DataKey.LONG_CURRENT_BATTLEPOINT);
		_resultCanvas.transform.Find("Panel/CurrentBattlePoint").GetComponent<Text>().text = CurrentBattlePoint.ToString("N0");
	
		//getAllTimeBatlePoint
		long getAllPoint = 0;
		if(ES2.Exists(DataKey.LONG_ALL_BATTLEPOINT))
		{
			getAllPoint = ES2.Load<long>(DataKey.LONG_ALL_BATTLEPOINT);
		}

		// TotalScore is reused here to hold the new all-time total before it is saved.
		TotalScore = System.Math.Clamp(getAllPoint + TotalScore, 0L, 10000000000L);
		ES2.Save<long>(TotalScore, DataKey.LONG_ALL_BATTLEPOINT);
		//===========================//

		//戦闘回数記録
		int battleNum = 1;
		if(ES2.Exists(DataKey.INT_RECORD_BATTLE_NUM))
		{
			battleNum = Mathf.Clamp(ES2.Load<int>(DataKey.INT_RECORD_BATTLE_NUM) + 1, 0, 999999999);
		}

		ES2.Save<int>(battleNum, DataKey.INT_RECORD_BATTLE_NUM);
	}

	void Update()
	{
		//戦闘時間計測
		if(!_isFinishGame)
		{
			// Unscaled time, so slow motion does not slow the battle timer.
			_battleTime += Time.unscaledDeltaTime;
			
			//プレイヤーの現在位置を指し示す
			if(playerSpinner == null)
			{
				if(_playerSpinnerPointer.gameObject.activeSelf)
				{
					_playerSpinnerPointer.gameObject.SetActive(false);
				}
			}
			else
			{
				// The player's position goes from the main camera's viewport to the UI camera's
				// world space, then the pointer is placed one unit higher in y.
				Vector3 pos = Camera.main.WorldToViewportPoint(playerSpinner.transform.position);
				Vector3 vec = _uiCamera.ViewportToWorldPoint(pos);
				_playerSpinnerPointer.transform.position = new Vector3(vec.x, vec.y + 1, vec.z);
			}
		}
		else
		{
			// Once the match is finished, the pointer is switched back on and no longer moved.
			if(!_playerSpinnerPointer.gameObject.activeSelf)
			{
				_playerSpinnerPointer.gameObject.SetActive(true);
			}
		}
	}
}
