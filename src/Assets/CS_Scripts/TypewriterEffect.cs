using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// RequireComponent ensures that the UILabel fetched in Update is present.
/// </summary>
[AddComponentMenu("NGUI/Examples/Typewriter Effect"), RequireComponent(typeof(UILabel))]
public class TypewriterEffect : MonoBehaviour
{
	/// <summary>
	/// Number of characters to show per second.
	/// </summary>

	public int charsPerSecond = 40;

	/// <summary>
	/// How long to pause after a newline or a sentence-ending character.
	/// </summary>

	public float newLineDelay = 0.5f;

	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UILabel mLabel;
	string mText;
	int mOffset = 0;
	float mNextChar = 0f;
	/// <summary>
	/// OnEnable and Reset set this, so the next Update re-reads the label and starts again from
	/// offset zero.
	/// </summary>
	bool mReset = true;
	bool mActive = true;

	/// <summary>
	/// Start the effect.
	/// </summary>

	void OnEnable () { mReset = true; mActive = true; }

	/// <summary>
	/// Convenience function that restarts the effect.
	/// </summary>

	public void Reset () { mReset = true; mActive = true; }

	/// <summary>
	/// Actual work is done here.
	/// </summary>

	void Update ()
	{
		if (!mActive) return;

		if (mReset)
		{
			mOffset = 0;
			mReset = false;
			mLabel = GetComponent<UILabel>();
			mText = mLabel.processedText;
		}

		// Nothing to show -- just exit
		if (string.IsNullOrEmpty(mText)) return;

		// If there are more letters to show, process them
		if (mOffset < mText.Length && mNextChar <= RealTime.time)
		{
			// Kept at 1 or more so the division never divides by zero; at 40, each character waits
			// 0.025 s.
			charsPerSecond = Mathf.Max(1, charsPerSecond);

			// Time until the next character is shown
			float delay = 1f / charsPerSecond;

			// If next character is a newline or ends a sentence, add some extra delay on it
			char c = mText[mOffset];
			// The punctuation delay replaces the per-character delay rather than adding to it.
			if (c == '.' || c == '\n' || c == '!' || c == '?') delay = newLineDelay;

			// Parse symbols at this position in the sentence
			NGUIText.ParseSymbol(mText, ref mOffset);

			// Set the delay until the next character
			mNextChar = RealTime.time + delay;

			// Assign the text with the portion that has been "typed out" until this point
			mLabel.text = mText.Substring(0, ++mOffset);
		}

		// All text has been printed
		if (mOffset >= mText.Length)
		{
			mLabel.text = mText;
			EventDelegate.Execute(onFinished);
			// Stops later Updates from firing onFinished again.
			mActive = false;
		}
	}
}
