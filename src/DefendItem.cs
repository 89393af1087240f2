/*
 * List entry for an incoming attack that counts down to the attack's finish and then asks
 * AttackHandler and ProfileHandler to refresh. SetData must run first, because it fills in the
 * names, computes kalan and starts the timer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using MaterialUI;
public class DefendItem : MonoBehaviour
{
    public Image icon;
    public Text txtAttacker, txtDefender;
    public Text txtFinish;
    public AttackHandler.AttackObject attackData;
    public bool TimerEnabled;
    private System.DateTime start, finish;
    private System.TimeSpan kalan;
    private double kalanSaniye;
    private float tick;

    public void SetData(AttackHandler.AttackObject data, AttackHandler.TimeObject time)
    {
        attackData = data;
        txtAttacker.text = data.attacking_village.name;
        txtDefender.text = data.defending_village.name;
        start = System.Convert.ToDateTime(time.date);
        finish = System.Convert.ToDateTime(data.finish);
        kalan = finish.Subtract(start);
        // Four seconds are added to the gap. For example, a start of 12:00:00 and a finish of
        // 12:00:10 give kalan 00:00:14.
        kalan = kalan.Add(new System.TimeSpan(0,0,0,4));
        txtFinish.text = kalan.ToString();
        TimerEnabled = true;
    }

    private void Countdown()
    {
        kalan = kalan.Subtract(new System.TimeSpan(0, 0, 0, 1));
        txtFinish.text = kalan.ToString();
        // A finish time already in the past makes kalan negative, so the refresh fires on the
        // first step.
        if (kalan <= System.TimeSpan.Zero)
        {
            TimerEnabled = false;
            AttackHandler.Instance.GetDefenceList();
			ProfileHandler.Instance.UpdateProfile();
        }
    }
  
    // Update is called once per frame
    void Update()
    {
        // tick is checked before it grows, so each one-second step fires on the first frame after
        // more than a second of frame time has built up.
        if(TimerEnabled && tick > 1.0f)
        {
            tick = 0;
            Countdown();
        }
        if(TimerEnabled)
        {
            tick += Time.deltaTime;
        }
    }
}
