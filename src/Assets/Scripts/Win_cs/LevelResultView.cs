/*
 * Displays a story-level result with two-digit team scores built from digit sprites and up to
 * three stars revealed one at a time, each with a burst and a sound. ShowStar hides all stars and
 * starts CoShowStar, which lights star i for each set bit i of the mask.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class LevelResultView : WindowView
{
	public UILabel[] missionTxts;
	
	public GameObject[] stars; // lighted stars
	public GameObject[] unStars; // sockets
	
	public GameObject nextBt;
	public GameObject boostBt;
	public GameObject retryBt;
	public GameObject menuBt;
	
	public GameObject goldKuLou;
	public GameObject silverKuLou;
	
	public UISprite[] redNumSprites;
	public UISprite[] blueNumSprites;
	
	public GameObject starBoom;
	
	private string[] redNumSpriteName = new string[]{"R0","R1","R2","R3", "R4" ,"R5" ,"R6" ,"R7" ,"R8","R9"};
	private string[] blueNumSpriteName = new string[]{"B0","B1","B2","B3", "B4" ,"B5" ,"B6" ,"B7" ,"B8" ,"B9"};
	/// <summary>
	/// Scores are clamped to 99; sprite 0 holds the ones digit and sprite 1 the tens, so 42 sets
	/// sprite 0 to "R2" and sprite 1 to "R4".
	/// </summary>
	public void ShowRedNum(int num)
	{
		if (num > 99)
		{
			num = 99;
		}
		
		bool biggerThan10 = num > 9;
		if (biggerThan10)
		{
			int tens = num / 10;
			int ones = num % 10;
			redNumSprites[0].spriteName = redNumSpriteName[ones];
			redNumSprites[1].enabled = true;
			redNumSprites[1].spriteName = redNumSpriteName[tens];
		}
		else
		{
			redNumSprites[0].spriteName = redNumSpriteName[num];
		}
		
	}
	
	public void ShowStar(int starMask)
	{
		for (int i = 0; i < 3; ++i)
		{
			stars[i].active = false;
		}
		
		StartCoroutine(CoShowStar(starMask));
	}
	
	/// <summary>
	/// After 0.2 s, each earned star lights. After another 0.12 s the burst moves under that star's
	/// socket and plays, with a sound indexed by how many bursts have played so far. Then 0.25 s
	/// passes before the next star.
	/// </summary>
	IEnumerator CoShowStar(int starMask)
	{
		yield return new WaitForSeconds(0.2f);
		
		int starsSeq = 0;
		for (int i = 0; i < 3; ++i)
		{
			if ((starMask & (1 << i)) != 0)
			{
				stars[i].active = true;
				
				yield return Yielder.GetWaitForSeconds(0.12f);
				
				if(starBoom)
				{
					starBoom.transform.parent = unStars[i].transform;
					starBoom.transform.localPosition = Vector3.zero;
					starBoom.SetActiveRecursively(true);
					starBoom.GetComponent<ParticleSystem>().Play();
					
					Singleton<AudioManager>.Instance.PlayGetStar(starsSeq++);
				}
				
				yield return Yielder.GetWaitForSeconds(0.25f);
			}
		}
	}
	
	public void ShowBlueNum(int num)
	{
		if (num > 99)
		{
			num = 99;
		}
		
		bool biggerThan10 = num > 9;
		if (biggerThan10)
		{
			int tens = num / 10;
			int ones = num % 10;
			blueNumSprites[0].spriteName = blueNumSpriteName[ones];
			blueNumSprites[1].enabled = true;
			blueNumSprites[1].spriteName = blueNumSpriteName[tens];
		}
		else
		{
			blueNumSprites[0].spriteName = blueNumSpriteName[num];
		}
	}
}
