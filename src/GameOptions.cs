/*
 * Keeps the player's settings in private fields copied from a PlayerOptions record. It applies
 * them to the camera, audio, day-night and difficulty controllers on GameController.Instance, and
 * writes changes back. LoadPlayerOptions must run after Options is set, because it reads the
 * record, applies it and passes it to the UI. Each Update method changes one field, saves the
 * whole record through dM.UpdateRecord, then applies that value; the shadow setting is kept apart,
 * in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using SQL;
using SQL.Tablas;
using BitBenderGames;

public class GameOptions : MonoBehaviour {

	private PlayerOptions options;
	private bool DayNight;
	private bool MuteSound;
	private bool shadows;
	/// <summary>
	/// Flipped by multiplying by -1, so it is expected to hold 1 or -1; a stored 0 would stay 0
	/// after every toggle.
	/// </summary>
	private int CamRotInversion;
	private float CamRotSpeed;
	private float CameraSpeed;
	private float CameraZoom;
	private string Difficulty_;
	private int playersaved;

	public PlayerOptions Options{
		get{
			return options;
		}
		set {
			options = value;
		}
	}


	public void LoadPlayerOptions(){
	
		DayNight = Options.DayNight;

		// The shadow choice lives under the PlayerPrefs key "Shadows", not in Options. On first
		// run the key is written as "active" and QualitySettings is left as it is.
		if (PlayerPrefs.HasKey ("Shadows")) {	
			if (PlayerPrefs.GetString ("Shadows") == "active") {
				QualitySettings.shadows = ShadowQuality.All;
			} else {
				StartCoroutine (DisableShadows());
			}		
		} else {
			PlayerPrefs.SetString ("Shadows", "active");
			PlayerPrefs.Save ();
		}
		MuteSound = Options.MuteSound;

		CamRotInversion = Options.CameraRotationInversion;
		CamRotSpeed = Options.CameraRotationSpeed;
		CameraSpeed = Options.CameraSpeed;
		CameraZoom = Options.CameraZoom;
		Difficulty_ = Options.Difficulty;

		// Maps the stored name to an index: PACIFIC 0, NORMAL 1, HARD 2. Any other string leaves
		// NewDifficulty unchanged. This must come before ApplyPlayerOptionsMenu, which calls
		// ApplyDifficultyOptions.
		switch(Difficulty_)
		{
		case "PACIFIC":
			GameController.Instance.DifController.NewDifficulty = 0;
			break;
		case "NORMAL":
			GameController.Instance.DifController.NewDifficulty = 1;
			break;
		case "HARD":
			GameController.Instance.DifController.NewDifficulty = 2;
			break;
		}

		ApplyPlayerOptionsMenu();



		GameController.Instance.uIC.LoadPlayerOptionsMenu (Options);
	}

	private IEnumerator DisableShadows(){
		
		// Writes Disable and waits 0.1 s, repeating for as long as the setting still reads back as
		// All, so the loop ends only once the change has held.
		while (QualitySettings.shadows == ShadowQuality.All) {
			QualitySettings.shadows = ShadowQuality.Disable;
			yield return new WaitForSeconds (0.1f);
		}
		Debug.Log ("shadows disabled");
	}

	public void SavePlayerOptions(){

		Options.DayNight = DayNight;
		Options.MuteSound = MuteSound;
		Options.CameraRotationInversion = CamRotInversion;
		Options.CameraRotationSpeed = CamRotSpeed;
		Options.CameraSpeed = CameraSpeed;
		Options.CameraZoom = CameraZoom;
		Options.Difficulty = Difficulty_;
		GameController.Instance.dM.UpdateRecord (Options);
	
		// Also flushes the "Shadows" key written by UpdateShadowState.
		PlayerPrefs.Save ();
	}
	private void ApplyPlayerOptionsMenu(){

		GameController.Instance.Day.DayNightOn = DayNight;
		GameController.Instance.audio1.enabled = !MuteSound;
		GameController.Instance.camControl.Cam.GetComponent<MobileTouchCamera> ().CamZoomMin = CameraZoom;
		GameController.Instance.camControl.SetCameraRotationInversion(CamRotInversion);
		GameController.Instance.camControl.TurnSpeed = CamRotSpeed;
		GameController.Instance.camControl.MoveSpeed = CameraSpeed;
		GameController.Instance.DifController.ApplyDifficultyOptions ();
	}

	/// <summary>
	/// The argument is ignored: the stored value is flipped, and only while GetMenusState returns
	/// true. It is saved before the new value is applied.
	/// </summary>
	public void UpdateDayNight(bool b)
	{
		if(GameController.Instance.inputControl.GetMenusState()){
			DayNight = !DayNight;
			SavePlayerOptions();
			GameController.Instance.Day.DayNightOn = DayNight;
		}
	}

	public void UpdateMuteSound(bool b)
	{
		if(GameController.Instance.inputControl.GetMenusState()){
			MuteSound = !MuteSound;
   			SavePlayerOptions();
			GameController.Instance.audio1.enabled = !MuteSound;
		}
	}

	public void UpdateCamRotInverted()
	{
		if(GameController.Instance.inputControl.GetMenusState()){
			CamRotInversion = CamRotInversion * -1;
			SavePlayerOptions();
			GameController.Instance.camControl.SetCameraRotationInversion(CamRotInversion);
		}
	}

	public void UpdateCamRotSpeed(float newspeed)
	{
		// The equality test skips the save when a slider reports the value already held.
		if(GameController.Instance.inputControl.GetMenusState() && CamRotSpeed != newspeed){
			CamRotSpeed = newspeed;
			SavePlayerOptions();
			GameController.Instance.camControl.TurnSpeed = newspeed;
		}
	}

	public void UpdateCamSpeed(float newspeed)
	{
		if(GameController.Instance.inputControl.GetMenusState() && CameraSpeed != newspeed){
			CameraSpeed = newspeed;
			SavePlayerOptions();
			GameController.Instance.camControl.MoveSpeed = newspeed;
		}
	}

	public void UpdateCamZoom(float newZoom)
	{
		if(GameController.Instance.inputControl.GetMenusState() && CameraZoom != newZoom){
			CameraZoom = newZoom;
			SavePlayerOptions();
			GameController.Instance.camControl.Cam.GetComponent<MobileTouchCamera> ().CamZoomMin = newZoom;
		}
	}

	public void UpdateDifficulty(int newDif)
	{
		// 0, 1 and 2 become the same enum names that LoadPlayerOptions parses. Other values keep
		// the old difficulty, but the record is still saved. No menu check runs here.
		switch(newDif)
		{
		case 0:
			Difficulty_ = Difficulty.PACIFIC.ToString();
			break;
		case 1:
			Difficulty_ = Difficulty.NORMAL.ToString();
			break;
		case 2:
			Difficulty_ = Difficulty.HARD.ToString();
			break;
		}
		SavePlayerOptions();
	}

	public void UpdateShadowState(bool shadowstate)
	{
		if (!shadowstate) {
			QualitySettings.shadows = ShadowQuality.Disable;
			PlayerPrefs.SetString ("Shadows", "disabled");
		} else {
			QualitySettings.shadows = ShadowQuality.All;
			PlayerPrefs.SetString ("Shadows", "active");
		}
		PlayerPrefs.Save ();
	}

	


}
