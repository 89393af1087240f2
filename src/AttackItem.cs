/*
 * Shows one attack as a row with the attacking and defending village names and a countdown to the
 * attack's finish. SetData starts the countdown, Update calls Countdown roughly once a second, and
 * reaching zero asks AttackHandler to reload all attacks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AttackItem : MonoBehaviour {
	
	public Image icon;
	public Text txtAttacker;
	public Text txtDefender;
	public Text txtFinish;
	public AttackHandler.AttackObject attackData;
	
	public bool TimerEnabled = false;
	private DateTime start;
	private DateTime finish;
	private TimeSpan kalan;
	private double kalanSaniye;
	private float tick = 0f;
	
	public void SetData(AttackHandler.AttackObject data, AttackHandler.TimeObject time)
	{
		attackData = data;
		txtAttacker.text = data.attacking_village.name;
		txtDefender.text = data.defending_village.name;
		start = Convert.ToDateTime(time.date);
		finish = Convert.ToDateTime(data.finish);
		// Remaining time runs from the supplied time to the finish, plus 4 seconds; e.g. 12:00:00
		// to 12:00:10 shows 00:00:14.
		kalan = finish.Subtract(start);
		kalan = kalan.Add(new TimeSpan(0,0,0,4));
		txtFinish.text = kalan.ToString();
		TimerEnabled = true;
	}
	
	private void Countdown()
	{
		kalan = kalan.Subtract(new System.TimeSpan(0,0,0,1));
		txtFinish.text = kalan.ToString();
		if(kalan<=TimeSpan.Zero){
			TimerEnabled = false;
			AttackHandler.Instance.GetAllAttack();
		}
	}
	private void Update()
	{
		// Tick resets to zero and drops any excess, so each displayed second takes slightly over
		// one second.
		if(TimerEnabled  && tick>1f)
		{
			tick = 0f;
			Countdown();
		}
		if(TimerEnabled)tick+=Time.deltaTime;
	}
}
