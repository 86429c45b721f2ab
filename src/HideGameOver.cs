/*
 * Each click toggles the game-over panel and, when assigned, the total-wins object.
 */
using UnityEngine;

public class HideGameOver : MonoBehaviour {
	public GameObject GameOver;
	public GameObject Bar;
	public GameObject TotWins;
	void OnMouseDown () {
		GameOver.SetActive (!GameOver.activeSelf);
		if (TotWins != null) {
			TotWins.SetActive (!TotWins.activeSelf);
		}
	}
}
