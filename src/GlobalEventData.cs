// The data that goes with the match's events (EventManager.eventData).
public class GlobalEventData
{
	public CarDie_Data dieData = new CarDie_Data();
	public Goal_Data goalData = new Goal_Data();
	public bool IsBoostBtPressed;
}
