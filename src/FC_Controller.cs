using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the player's car and the run: the car is set and reset, the score and the star rank
/// count during a run, and the end of a run keeps the score and counts down a rental.
/// </summary>
public class FC_Controller : MonoBehaviour
{
	public static FC_Controller Instance;

	public FC_TankController mTankController;
	public Text txtScore;
	public Text txtStar;

	#region Private Variable
	private bool isGameRunning;
	private int score;
	private int starRank;
	private int coinsGained;
	private float runTime;
	private float scoreTimer;
	#endregion

	#region Unity Method
	void Awake()
	{
		Instance = this;
	}
	void OnEnable()
	{
		FC_Event.OnSpawnPlayerCarE	+= SetCurrentCar;
		FC_Event.OnGameStartedE		+= FC_Event_OnGameStartedE;
		FC_Event.OnGameEndedE		+= FC_Event_OnGameEndedE;
		FC_Event.OnResetGameE		+= FC_Event_OnResetGameE;
		FC_Event.OnExtraScoreE		+= AddScore;
		FC_Event.OnGetCoinE			+= FC_Event_OnGetCoinE;
		FC_Event.OnPauseButtonE		+= FC_Event_OnPauseButtonE;
		FC_Event.OnGamePauseE		+= FC_Event_OnGamePauseE;
	}
	void OnDisable()
	{
		FC_Event.OnSpawnPlayerCarE	-= SetCurrentCar;
		FC_Event.OnGameStartedE		-= FC_Event_OnGameStartedE;
		FC_Event.OnGameEndedE		-= FC_Event_OnGameEndedE;
		FC_Event.OnResetGameE		-= FC_Event_OnResetGameE;
		FC_Event.OnExtraScoreE		-= AddScore;
		FC_Event.OnGetCoinE			-= FC_Event_OnGetCoinE;
		FC_Event.OnPauseButtonE		-= FC_Event_OnPauseButtonE;
		FC_Event.OnGamePauseE		-= FC_Event_OnGamePauseE;
	}
	/// <summary>
	/// The scene opens on the main menu, where the back key works.
	/// </summary>
	void Start()
	{
		SetCurrentCar();
		mTankController.Reset();
		FC_Event.OnToogleBackKey(true);
	}
	void Update()
	{
		if (!isGameRunning) return;

		// One point for each second of the run.
		runTime += Time.deltaTime;
		scoreTimer += Time.deltaTime;
		if (scoreTimer >= 1f)
		{
			scoreTimer -= 1f;
			AddScore(1);
		}
	}
	#endregion

	#region Event Trigger
	void SetCurrentCar()
	{
		mTankController.SetCar(PlayerProgress.Instance.progressData.CurrentCarID);
	}
	void FC_Event_OnGameStartedE()
	{
		score			= 0;
		starRank		= 1;
		coinsGained		= 0;
		runTime			= 0f;
		scoreTimer		= 0f;
		isGameRunning	= true;
		UpdateScore();

		mTankController.StartEngine();
		// The back key pauses the run instead of asking to quit.
		FC_Event.OnUpdateCurrentView(Views.VIEW_IN_GAME);
	}
	/// <summary>
	/// btnPause and the back key pause a running run and resume a paused one.
	/// </summary>
	void FC_Event_OnPauseButtonE()
	{
		if (isGameRunning) FC_Event.OnGamePause(Time.timeScale > 0f ? 0f : 1f);
	}
	void FC_Event_OnGamePauseE(float timeScale)
	{
		Time.timeScale = timeScale;
	}
	void FC_Event_OnGetCoinE()
	{
		coinsGained++;
	}
	void FC_Event_OnGameEndedE(DEATH_TYPE deathType)
	{
		if (!isGameRunning) return;
		isGameRunning = false;

		PlayerProgress.Instance.SetHighScore();
		FC_AnalyticController.Instance.OnAnalytic_T04(score, (int)runTime, coinsGained);

		// A rental lasts RentLife runs; after the last one the car driven before it comes back.
		PlayerProgress_Data data = PlayerProgress.Instance.progressData;
		if (data.RentCarLife > 0)
		{
			data.RentCarLife--;
			PlayerProgress.Instance.SaveData();
			if (data.RentCarLife == 0)
			{
				PlayerProgress.Instance.SetCurrentCar(data.LastCarID);
				FC_Event.OnSpawnPlayerCar();
			}
		}
	}
	void FC_Event_OnResetGameE()
	{
		mTankController.Reset();
		FC_Event.OnHandleUI_GameOver_Hide();
		FC_Event.OnHandleUI_MainMenu_Show();
	}
	#endregion

	#region Score
	/// <summary>
	/// The star rank rises by one each time the score passes another ScorePerStar points.
	/// </summary>
	void AddScore(int amount)
	{
		if (!isGameRunning) return;

		score += amount;
		while (score >= starRank * GameParam.ScorePerStar)
		{
			starRank++;
			FC_Event.OnChaseStarRankUp(starRank);
		}
		UpdateScore();
	}
	/// <summary>
	/// LastScore follows the run, so handlers of the game's end that run before this one already
	/// read the final score.
	/// </summary>
	void UpdateScore()
	{
		PlayerProgress.Instance.LastScore = score;
		txtScore.text = score.ToString("D3");
		txtStar.text = starRank.ToString();
	}
	#endregion
}
