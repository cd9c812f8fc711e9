/*
 * Runs a timed course. StartDedect's start-line event starts a one-second System.Timers.Timer.
 * FinishDedect's finish-line event stops the timer and pays coins by time minus damage. The
 * timer's Elapsed runs on a thread-pool thread, so it only bumps counters and sets timeEnter.
 * Update then writes bonusCount into timeLB on the main thread. Pause and continue stop and
 * restart the timer, and SendScore posts a time-based score to the map's leaderboard.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class RacecourseMode : MonoBehaviour {

	public enum ScoreType
	{
		Forest_Map_01,
		Forest_Map_02,
		Forest_Map_03,
		Forest_Map_04,
	
	}

	public static event GUILevelManager.GamePlayEvent _OnPause;
	public static event GUILevelManager.GamePlayEvent _OnContunie;

	[Header("SCORE TYPE")]
	public ScoreType scoreType;
	public UILabel sendScoreLB;
	public UISprite sendScoreButton;

	[Header("GUI")]
	public GameObject pausePanel;
	public GameObject controlPanel;
	public GameObject buttonsPanel;
	public GameObject timeOutPanel;
	public GameObject successPanel;

	[Header("Time LB")]
	public UILabel timeLB;

	[Header("Success GUI")]
	public UILabel damageLB;
	public UILabel bonusLB;
	public UILabel totalLB;
	public UILabel successTimeLB;

	[Header("Limits")]
	public UILabel limitLb01;
	public UILabel limitLb02;
	public UILabel limitLb03;

	[Header("Bonus Limits")]
	public int limit_01;
	public int limit_02;
	public int limit_03;

	[Header("Bonus")]
	public int bonus_01;
	public int bonus_02;
	public int bonus_03;

	private System.Timers.Timer gameTimer;

	/// <summary>
	/// gameTimeSn counts seconds and rolls over into gameTimeDc at 60, so 75 ticks leave 15 and 1.
	/// The label, payout and score in this class use bonusCount, the total seconds.
	/// </summary>
	public int gameTimeSn;
	public int gameTimeDc;
	
	private bool timeEnter;

	/// <summary>
	/// Damage is rounded per event before summing, so 2.4 then 3.6 gives 2 + 4 = 6.
	/// </summary>
	private int carDamage;
	private int bonusCount;

	private bool finish;
	private bool started;

	void Start(){
		carDamage = 0;
		gameTimer = new System.Timers.Timer();
		gameTimer.Elapsed += GameTimer_Elapsed;
		gameTimer.Interval = 1000;

		limitLb01.text = limit_01.ToString () + "sc : " + bonus_01.ToString ();
		limitLb02.text = limit_02.ToString () + "sc : " + bonus_02.ToString ();
		limitLb03.text = limit_03.ToString () + "sc : " + bonus_03.ToString ();
	}

	void Update(){
		if (timeEnter) {
			// Cleared before the write, so a tick arriving during it is shown next frame.
			timeEnter=false;
			timeLB.text = bonusCount.ToString();
		}
	}

	void GameTimer_Elapsed (object sender, System.Timers.ElapsedEventArgs e)
	{
		gameTimeSn++;

		if (gameTimeSn >= 60) {
			gameTimeSn=0;
			gameTimeDc++;
		}

		bonusCount++;

		timeEnter=true;
	}

	void OnEnable(){
		StartDedect._OnStartLine += new StartDedect.OnStartLine (StartDedect__OnStartLine);
		FinishDedect._OnFinishLine += new FinishDedect.OnFinishLine (FinishDedect__OnFinishLine);
		CarDamage._OnDamage += new CarDamage.OnDamage (CarDamage__OnDamage);
	}

	void OnDisable(){
		StartDedect._OnStartLine -= new StartDedect.OnStartLine (StartDedect__OnStartLine);
		FinishDedect._OnFinishLine -= new FinishDedect.OnFinishLine (FinishDedect__OnFinishLine);
		CarDamage._OnDamage -= new CarDamage.OnDamage (CarDamage__OnDamage);
		// Unhooks the handler, then stops and disposes the timer with the other subscriptions.
		gameTimer.Elapsed -= GameTimer_Elapsed;
		gameTimer.Stop();
		gameTimer.Dispose();
	}

	void CarDamage__OnDamage (float damage)
	{
		carDamage += Mathf.RoundToInt (damage);
	}

	void FinishDedect__OnFinishLine ()
	{
		// finish lets a late login in AuthenticateLogin resend the score.
		finish = true;
		gameTimer.Stop ();
		successTimeLB.text = bonusCount.ToString () +"sc";
		timeLB.gameObject.SetActive (false);

		successPanel.SetActive (true);
		buttonsPanel.SetActive (false);
		controlPanel.SetActive (false);

		// Each damage point costs 10 coins. For example, carDamage 6 costs 60, and with a bonus of
		// 300 the total is 240. A total below zero is passed to _AddCoin unchanged.
		int damagePrice = carDamage * 10;
		damageLB.text = "-" + damagePrice.ToString();

		int bPrice = getBonus ();
		bonusLB.text = "+" + bPrice.ToString ();

		int total = bPrice - damagePrice;
		totalLB.text = total.ToString ();

		GameDB.instance._AddCoin (total);
	}

	/// <summary>
	/// Checks the limits in order and returns on the first match. With limits 30, 60 and 90, a run
	/// of 45 seconds passes limit_01 and returns bonus_02. Past limit_03 the result is 500.
	/// </summary>
	int getBonus(){

		if (bonusCount <= limit_01) {
			return bonus_01;
		}


		if (bonusCount <= limit_02) {
			return bonus_02;
		}


		if (bonusCount <= limit_03) {
			return bonus_03;
		}


		return 500;
	}

	void StartDedect__OnStartLine ()
	{
		started = true;
		gameTimer.Start ();
	}

	public void ClickPause(){
		if (_OnPause != null) {
			_OnPause();			
		}
		gameTimer.Stop();

		controlPanel.SetActive (false);
		pausePanel.SetActive (true);
		buttonsPanel.SetActive (false);
	}

	public void ClickContunie(){

		if (_OnContunie != null) {
			_OnContunie();
		}
		// Before the start line there is nothing to resume.
		if (started) {
			gameTimer.Start ();
		}
		controlPanel.SetActive (true);
		pausePanel.SetActive (false);
		buttonsPanel.SetActive (true);
	}

	public void ClickRestart(){
		SceneLoader.RestartLevel ();
	}

	public void ClickMain(){
		SceneLoader.GoMain ();
	}

	public void SendScore(){
		
		// The score is bonusCount × 10, so 45 seconds sends 450. Without a signed-in user it
		// requests login, and AuthenticateLogin comes back here only if the course is finished.
		if (NPBinding.GameServices.LocalUser.IsAuthenticated) {
			sendScoreLB.text = "WAIT";
			if (scoreType == ScoreType.Forest_Map_01) {			
				LeaderboardManager.Send_Forest_Map_01 (bonusCount * 10);
			} else if (scoreType == ScoreType.Forest_Map_02) {			
				LeaderboardManager.Send_Forest_Map_02 (bonusCount * 10);
			} else if (scoreType == ScoreType.Forest_Map_03) {			
				LeaderboardManager.Send_Forest_Map_03 (bonusCount * 10);
			} else if (scoreType == ScoreType.Forest_Map_04) {			
				LeaderboardManager.Send_Forest_Map_04 (bonusCount * 10);
			} 

			sendScoreLB.text = "OK";
			sendScoreButton.color = Color.gray;
		} else {
			sendScoreLB.text = "WAIT";
			NPBinding.GameServices.LocalUser.Authenticate (AuthenticateLogin);
		}
	}

	void AuthenticateLogin (bool _success , string _error)
	{
		if (_success) {

			// Written before a retried send, so its "OK" stays.
			sendScoreLB.text = "SEND SCORE";
			if (finish) {
				SendScore();
			}	
		}
		else {
			sendScoreLB.text = "ERROR";
		}
	}
}
