/*
 * Declares the TV remote input actions as a nested enum; the component has no behaviour.
 */
using UnityEngine;

public class TVInput : MonoBehaviour {
    public enum TVInputActions
    {
        dPadLeft,
        dPadRight,
        dPadUp,
        dPadDown,
        Menu,
        Tap,
        Touch
    };

}
