using UnityEngine;

namespace BitBenderGames {
	/// <summary>
	/// DEFAULT is 0, so an unset field uses the default damp mode.
	/// </summary>
	public enum AutoScrollDampMode {

		// other damp modes than "Default" will require scene-specific handling

		DEFAULT,  // default damp mode, based on normal/reverse scroll dirs

		SLOW_FADE_OUT,  // damping rises from current_value at t = 0 to 1.0 at t = time_to_zero.

		CUSTOM,  // script / extension wants to update this class's damp_cur in different way.

	}

}
