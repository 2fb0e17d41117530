using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Damage event sent through ExecuteEvents to every handler on the hit object.
/// </summary>
public interface DamageAction : IEventSystemHandler
{
	void OnDamage(float power, Vector3 moveSpeed, Vector3 attackedVector, Collision col);
}
