using UnityEngine;

// The match result's view: win or lose, and a row per car of each team.
public class ResultWinView : WindowView
{
	public GameObject nextBt;
	public GameObject winObj;
	public GameObject loseObj;
	public Result_Data[] blueDatas;
	public Result_Data[] redDatas;
}
