/*
 * Toggle button roles: sound, music, vibration, or a custom toggle.
 */
using UnityEngine;

public enum TORVOROButtonToogleType {
    soundButton = 0,
    musicButton = 1,
    vibrateButton = 2,
    customButton = 3
}
