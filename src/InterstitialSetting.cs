/*
 * Each setInterstitial call steps a saved PlayerPrefs counter through 1, 2, 3, 0 and saves it at
 * once.
 */
using UnityEngine;

public class InterstitialSetting : MonoBehaviour
{
	public void setInterstitial()
	{
		var interstitialCount = PlayerPrefs.GetInt(DataKey.INT_INTERSTITIAL_COUNT, 0);
		interstitialCount++;
		if (interstitialCount >= 4)
		{
			interstitialCount = 0;
		}
		
		PlayerPrefs.SetInt(DataKey.INT_INTERSTITIAL_COUNT, interstitialCount);
		PlayerPrefs.Save();
	}
	
}
