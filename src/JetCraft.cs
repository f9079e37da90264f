/*
 * A shop entry for one jet whose label reads Selected, Select or a price, and whose click selects
 * an owned jet or buys a locked one. Ownership lives in PlayerPrefs under PrefName, nonzero
 * meaning owned, and the selection under "SelectedJet" as index-1.
 */
using UnityEngine;
using UnityEngine.UI;

public class JetCraft : MonoBehaviour
{
	public Text			SelectText;
	public bool			isLocked;
	public bool isPremium;
	public float		price;

	public string		PrefName;
	public int			index;

	void  OnEnable()
	{
		SetDetails ();
	}
	public void  OnClick()
	{

		if(!isLocked)
		{
			PlayerPrefs.SetInt("SelectedJet",index-1);
		}
		else
		{
			if (isPremium) {
				// Premium jets go to the paid purchase flow with slot index-3.
				UIManager.Instance.BuyIAP (index-3);
			} else if (PlayerPrefs.GetInt ("_Coins", 100) >= int.Parse (price.ToString ())) {
				PlayerPrefs.SetInt ("_Coins", PlayerPrefs.GetInt ("_Coins", 100) - int.Parse (price.ToString ()));							
				UIManager.Instance.OnCashUpdate ();
				PlayerPrefs.SetInt (PrefName, 1);
				PlayerPrefs.SetInt ("SelectedJet", index - 1);
				isLocked = true;
			} 

		}
		// Refreshes every sibling entry so the previous selection's label changes back to Select.
		JetCraft []all= transform.parent.GetComponentsInChildren<JetCraft>();
		foreach(JetCraft jet in all)
		{
			jet.SetDetails();
		}
	}
	public void  SetDetails()
	{
		if(PlayerPrefs.GetInt(PrefName,0)==0)
			isLocked=true;
		else
			isLocked=false;
			
		if(!isLocked)
		{
			if(PlayerPrefs.GetInt("SelectedJet",0)==index-1)
			{
				SelectText.text="Selected";
			}
			else
			{
				SelectText.text="Select";
			}
		}
		else
		{
			if (isPremium) {
				SelectText.text = "Buy for $" + price;
			} else {
				SelectText.text = "Buy for " + price + " Coins";
			}
		}
	}
}
