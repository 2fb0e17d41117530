/*
 * Holds a spinner's stats. Current stamina and capacity are set to full in Awake and again in
 * Start.
 */
using UnityEngine;

public class SpinnerStats : MonoBehaviour {

	public Rigidbody _myRigidbody;
	public SphereCollider _myCollider;
	public float _power;
	public float _critical;
	public float _defence;
    public float _stamina;
    [HideInInspector]
	public float _currentStamina;
	public float _attackCapacity;
    [HideInInspector]
    public float _currentCapacity;
    public float _moveSpeed;

    void Awake()
	{
		_currentStamina = _stamina;
        _currentCapacity = _attackCapacity;
    }

	void Start () {
		_myRigidbody = GetComponentInChildren<Rigidbody> ();
		_myCollider = GetComponentInChildren<SphereCollider> ();
		// The second reset picks up changes made to _stamina or _attackCapacity after Awake.
		_currentStamina = _stamina;
        _currentCapacity = _attackCapacity;
    }
}
