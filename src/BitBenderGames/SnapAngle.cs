/*
 * Two angle choices a snapping setting can pick: straight or diagonal.
 */
using UnityEngine;

namespace BitBenderGames {
    public enum SnapAngle
    {

        Straight_0_Degrees, // 0 degrees
        Diagonal_45_Degrees, // 45 degrees

    }

}
