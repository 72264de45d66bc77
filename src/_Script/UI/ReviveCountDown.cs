/*
 * Counts down on a label and, when time runs out, sends FinishCountDown to the object that started
 * it.
 */
using UnityEngine;

public class ReviveCountDown : MonoBehaviour
{
    private float endTick;
    private float timeSpan;
    private GameObject caller;
    private UILabel label;
    void Awake()
    {
        label = GetComponent<UILabel>();
        if (label == null)
        {
            Debug.LogError("Cann't find Label!");
        }
        // Starts disabled so that Update runs only after StartShow.
        enabled = false;
    }

    public void StartShow(GameObject _caller, float _duration)
    {
        caller = _caller;
        endTick = _duration + Time.time;
        enabled = true;
    }

    public void Update()
    {
        if (endTick > Time.time)
        {
            timeSpan = endTick - Time.time;
            // Shows whole seconds left, truncated: 2.7 seconds shows as 2.
            label.text = ((int)timeSpan).ToString();
        }
        else
        {
            label.text = "0";
            // Disabled before messaging the caller, so the finish message is sent once.
            enabled = false;
            caller.SendMessage("FinishCountDown" , SendMessageOptions.DontRequireReceiver);
        }
    }
}
