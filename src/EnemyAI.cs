/*
 * Controls an enemy spinner. StartBattleShoot puts it at a randomly chosen start setting, faces it
 * toward the Stage, adds that setting's angle and launches it with an impulse. Each frame Update
 * compares headings with the player and may call OnSpinAttack, using the player and GameCtrl found
 * in Start; if either is missing it does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyAI : MonoBehaviour {

	[System.Serializable]
	public struct ShootPositionSettings
	{
	public Vector3 _startPosition;
	public float _shootAngle;
	public float _shootPower;
	}

	private GameObject _targetPlayer;
	private SpinnerAction _playerAction;
	private GameCtrl _myGameCtrl;
	public float _attackAngle;

	/// <summary>
	/// The two accuracy fields are percentages tested against one shared roll of Random.value * 100
	/// per frame.
	/// </summary>
	public float _offenssiveActionAccuracy;

	public float _defenseAngle;

	public float _defencsiveActionAccuracy;

	private Vector3 targetDir;
	private Vector3 defenseDir;
	private float targetDis;

	public List<ShootPositionSettings> _shootPositionSettings;

	private SpinnerAction _myAction
	{
		get{return GetComponent<SpinnerAction>();}
	}

	// Use this for initialization
	void Start () {
		_targetPlayer = GameObject.FindGameObjectWithTag("Unit/Player");

		if(_targetPlayer != null)
		{
			_playerAction = _targetPlayer.GetComponent<SpinnerAction>();
		}

		_myGameCtrl = FindObjectOfType<GameCtrl>();
	}

	// 開始位置設定
	public void StartBattleShoot()
	{
		//警告回避用
		Transform targetPosition = GameObject.FindGameObjectWithTag("Unit/Player").transform;

		// The int overload of Random.Range excludes its max, so three settings give index 0, 1 or
		// 2.
		int myshootpos = Random.Range(0,_shootPositionSettings.Count);
		//中心に向ける
		transform.position = _shootPositionSettings[myshootpos]._startPosition;
		transform.LookAt(GameObject.FindGameObjectWithTag("Stage").transform);

		Vector3 targetAngle = transform.localEulerAngles;
		//x axisを0度に
		targetAngle.x = 0;
		// Pitch is zeroed to keep the launch level, then _shootAngle turns the heading that many
		// degrees away from the stage centre.
		targetAngle.y += _shootPositionSettings[myshootpos]._shootAngle;
		transform.localEulerAngles = targetAngle;

		//前方向にforceを加える
		GetComponent<Rigidbody>().AddForce(transform.forward * _shootPositionSettings[myshootpos]._shootPower, ForceMode.Impulse);
	}
	
	// Update is called once per frame
	void Update () {
		if(_targetPlayer == null || _myGameCtrl == null)
		{
			return;
		}

		//プレイヤーへの方向
		targetDir = _targetPlayer.transform.position - transform.position;
		defenseDir = transform.position - _targetPlayer.transform.position;

		//プレイヤーとの距離
		targetDis = Vector3.Distance(transform.position, _targetPlayer.transform.position);

		//プレイヤーとの角度差
		float targetAngle = Vector3.Angle(targetDir, transform.TransformDirection(_myAction.
			_mySpeedVector.normalized));
		// defenseAngle is small when the player's own velocity points at this spinner.
		float defenseAngle = Vector3.Angle(defenseDir, _targetPlayer.transform.TransformDirection(_playerAction.
			_mySpeedVector.normalized));

		if(!_myAction._isAction)
		{
			//攻撃開始

			float randomAccuracy = Random.value * 100;

			// Both tests need a distance within 1; with accuracies 40 and 60, a roll of 50 passes
			// only the second.
			if(targetAngle <= _attackAngle && targetDis <= 1 && randomAccuracy <= _offenssiveActionAccuracy)
			{
				_myAction.OnSpinAttack();
			}

			if(defenseAngle <= _defenseAngle && targetDis <= 1 && randomAccuracy <= _defencsiveActionAccuracy)
			{
				_myAction.OnSpinAttack();
			}
		}
	}
}
