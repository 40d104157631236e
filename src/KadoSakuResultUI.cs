/*
 * Shows the player's credit balance from a profile update, keeping the dash placeholder when the
 * request returns an error.
 */
using UnityEngine;
using UnityEngine.UI;
using KadoSaku.Api;

public class KadoSakuResultUI : MonoBehaviour {

	public Text kadoPoin;
	public void GetPoin(){
		kadoPoin.text = "- - -";
		KS.User.UpdatePlayerProfile (new KadoSakuDelegate<IPlayerProfileResult>((IPlayerProfileResult result)=> {
			if(result.Error == null){
				kadoPoin.text = result.Credits.ToString();
			}

		}));
		
	}
}
