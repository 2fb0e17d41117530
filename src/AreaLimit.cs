/*
 * A unit leaving this trigger is first reported to GameCtrl.CheckLoser, then its whole root object
 * is destroyed.
 */
using UnityEngine;

public class AreaLimit : MonoBehaviour {


	private void OnTriggerExit(Collider col)
	{
		if(col.transform.root.gameObject.tag.Contains("Unit"))
		{
			// 勝敗判定
			FindObjectOfType<GameCtrl>().CheckLoser(col.transform.root.gameObject);
			//自滅
			GameObject.Destroy(col.transform.root.gameObject);
		}
	}
}
