using UnityEngine;


namespace BitBenderGames {	

	/// <summary>
	/// FIELD_OF_VIEW is 0, so it is what an unset field holds.
	/// </summary>
	public enum PerspectiveZoomMode {

		FIELD_OF_VIEW, // default behavior, for GlobalViewCam

		TRANSLATION,

	}

}
