using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the opponent and shows what it does: its visibility, its key, its progress bar and its
/// arrival at the exit.
/// </summary>
public class MultiPManager : MonoBehaviour {
	public managerSC manager;
	public BotPlayer Bot;
	public bool EnmInvis;
	public AudioSource EnemKeySFX;
	public Image ProgressBar;
	public GameObject GameOver;
	void Start () {
		// Late enough for the maze to stand and for BotPlayer's own Start to have run.
		Bot.Invoke ("StartBot", 1f);
	}
	public void GoInvisible (GameObject enemy) {
		EnmInvis = true;
		// Stands for the end of the fade animation, which calls DeActivSP.
		enemy.GetComponent<BotPlayer> ().DeActivSP ();
	}
	public void InvisDialog () {
		manager.ShowMssg ("Opponent is now Invisible", 2f);
	}
	public void GoVisible () {
		Bot.GetComponent<SpriteRenderer> ().enabled = true;
		EnmInvis = false;
	}
	public void PlayEnemKeySFX () {
		EnemKeySFX.Play ();
	}
	public void ProgressBaranimi (float f) {
		ProgressBar.fillAmount = f;
	}
	/// <summary>
	/// Marks the key leg done; the bar then fills again on the way to the exit.
	/// </summary>
	public void ChangeProgressBarS () {
		ProgressBar.color = Color.green;
	}
	public void RecievedGameoVer () {
		GameOver.SetActive (true);
	}
}
