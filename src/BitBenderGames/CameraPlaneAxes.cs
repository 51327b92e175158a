using UnityEngine;

namespace BitBenderGames {	
	/// <summary>
	/// XY_2D_SIDESCROLL is 0, so an unset field uses the side-scroll plane.
	/// </summary>
	public enum CameraPlaneAxes {

		XY_2D_SIDESCROLL, // y axis plane for godmode camera, as with 2d sidescrollers

		XZ_TOP_DOWN, // x/z/axis palne for godmode camera, top down view of a "flat" landscape
    	
	}

}
