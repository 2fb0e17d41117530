/*
 * Links a spinner to its side of the battle HUD. Start tags it as player or enemy and finds the
 * matching stamina gauge, attack gauge and name label under Canvas_UI. Update then mirrors current
 * stamina and capacity into those gauges. The attack gauge turns green and shows a highlight once
 * capacity reaches the spin attack cost.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitGaugeCtrl : MonoBehaviour {
    public bool _isPlayer = false;
    public Image _staminaGaugeImage;
    public Image _attackGaugeImage;
    public Image _attackGaugeHighlight;
    public SpinnerStats _myStats;
    public SpinnerAction _myAction;

	// Use this for initialization
	void Start () {
        // These "Unit/..." tags are what SpinnerAction's collision checks look for.
        if (_isPlayer)
        {
            gameObject.tag = "Unit/Player";
        }
        else
        {
            gameObject.tag = "Unit/Enemy";
        }
        if(_myStats == null)
        {
            _myStats = GetComponent<SpinnerStats>();
        }
        if(_myAction == null)
        {
            _myAction = GetComponent<SpinnerAction>();
        }

        if (_isPlayer)
        {
            // The HUD lookups run only when the stamina gauge object is found under Canvas_UI.
            if (GameObject.Find("Canvas_UI/myStamina"))
            {
                _staminaGaugeImage = GameObject.Find("Canvas_UI/myStamina").GetComponent<Image>();
                _attackGaugeImage = GameObject.Find("Canvas_UI/myAttackCapacity").GetComponent<Image>();
                _attackGaugeHighlight = GameObject.Find("Canvas_UI/myAttackCapacity_Highlight").GetComponent<Image>();
                // Shows the saved spinner name, or "YOU" when the key was never saved.
                if (!ES2.Exists(DataKey.STRING_PLAYER_SPINNER_NAME)) { 
                        GameObject.Find("Canvas_UI/YOU").GetComponent<Text>().text = "YOU";
                }else
                        GameObject.Find("Canvas_UI/YOU").GetComponent<Text>().text = ES2.Load<string>(DataKey.STRING_PLAYER_SPINNER_NAME);
            }
        }
        else
        {
            if (GameObject.Find("Canvas_UI/enemyStamina"))
            {
                _staminaGaugeImage = GameObject.Find("Canvas_UI/enemyStamina").GetComponent<Image>();
                _attackGaugeImage = GameObject.Find("Canvas_UI/enemyAttackCapacity").GetComponent<Image>();
                _attackGaugeHighlight = GameObject.Find("Canvas_UI/enemyAttackCapacity_Highlight").GetComponent<Image>();
                // The enemy name comes from an EnemySetting on the same object.
                GameObject.Find("Canvas_UI/EnemyName").GetComponent<Text>().text = GetComponent<EnemySetting>()._name;
            }
        }
      
    }

    void Update()
    {
        if (_myStats != null)
        {
            // Fill is the current value over its maximum, so 45 of 150 stamina gives 0.3.
            _staminaGaugeImage.fillAmount = _myStats._currentStamina / _myStats._stamina;
            _attackGaugeImage.fillAmount = _myStats._currentCapacity / _myStats._attackCapacity;
            if (_myStats._currentCapacity < _myAction._attackCost)
            {
                _attackGaugeImage.color = Color.gray;
                if (_attackGaugeHighlight.gameObject.activeSelf)
                {
                    _attackGaugeHighlight.gameObject.SetActive(false);
                }
            }
            else
            {
                _attackGaugeImage.color = Color.green;
                // The highlight sound plays only for the player, and only on the frame the gauge
                // becomes ready, not every frame.
                if (!_attackGaugeHighlight.gameObject.activeSelf)
                {
                    _attackGaugeHighlight.gameObject.SetActive(true);
                    if (_isPlayer)
                    {
                        _attackGaugeHighlight.GetComponent<AudioSource>().PlayOneShot(_attackGaugeHighlight.GetComponent<AudioSource>().clip);
                    }
                    
                }
            }
        }
    }

}
