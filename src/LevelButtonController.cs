/*
 * Stores this button's level in PlayerPrefs and Constant, after playing sound 0, and then loads
 * the gameplay scene.
 */
using UnityEngine;

public class LevelButtonController : MonoBehaviour {

	public MainMenuScript menu;

	public int level=1;


	public void OnPlayPressed()
	{
		GameObject.FindGameObjectWithTag("Sound").GetComponent<SoundManager>().PlaySound(0);


		PlayerPrefs.SetInt("SELECTED_LEVEL",level);
		Constant.Selected_Level=level;

		menu.loadGameplayScene();
	}

}
