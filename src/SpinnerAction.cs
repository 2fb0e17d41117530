/*
 * Controls one spinning top in battle. Each frame it drains stamina, refills attack capacity, and
 * while on the stage it drives itself around and tilts its pivot to the surface. Touching another
 * "Unit"-tagged object sends damage through DamageAction. The receiver's OnDamage lowers stamina
 * and applies knockback, or, once stamina is gone, a launch plus slow motion through TimeCtrl.
 * OnSpinAttack spends capacity to boost attack, defence and mass until FinishAttack restores them.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SpinnerAction : MonoBehaviour,DamageAction{
   
	public SpinnerStats _mySpinnerStats;
	public Rigidbody _myRigidbody;
	public SphereCollider _myCollider;
    /// <summary>
    /// Per-frame displacement, set in Update and passed to targets as a knockback direction.
    /// </summary>
    public Vector3 _mySpeedVector = new Vector3(0,0,0);
    private Vector3 _lastPosition;
	private Vector3 _horizontalVector = new Vector3(0 , 0 , 0);
	private Quaternion _targetRotation = new Quaternion();
    private Vector3 _contactNormal = new Vector3(0, 0, 0);
    /// <summary>
    /// These rates are 1 normally and 2.5 during a spin attack. They scale outgoing damage and the
    /// stage drive force, and divide incoming damage.
    /// </summary>
    private float _attackPowerRate = 1f;
    private float _defenceRate = 1f;
    /// <summary>
    /// This value is zeroed only when a 0.7-second burst fires, so it carries over between
    /// contacts.
    /// </summary>
    private float _stayTime;

    public Transform _spinnerPivot;
    public Transform _spinAxis;
    public float _attackCost = 30f;
    public bool _isAction = false;

    private TimeCtrl _myTimeCtrl;
    private ParticleSystem _myTrailParticle;
    private AudioSource _myAudioSource;
    private bool _isPlayerSpinner = false;

    private Vector3 _spinDirection = new Vector3(0.2f, 0f, 1.5f);
    public Vector3 _startVector = new Vector3(0, 0, 0);
    private GameCtrl _myGameCtrl;

	void Awake () {
		if(_mySpinnerStats == null){
			_mySpinnerStats = GetComponent<SpinnerStats> ();
		}
		if(_myRigidbody == null){
			_myRigidbody = GetComponentInChildren<Rigidbody> ();
		}
		if(_myCollider == null){
			_myCollider = GetComponentInChildren<SphereCollider> ();
		}
        _myGameCtrl = FindObjectOfType<GameCtrl>();
        _myTimeCtrl = FindObjectOfType<TimeCtrl>();
        _myAudioSource = GetComponent<AudioSource>();
        // Sound and trail stay off until OnCollisionStay finds stage contact.
        _myAudioSource.mute = true;
        _lastPosition = transform.position;
        _myTrailParticle = transform.Find("TrailParticle").GetComponent<ParticleSystem>();
        _myTrailParticle.Stop();
    }

    void Start()
    {
        // Needs a UnitGaugeCtrl on the same object, whose _isPlayer flag gates score and stat
        // reporting.
        _isPlayerSpinner = GetComponent<UnitGaugeCtrl>()._isPlayer;
        _myRigidbody.AddForce(transform.InverseTransformDirection(_startVector * 1.25f), ForceMode.Impulse);
    }

    void Update () {
        _mySpeedVector = transform.position - _lastPosition;
        // Stamina falls by a tenth of the distance moved plus one per scaled second, then is
        // clamped to 0.._stamina. For example, moving 0.5 in a 0.02 s frame costs 0.05 + 0.02 =
        // 0.07.
        _mySpinnerStats._currentStamina -= Vector3.Distance(transform.position, _lastPosition) * 0.1f + 1f * Time.deltaTime;
        _mySpinnerStats._currentStamina = Mathf.Clamp(_mySpinnerStats._currentStamina, 0, _mySpinnerStats._stamina);

        // Pitch runs from 0.7 at empty stamina to 1.0 at full.
        _myAudioSource.pitch = ((_mySpinnerStats._currentStamina * 0.3f)/_mySpinnerStats._stamina) + 0.7f;

        if (Time.timeScale > 1)
        {
            _spinAxis.Rotate(Vector3.up * 2000 * Random.Range(0.9f, 0.1f) * Time.deltaTime);
        }

        // Capacity grows by _attackCapacity/25 times deltaTime times timeScale, capped at
        // _attackCapacity. With capacity 100 at timeScale 2, it gains 8 per scaled second.
        _mySpinnerStats._currentCapacity += ((_mySpinnerStats._attackCapacity / 25.0f) * Time.deltaTime * Time.timeScale);
        _mySpinnerStats._currentCapacity = Mathf.Clamp(_mySpinnerStats._currentCapacity, 0,_mySpinnerStats._attackCapacity);

        _lastPosition = transform.position;
	}

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag.Contains("Stage"))
        {
            Instantiate(Resources.Load("Effect_OnStage"), col.contacts[0].point, Quaternion.identity);
        }

        if (col.gameObject.tag.Contains("Unit")){
            Vector3 attackVector = (col.transform.position - transform.position).normalized + (transform.TransformDirection(_spinAxis.transform.right) * Random.value * -2f);
            attackVector = attackVector / 2.0f;
            // A normal hit uses half power and a spin-attack hit uses 1.5 times power. A
            // successful critical roll, with a chance of _critical percent, replaces either with
            // double power. The value sent is attackPower/100 times _attackPowerRate, so power 100
            // in a spin attack gives 150/100*2.5 = 3.75.
            float attackPower = _mySpinnerStats._power * 0.5f;
            if (_isAction)
            {
                attackPower = _mySpinnerStats._power * 1.5f;
                AddBattleScore(7);
            }
            
            if(Random.value <= _mySpinnerStats._critical / 100.0f){
                attackPower = _mySpinnerStats._power * 2.0f;
                GameObject effect = Instantiate(Resources.Load("Effect_Critical"), col.contacts[0].point, Quaternion.identity) as GameObject;
                effect.transform.LookAt(col.transform);
                AddBattleScore(5);
            }
            else
            {
                Instantiate(Resources.Load("Effect_HitFire"), col.contacts[0].point, Quaternion.identity);
            }
            ExecuteEvents.Execute<DamageAction>(col.gameObject, null,delegate (DamageAction target, BaseEventData eventData)
            {
                target.OnDamage(attackPower / 100.0f * _attackPowerRate, _mySpeedVector, attackVector, col);
            });
            // Every unit hit scores 9, plus 7 during a spin attack and 5 on a critical.
            AddBattleScore(9);
        }
    }

	void OnCollisionStay(Collision col){

        

		if(col.gameObject.tag.Contains("Stage")){

            if (Time.timeScale > 1)
            {
                // The drive force is move speed times the attack rate times (distance to the stage
                // origin + 2) times the stamina ratio, floored at 1. With speed 10, distance 3 and
                // half stamina, it is 10*1*5*0.5 = 25, applied as 25/150.
                float force = (_mySpinnerStats._moveSpeed * _attackPowerRate * (Vector3.Distance(transform.position, col.transform.position) + 2.0f)) * (_mySpinnerStats._currentStamina / _mySpinnerStats._stamina);
                force = Mathf.Clamp(force, 1, force);
                // Facing the stage origin turns _spinDirection into a world direction around it.
                // The rotation is then reset so only the pivot shows tilt.
                transform.LookAt(col.transform);

                _horizontalVector = transform.TransformDirection(_spinDirection);
                transform.localEulerAngles = Vector3.zero;
                _myRigidbody.AddForce(_horizontalVector * force / 150, ForceMode.Force);

                _contactNormal = col.contacts[0].normal;
                _targetRotation = Quaternion.LookRotation(_spinnerPivot.forward, _contactNormal);
                _spinnerPivot.rotation = Quaternion.Lerp(_spinnerPivot.rotation, _targetRotation, 0.8f);

                CalcMoveDistance();
                CalcStaminaRatio();
            }

            if (!_myTrailParticle.isPlaying)
            {
                _myTrailParticle.Play();
            }
            if (_myAudioSource.mute)
            {
                _myAudioSource.mute = false;
            }
        }
        else
        {
            // Staying in contact with anything not tagged Stage, including another unit, turns the
            // trail and sound off.
            if (_myTrailParticle.isPlaying)
            {
                _myTrailParticle.Stop();
            }
            if (!_myAudioSource.mute)
            {
                _myAudioSource.mute = true;
            }
        }

        if (col.gameObject.tag.Contains("Unit"))
        {
            _stayTime += Time.deltaTime;

            Instantiate(Resources.Load("Effect_HitFire"), col.contacts[0].point, Quaternion.identity);

            // Each 0.7 s of accumulated contact deals a 1.5-times-power burst with normalized
            // vectors. Other frames deal 2 times power per scaled second with no knockback.
            if (_stayTime >= 0.7f)
            {
                Vector3 attackVector = (col.transform.position - transform.position).normalized + (transform.TransformDirection(_spinAxis.transform.right) * Random.value * 5f) ;
                attackVector = attackVector / 2.0f;
                float attackPower = _mySpinnerStats._power * 1.5f;
                GameObject effect = Instantiate(Resources.Load("Effect_Critical"), col.contacts[0].point, Quaternion.identity) as GameObject;
                effect.transform.LookAt(col.transform);
                ExecuteEvents.Execute<DamageAction>(col.gameObject, null, delegate (DamageAction target, BaseEventData eventData)
                {
                    target.OnDamage(attackPower / 100.0f * _attackPowerRate, _mySpeedVector.normalized, attackVector.normalized,col);
                });
                Instantiate(Resources.Load("Effect_HitFire"), col.contacts[0].point, Quaternion.identity);
                _stayTime = 0;
                AddBattleScore(3);
            }
            else
            {
                float attackPower = _mySpinnerStats._power * 2.0f * Time.deltaTime * Time.timeScale;
                ExecuteEvents.Execute<DamageAction>(col.gameObject, null, delegate (DamageAction target, BaseEventData eventData)
                {
                    target.OnDamage(attackPower / 100.0f * _attackPowerRate, Vector3.zero, Vector3.zero, col);
                });
                AddBattleScore(1);
            }
        }
        
    }

    /// <summary>
    /// An attack needs at least _attackCost capacity. Cancelling the pending FinishAttack makes the
    /// boost last a full period from the latest call.
    /// </summary>
    public void OnSpinAttack()
    {
        if (_mySpinnerStats._currentCapacity < _attackCost)
        {
            return;
        }

        CancelInvoke("FinishAttack");
        GameObject spinEffect = Instantiate(Resources.Load("Effect_SpinAttack"), transform.position, Quaternion.Euler((Vector3.left * 90f)), transform) as GameObject;
        spinEffect.transform.localPosition += Vector3.up * 0.33f;
        _isAction = true;
        _attackPowerRate = 2.5f;
        _defenceRate = 2.5f;
        _myRigidbody.mass = 1.5f;
        _mySpinnerStats._currentCapacity -= _attackCost;
        // Invoke counts scaled time, so multiplying by timeScale keeps the boost near 0.7 real
        // seconds, for example 1.4 scaled seconds at timeScale 2.
        Invoke("FinishAttack", 0.7f * Time.timeScale);
    }

    public void FinishAttack()
    {
        _isAction = false;
        _attackPowerRate = 1f;
        _defenceRate = 1f;
        _myRigidbody.mass = 1.1f;
    }

    /// <summary>
    /// Scores are added only for the player's spinner and only when a GameCtrl exists.
    /// </summary>
    private void AddBattleScore(int score)
    {
        if(_isPlayerSpinner && _myGameCtrl != null)
        {
            _myGameCtrl._battleScore += score;
        }
    }

    private void CalcStaminaRatio()
    {
        if (_isPlayerSpinner && _myGameCtrl != null)
        {
            _myGameCtrl._staminaRatio = _mySpinnerStats._currentStamina / _mySpinnerStats._stamina;
        }
    }

    private void CalcMoveDistance()
    {
        if (_isPlayerSpinner && _myGameCtrl != null)
        {
            _myGameCtrl._moveDistance += _mySpeedVector.magnitude;
        }
    }

    public void OnDamage(float power, Vector3 moveSpeed,Vector3 attackedVector, Collision col)
    {
        // Incoming power is divided by defence/100 times _defenceRate, and stamina loses 30
        // percent of that result. Power 3.75 against defence 150 gives 2.5 and a loss of 0.75.
        float attackedForce = power / ((_mySpinnerStats._defence / 100.0f) * _defenceRate);
        _mySpinnerStats._currentStamina -= attackedForce * 0.3f;
        // At zero stamina outside a spin attack, the spinner is launched upward with 100 times the
        // hit, clamped to 25..50. Time then slows to 1/30 for about two real seconds before
        // returning to 2.
        if (_mySpinnerStats._currentStamina <= 0 && !_isAction)
        {
            float damageForce = attackedForce * 100;
            damageForce = Mathf.Clamp(damageForce, 25, 50);
            _myRigidbody.AddForce((moveSpeed + attackedVector + Vector3.up) * damageForce, ForceMode.Impulse);
            _myTimeCtrl.ChangeTimeScale(1.0f/30, 2.0f, 2.0f);
            GameObject effect = Instantiate(Resources.Load("Effect_Critical"), col.contacts[0].point, Quaternion.identity) as GameObject;
            effect.transform.LookAt(col.transform);
        }
        else
        {
           
            _myRigidbody.AddForce((moveSpeed + attackedVector) * attackedForce, ForceMode.Impulse);
        }
    }
}
