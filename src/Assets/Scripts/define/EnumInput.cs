/*
 * Defines a two-value flag for whether input is enabled or disabled.
 */
using UnityEngine;

public enum InputState
{
    Enable,
    Disable,
}
