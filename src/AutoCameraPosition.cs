using UnityEngine;
using System.Collections.Generic;

public class AutoCameraPosition : MonoBehaviour {

	public List<GameObject> _cameraTargets;

	public Vector3 _targetposition;

	private Vector3 velocity;

	// Use this for initialization
	void Start () {

		if(_cameraTargets.Count >= 1)
		{
			_targetposition = _cameraTargets[0].transform.position;
		}

	}
	
	// Update is called once per frame
	void Update () {
		CalcCenter();

		// Smooth time 0.6 s with max speed 1, so the camera trails the tops rather than snapping
		// to them.
		transform.position = Vector3.SmoothDamp(transform.position, _targetposition, ref velocity, 0.6f, 1);
	}

	private void CalcCenter()
	{
		for(int i = 0; i < _cameraTargets.Count; i ++)
		{
			if(_cameraTargets[i] == null)
			{
				// Removing while iterating shifts the indices, so the loop stops and the rest of
				// the list is handled next frame.
				_cameraTargets.RemoveAt(i);
				return;
			}
			// A running mean: after the last step the target is the centre of all the tops.
			_targetposition = Vector3.Lerp(_targetposition, _cameraTargets[i].transform.position, 1f / (i + 1));
		}
	}
}
