/*
 * Base for left/right pickers that cycle through contentCandidate and show the chosen string.
 */
using UnityEngine;

public class SelectButtons : MonoBehaviour
{
    public int currentSelectedIdx;
    public string[] contentCandidate;
    public UILabel contentLabel;

    protected int selectNum;

    public virtual void Start()
    {
        selectNum = contentCandidate.Length;
        SetContent();
    }

    protected void SetContent()
    {
        contentLabel.text = contentCandidate[currentSelectedIdx];
    }

    public virtual void LeftButtonClick()
    {
        // With only one choice, the arrows do nothing.
        if (selectNum == 1)
        {
            return;
        }
        // Adding selectNum-1 instead of subtracting 1 keeps the result non-negative: with 3
        // choices, 0 becomes 2.
        currentSelectedIdx = (currentSelectedIdx + selectNum - 1) % selectNum ;
        SetContent();
    }

    public virtual void RightButtonClick()
    {
        if (selectNum == 1)
        {
            return;
        }
        currentSelectedIdx = (currentSelectedIdx + 1) % selectNum;
        SetContent();
    }
}
