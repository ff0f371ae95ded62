/*
 * A rating prompt shown once per run after enough recorded saves. Its animation sits at its end
 * when hidden: Show(true) plays it backward to reveal the menu, and Show(false) plays it forward
 * to hide it. The count of games played is stored in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class RateMenu : MonoBehaviour, IInputResponder, IMenu
{
	private const int gameTreshold = 3;
	
	public Collider ok;
	public Collider cancel;
	public string itunesAppId;
	public string androidAppId;
	
	IEnumerator Start()
	{
		// Starting at normalizedTime 1 while playing forward leaves the menu in its hidden pose.
		animation[animation.clip.name].speed = 1.0f;
		animation[animation.clip.name].normalizedTime = 1.0f;
		animation.Play();
		
		yield return new WaitForSeconds(0.5f);

		if (ShouldPopupRate()) {
			MenuManager.GetInstance().ShowMenu(this, false);
		}
	}
	
	private static bool rateShown = false;
	
	public static bool ShouldPopupRate()
	{
		int gamesPlayed = PlayerPrefs.GetInt("games_played", 0);
		// With the threshold of 3, the third ReportGamePlayed call makes this true until
		// Show(true) sets rateShown.
		return (gamesPlayed >= gameTreshold) && !rateShown;
	}
	
	public static void ReportGamePlayed()
	{
		int gamesPlayed = PlayerPrefs.GetInt("games_played", 0);
		gamesPlayed++;
		PlayerPrefs.SetInt("games_played", gamesPlayed);
		PlayerPrefs.Save();	
	}
	
	public void Show(bool state)
	{
		if (state) {
			animation[animation.clip.name].speed = -1.0f;
			animation[animation.clip.name].normalizedTime = 1.0f;
			animation.Play();
			rateShown = true;
		} else {
			animation[animation.clip.name].speed = 1.0f;
			animation[animation.clip.name].normalizedTime = 0.0f;
			animation.Play();
		}		
	}
	
	public void ProcessInput(InputEvent e)
	{
		if (e.hit == ok) {
			e.consumed = true;
			MenuManager.GetInstance().GoToRoot();
			// Opens the Android market listing for androidAppId.
			string url = string.Format("market://details?id={0}&revievId=0", androidAppId);
			FlurryIntegration.ReportEvent("rate");
			Debug.Log("rate app");
			Application.OpenURL(url);
		} else if (e.hit == cancel) {
			e.consumed = true;
			MenuManager.GetInstance().GoToRoot();
		}
	}
}
