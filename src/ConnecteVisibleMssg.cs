/*
 * On click, shows a two-second message saying whether the opponent is currently invisible.
 */
using UnityEngine;

public class ConnecteVisibleMssg : MonoBehaviour {

	public managerSC manager;
	public MultiPManager managerMulti;
	void OnMouseDown () {
		if (managerMulti.EnmInvis) {
			manager.ShowMssg ("Opponent is Connected but Invisible", 2f);		
		} else {
			manager.ShowMssg ("Opponent is Connected and Visible", 2f);		
		}
	}
}
