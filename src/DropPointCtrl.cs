/*
 * While the left button is held, this object follows the point where the cursor ray hits the
 * masked layers, and once SetLineRenderer has run, line point 1 keeps following the child
 * Projector.
 */
using UnityEngine;

public class DropPointCtrl : MonoBehaviour {

	[SerializeField]
	private LayerMask layerMask;

	private bool _isSetLine;


	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButton(0))
		{
			Vector2 mousePosition = Input.mousePosition;
			// Clamping pins a cursor dragged past the window edge to the screen border.
			mousePosition.x = Mathf.Clamp(mousePosition.x, 0f, Screen.width);
			mousePosition.y = Mathf.Clamp(mousePosition.y, 0f, Screen.height);

			Camera camera = Camera.main;
			Ray ray = camera.ScreenPointToRay(mousePosition);
			RaycastHit hit = new RaycastHit();

			if(Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
			{
				//レイを投射した位置にオブジェクトを表示
				transform.position = hit.point;
			}

			//マウスの位置にレイを表示(デバッグ用)
			Debug.DrawRay(ray.origin, ray.direction * 1000f);

			if(_isSetLine)
			{
				SetLineRenderer(1);
			}
		}
	}

	public void SetLineRenderer(int num)
	{
		LineRenderer line = GetComponent<LineRenderer>();
		if(line != null && num < line.positionCount)
		{
			line.SetPosition(num, transform.Find("Projector").transform.position);
		}
		// The flag is set even when no point was written, so from then on Update keeps updating
		// point 1.
		_isSetLine = true;
	}
}
