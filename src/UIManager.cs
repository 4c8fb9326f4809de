/*
 * Drives the in-game HUD and the end-of-run screens. While the player has HP, Update advances a
 * time-based score and a coin multiplier that grows on a timer, and coin pickups forwarded by
 * PlayerController are scaled by that multiplier. At zero HP, PlayerController calls
 * ExtraLifeCheck each frame, showing the extra-life panel until ExtraLifeDenied sets isPlayerDied.
 * After that, Update calls Death, which counts the displayed totals up to their final values.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
	PlayerController player;
	GameController gameController;
	
	[Header("Timer Stuff")]
	public GameObject gameCanvas;
	int timer;
	int timerScore;
	float startTime;
	public TextMeshProUGUI timerText;
	bool isGameStarted;

	[Range(5,30)]
	public int timeMultiplierBase;
	[SerializeField]
	float timeMultiplier;

	[Header("Collectibles Stuff")]
	public Coin[] coin;
	int coinBonusValue;
	public float coinBonusIncreaseTimer;
	float currentCoinBonusIncreaseTimer;
	public TextMeshProUGUI coinBonusText;
	public Image coinBonusImage;

	[Header("Death Stuff")]
	public GameObject extraLifeCanvas;
	public GameObject DeathCanvas;
	public TextMeshProUGUI scoreValue;
	public TextMeshProUGUI coinValue;
	int tempScoreValue;
	int tempCoinValue;
	bool isPlayerDied;

    private void Awake()
    {
		// Zeroes each counter and refreshes its text; coinBonusValue is still 0 here, so
		// CollectedCoin(i, 0) just writes 0.
		for (int i = 0; i < coin.Length; i++)
		{
			coin[i].coinValue = 0;
			CollectedCoin(i, 0);
		}

		timeMultiplier = timeMultiplierBase;
		player = FindObjectOfType<PlayerController>();
		gameController = FindObjectOfType<GameController>();
    }

    private void OnEnable()
    {
		if (!isGameStarted)
		{
			isGameStarted = true;
			startTime = Time.time;
			currentCoinBonusIncreaseTimer = 0;
		}

		DeathCanvas.SetActive(false);
		gameCanvas.SetActive(true);
		extraLifeCanvas.SetActive(false);
	}
    // Update is called once per frame
    void Update()
    {
		if (player.currentHp > 0)
		{
			if (isGameStarted)
			{
				TimerManager();
			}
			CoinBonusManager();
		}
		else
		{
			if (isPlayerDied)
			{
				Death();
			}
		}
	}
	void TimerManager()
	{
		if(timer > timeMultiplierBase)
		{
            // Integer division makes the multiplier rise in steps: with base 10 and timer 25,
            // 25/10 is 2, giving 2*10+10 = 30.
            timeMultiplier = ((timer / timeMultiplierBase) * 10) + timeMultiplierBase;
		}

		timer = (int)(Time.time - startTime); //how many seconds the player has played
		// With timeMultiplier 20 and 12 seconds played, the score is 12*20*10 = 2400.
		timerScore = (int)((timer * timeMultiplier) * 10);  //a variable which give a score to the player according to the time passed

		timerText.text = "" + timerScore; //show the value to the player
	}
	void CoinBonusManager()
	{

		// The image fills toward the next step. When the timer reaches coinBonusIncreaseTimer, the
		// multiplier rises by one and the timer restarts, so coins picked up before the first step
		// add 0.
		if (currentCoinBonusIncreaseTimer < coinBonusIncreaseTimer)
		{
			currentCoinBonusIncreaseTimer += Time.deltaTime;
			coinBonusImage.fillAmount = currentCoinBonusIncreaseTimer / coinBonusIncreaseTimer;
		}
		else
		{
			coinBonusValue++;
			currentCoinBonusIncreaseTimer = 0;
		}

		coinBonusText.text = "x" + coinBonusValue;
	}
	public void CollectedCoin(int coinIndex, int coinsNumber)
	{
		// Adds coinsNumber times the current multiplier; for example, a value-5 coin at x3 adds
		// 15.
		coin[coinIndex].coinValue += (coinsNumber * coinBonusValue);
		coin[coinIndex].coinText.text = "" +coin[coinIndex].coinValue;
		//display it to the players.
	}

	public void ExtraLifeCheck()
	{
		if(!isPlayerDied)
		{
			extraLifeCanvas.SetActive(true);
		}
	}
	public void ExtraLifeAccepted()
	{
		player.ExtraLife();
		extraLifeCanvas.SetActive(false);
	}

	public void ExtraLifeDenied()
	{

		DeathCanvas.SetActive(true);
		gameCanvas.SetActive(false);
		extraLifeCanvas.SetActive(false);

		isPlayerDied = true;

		FindObjectOfType<MusicManager>().Death();
	}

	public void Death()
	{
		if (tempScoreValue < timerScore)
		{
			// Each frame adds half the final value scaled by deltaTime, at least 1, so the
			// count-up takes about two seconds; the clamps below stop any overshoot.
			tempScoreValue += Mathf.Max(1, (int)((timerScore/2) * Time.deltaTime));
		}

		if (tempCoinValue < coin[0].coinValue)
		{
			tempCoinValue += Mathf.Max(1, (int)((coin[0].coinValue/2) * Time.deltaTime));
		}

		if (tempScoreValue > timerScore)
		{
			tempScoreValue = timerScore;
		}

		if (tempCoinValue > coin[0].coinValue)
		{
			tempCoinValue = coin[0].coinValue;
		}

			scoreValue.text = "" + tempScoreValue;
			coinValue.text = "" + tempCoinValue;
	}

	public void Play()
	{
		gameController.Restart();
	}

}

[System.Serializable]
public class Coin
{
	public TextMeshProUGUI coinText;
	public int coinValue;
}
