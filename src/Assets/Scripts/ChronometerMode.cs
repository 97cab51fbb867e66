/*
 * Chooses whether Chronometer counts unscaled real time or game time scaled by timeScale.
 */
using UnityEngine;

public enum ChronometerMode { 
    REALTIME, SCALED
}
