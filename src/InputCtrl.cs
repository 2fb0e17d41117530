/*
 * Each left click during a match makes the player's spinner spin-attack; GameCtrl.SetSpinner later
 * replaces the spinner found by tag in Start with the spawned one.
 */
using UnityEngine;

public class InputCtrl : MonoBehaviour {

	public GameObject _playerSpinner;

	private GameCtrl _myGameCtrl;

	void Start () {
		_playerSpinner = GameObject.FindGameObjectWithTag("Unit/Player");
		_myGameCtrl = FindObjectOfType<GameCtrl>();
	}
	
	// Update is called once per frame
	void Update () {
			if(_playerSpinner != null && Input.GetMouseButtonDown(0) && !_myGameCtrl._isFinishGame)
			{
				//入力されたときに回転攻撃を指示
                _playerSpinner.GetComponent<SpinnerAction>().OnSpinAttack ();
			}
	}
}
