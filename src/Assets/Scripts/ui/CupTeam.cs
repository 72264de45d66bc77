/*
 * Fills a bracket slot with a team's logo and name. Index -1 stands for the player, shown with the
 * player's own team name and an "m" logo; any other index is an AI team with a 1-based number
 * logo.
 */
using UnityEngine;

public class CupTeam : MonoBehaviour {
	public UISprite logo;
	public UILabel name;
	
	string[] teamName = new string[] {
		"Death Fish",
		"Mad Dog",
		"TNT",
		"Fat Rat",
		"Rebels",
		"Bullies",
		"Dark Scientist",
		"Death Artist",
		"The Punisher",
		"Black God"
	};
	
	string[] myTeam = new string[] {
		"Revolutionary",
		"Minstrel",
		"Blood Warrior"
	};
	
	public void ShowTeam(int idx){
		if (idx == -1) {
			int myTeamIdx = GameDataManager.Instance.playerData.myTeamIdx;
			logo.spriteName = "m"+ (myTeamIdx+1);
			name.text = myTeam[myTeamIdx];
		} 
		else{
			logo.spriteName = (idx+1).ToString();
			name.text = teamName[idx];
		}
	}
	
	public void Hide(){
		logo.enabled = name.enabled = false;
	}
	
}
