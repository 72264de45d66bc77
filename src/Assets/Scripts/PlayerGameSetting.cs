/*
 * Serializable player preferences and prompt flags: the sound, music, notification and ad-free
 * switches, the rating, sale and daily reward prompts, and win and loss counts.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerGameSetting 
{
	public bool isSoundOn = true;
	public bool isMusicOn = true;
	public bool isNotificationOn = true;
	public bool isAdFree=false;
	
	public bool hasShowRate=false;
	
	public bool shouldShowSale = true;
	
	public int saleIdx = 0;
	
	public bool shouldShowDailyReward = true;
	
	public int loseCnt = 0;
	public int winCnt = 0;

	public bool showDailySale = true;
	
	public bool hasShowMoreGameRedDot = false;
}
