/*
 * Holds two constant mode names as plain strings.
 */
using UnityEngine;

public class FlurryManager {

	public const string QUICK_PLAY = "Quick Play";
	public const string STORY_MODE = "Story Mode";
}
