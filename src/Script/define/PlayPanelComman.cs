/*
 * Names three screen anchor positions for a feature view.
 */
using UnityEngine;

public enum FeatureViewPosType
{
    BOTTOM_MIDDLE, BOTTOM_LEFT, UP_MIDDLE

}
