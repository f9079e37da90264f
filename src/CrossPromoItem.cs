/*
 * Shows a random promoted app's icon and opens its store page when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrossPromoItem : MonoBehaviour {    

	[SerializeField] private Image icon;

	private string appId;
	void OnEnable() {
		LoadAd();
	}

	public void OnAdClicked() {
		string url = "market://details?id="+appId;            
		Application.OpenURL(url); 
		LoadAd();
	}

	void LoadAd() {
		MoreAppsHandler.MoreAppsDescriptor _cur  = FindObjectOfType<MoreAppsHandler>()._currentDesc ;
		// The integer Range excludes its maximum, so index stays inside Items and also picks the
		// matching sprite.
		int index = UnityEngine.Random.Range (0, _cur.Items.Count);
		appId = _cur.Items[index].Id;
		icon.sprite = Area730.MoreAppsPage.Utils.GetSprite(index);
	}  
}
