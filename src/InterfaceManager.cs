/*
 * Drives the level's money label, distance bar and end-of-level reward screen, taking money and
 * level length from GameManager. Amounts are shown as currency text with ".00" removed. The reward
 * screen counts up to the level's earnings in a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InterfaceManager : MonoBehaviour 
{
	
	public GameManager gameManager;
	public dfProgressBar DistanceDriven;
	public dfLabel MoneyEarned;
	public dfSprite rewardScreen;
	public dfLabel Money;
	public dfSprite LoadingScreen;
	
	private float counterSpeed;
	private long counterAmount;
	
	public dfSprite VehicleReward;
	public dfSprite LevelComplete;
	
	void Start () 
	{
		if(gameManager==null)
			gameManager=FindObjectOfType(typeof(GameManager))as GameManager;
		
		// The bar maximum is GameManager.LevelLength. SetDistance fills the bar with seconds since
		// level load.
		DistanceDriven.MaxValue=gameManager.LevelLength;
		SetMoney(0);
	}
	
	public void ShowRewardScreen(float distanceDriven)
	{
		rewardScreen.gameObject.SetActive(true);
		Money.Text="0";
		counterSpeed=.025f;
		counterAmount=1;
	}
	
	public void ShowRewardScreen(bool won)
	{
		rewardScreen.gameObject.SetActive(true);
		rewardScreen.SpriteName=won?"level_completed":"level_failed";
		Money.Text="0";
		// Counts up in about 75 steps. For example, 7500 earned gives steps of 100, each after
		// 0.75/7500 seconds.
		counterSpeed=0.75f/gameManager.MoneyEarned;
		counterAmount=System.Math.Max(1L,gameManager.MoneyEarned/75);
		if(gameManager.currentLevel.specialReward!=GameManager.SpecialReward.None&&won)
		{
			VehicleReward.gameObject.SetActive(true);
		}else if(gameManager.currentLevel.specialReward==GameManager.SpecialReward.None&&won)
		{
			LevelComplete.IsVisible=true;
		}
		StartCoroutine(SetMoney());
	}
	
	public void ShowAdWindow()
	{
		LoadingScreen.gameObject.SetActive(true);
		gameManager.SetLoadMenu();
	}
	
	
	IEnumerator SetMoney()
	{
		long i=0;
		while(i<gameManager.MoneyEarned)
		{
			i=System.Math.Min(i+counterAmount,gameManager.MoneyEarned);
			string cash=i.ToString("C");
			cash=cash.Replace(".00","");
			Money.Text=""+cash;
			yield return new WaitForSeconds(counterSpeed);
		}
		yield return null;
	}
	
	public void SetMoney(long money)
	{
		// Shows the account's money plus the amount passed in.
		string cash=(gameManager.account.Money+money).ToString("C");
		cash=cash.Replace(".00","");
		MoneyEarned.Text=""+cash;
	}
	
	public void SetDistance(float distance)
	{
		DistanceDriven.Value=Time.timeSinceLevelLoad;
	}
}
