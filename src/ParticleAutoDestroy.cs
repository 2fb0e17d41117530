/*
 * Checks the attached ParticleSystem every frame and destroys the GameObject once IsAlive reports
 * nothing left alive or emitting.
 */
using UnityEngine;

public class ParticleAutoDestroy : MonoBehaviour
{
    private ParticleSystem _myParticleSystem;

	void Start ()
    {
        _myParticleSystem = GetComponent<ParticleSystem>();
	}
	
	//パーティクルが終わったら自分を消す
	void Update ()
    {
        if (!_myParticleSystem.IsAlive())
        {
            Destroy(this.gameObject);
        }
	}
}
