/*
 * Button handlers that toggle mute on the game controller's audio1 and switch its day-night cycle.
 */
using UnityEngine;

public class UtilButtons : MonoBehaviour {

	public UtilButtons()
	{

	}

    public void SoundOnOff()
    {
        // Each call flips the current mute state, so two presses restore sound.
        Singleton<GameController>.Instance.audio1.mute = !Singleton<GameController>.Instance.audio1.mute;
    }

    public void Day_Night(bool on)
    {
        Singleton<GameController>.Instance.Day.DayNightOn = on;
    }
	
    public void ShadowsEnabled()
    {
        
    }

}
