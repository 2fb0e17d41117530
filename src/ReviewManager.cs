/*
 * checkReview raises a saved PlayerPrefs count by one on each call until it reaches 4, and after
 * that leaves it unchanged.
 */
using UnityEngine;

public class ReviewManager : MonoBehaviour
{
	[SerializeField]
	private string appleId_ios = string.Empty;

	void Start()
	{
	}

	public void reviewRequest() {
	}
	
	public void checkReview()
	{
		var reviewCount = PlayerPrefs.GetInt(DataKey.INT_REVIEW_COUNT, 0);
		if (reviewCount < 4)
		{
			reviewCount++;
			PlayerPrefs.SetInt(DataKey.INT_REVIEW_COUNT, reviewCount);
			PlayerPrefs.Save();
		}
	}
}
