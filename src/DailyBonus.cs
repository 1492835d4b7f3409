/*
 * Runs a daily reward cycle over day indices 0 to 6 shown as a row of toggles. Each frame Update
 * compares the clock with expiryTime. Once it has passed, Update highlights the slot being
 * claimed, advances currentDay and shows the claim button; otherwise it shows a countdown.
 * ScheduleTimer pays the coins for the slot Update stored in m_claim, moves expiryTime one day
 * ahead and writes the state to a binary file in persistent data. Start reads that file through
 * LoadData, and SaveData and LoadData must write and read the fields in the same order.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

using System.IO;

public class DailyBonus : MonoBehaviour
{
	/// <summary>
	/// Moment the next reward becomes claimable. It stays at DateTime.MinValue when no valid save
	/// was loaded, so Update treats the reward as ready at once.
	/// </summary>
	private DateTime expiryTime;
	private double timer;
	/// <summary>
	/// Set once a reward has been claimed and a countdown is running; Update only shows the
	/// countdown while it is true.
	/// </summary>
	public bool startCounter;
	/// <summary>
	/// Index of the toggle to highlight next. Update raises it by one per ready reward and caps it
	/// at 6, and LoadData can reset it to 0.
	/// </summary>
	public int currentDay;
    /// <summary>
    /// Needs at least seven entries because currentDay reaches 6, and the toggles must belong to a
    /// ToggleGroup because their group is used directly.
    /// </summary>
    public Toggle[] Days;
    /// <summary>
    /// Latches the ready branch of Update so it runs once per expiry instead of every frame; the
    /// countdown branch clears it again.
    /// </summary>
    bool once = false;

    public DailyBonusFile RetreivedDailyBonus;

    public bool didClaim;
    public Text TimeText;
    public bool TimeRemaining;

    [SerializeField]
    private Button ClaimButton;
    [SerializeField]
    private Button BackButton;

    /// <summary>
    /// Coin amount per day index, read at m_claim; since m_claim reaches 6, it needs at least seven
    /// entries.
    /// </summary>
    [SerializeField]
    private List<int> m_dailyCoins;

    /// <summary>
    /// Day index paid by ScheduleTimer; it is 0 until Update first finds the reward ready.
    /// </summary>
    private int m_claim;

    void Start()
    {
        TimeText.text = string.Empty;

        // Without a save the counter stays off and expiryTime keeps its default, so the first
        // Update offers a reward.
        if (File.Exists(Application.persistentDataPath + "/DailyBonus.belmerex"))
        {
            LoadData();
        }
        else
        {
            startCounter = false;
            TimeRemaining = false;
        }

        once = false;
        // Hide "CLAIM" button on start.
        ClaimButton.interactable = false;
        ClaimButton.GetComponentInChildren<Text>(true).color = ClaimButton.colors.disabledColor;
        ClaimButton.gameObject.SetActive(false);
        BackButton.gameObject.SetActive(true);
    }

    void Update()
    {
        if(DateTime.Now > expiryTime)
        {
            if(!once)
            {
                // On the first game launch, a ready reward opens the bonus screen automatically;
                // the flag is cleared so this happens only once.
                if (GameConfig.Instance.IsFirstTimeGameOpened)
                {
                    Mainmenu.Instance.SelectAction("DailyBonus");
                    GameConfig.Instance.IsFirstTimeGameOpened = false;
                }

                Debug.Log("You reward is ready");

                TimeText.text = string.Empty;

                didClaim = false;
                // All toggles are cleared and only the one at currentDay is switched on before
                // currentDay moves on, so the highlighted toggle is the slot about to be paid.
                for (int i = 0; i < Days.Length; i++)
                {
                    Days[i].isOn = false;
                }
                Days[currentDay].group.SetAllTogglesOff();
                Days[currentDay].isOn = true;

                // Example: currentDay 2 becomes 3 and m_claim becomes 2, so index 2 is paid. At
                // currentDay 6 both stay at 6, so the last slot repeats on every later claim.
                if (currentDay < 6)
                {
                    currentDay++;
                    m_claim = currentDay - 1;
                }
                else
                {
                    currentDay = 6;
                    m_claim = 6;
                }

                once = true;


                // If "CLAIM" time, enable "CLAIM" button.
                ClaimButton.interactable = true;
                ClaimButton.GetComponentInChildren<Text>(true).color = ClaimButton.colors.normalColor;
                ClaimButton.gameObject.SetActive(true);
                BackButton.gameObject.SetActive(false);
            }
        }
        else if(startCounter)
        {
            // A running countdown means no fresh reward, so the automatic opening in the ready
            // branch is suppressed. once is cleared so the ready branch fires again after expiry.
            GameConfig.Instance.IsFirstTimeGameOpened = false;
            once = false;
            // Example: 1.5 hours left is shown as "01:30:00". Only Hours, Minutes and Seconds are
            // shown, against the one-day wait that ScheduleTimer sets.
            timer = (expiryTime - DateTime.Now).TotalHours;
            TimeSpan time = TimeSpan.FromHours(timer);

            string strRemainingTime = string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
            TimeText.text = "Time Remaining : " + strRemainingTime;

            // If "CLAIM" time not reached, disable "CLAIM" button.
            ClaimButton.interactable = false;
            ClaimButton.GetComponentInChildren<Text>(true).color = ClaimButton.colors.disabledColor;
            ClaimButton.gameObject.SetActive(false);
            BackButton.gameObject.SetActive(true);
        }
	}

    /// <summary>
    /// Credits the coins for m_claim, saves the game config, starts a one-day countdown and writes
    /// the bonus file. Setting startCounter makes the next Update show the countdown instead of the
    /// claim button.
    /// </summary>
    public void ScheduleTimer()
    {
		GameConfig.Instance.IncreaseCurrentCoins(m_dailyCoins[m_claim]);
        GameConfig.Instance.RequestToSaveFile();

        expiryTime = DateTime.Now.AddDays(1.0);
        didClaim = true;
        startCounter = true;

        TimeRemaining = true;

        // Clears the whole group through the toggle at currentDay, which shares the group with the
        // toggle switched on next.
        Days[currentDay].group.SetAllTogglesOff();

        // Marks the day just paid, which Update recorded in m_claim.
        Days[m_claim].isOn = true;

        SaveData();
    }

    public void SaveData()
    {
        // File.Create replaces any earlier save.
        FileStream file = File.Create(Application.persistentDataPath + "/DailyBonus.belmerex");
        BinaryWriter writer = new BinaryWriter(file);

        DailyBonusFile data = new DailyBonusFile();
        data.expiryTime = expiryTime;
        data.currentDay = currentDay;
        data.didClaim = didClaim;
        data.startCounter = startCounter;
        data.TimeRemaining = TimeRemaining;

        // The header string lets LoadData reject a file of another shape; ToBinary keeps the
        // DateTime kind along with its ticks.
        writer.Write("DailyBonus");
        writer.Write(data.expiryTime.ToBinary());
        writer.Write(data.currentDay);
        writer.Write(data.didClaim);
        writer.Write(data.startCounter);
        writer.Write(data.TimeRemaining);
        writer.Close();
    }

    /// <summary>
    /// Reads the save written by SaveData. A read failure, wrong header or out-of-range day leaves
    /// the counter off and the other fields untouched, so the reward is offered at once.
    /// </summary>
    public void LoadData()
    {
        FileStream file = File.Open(Application.persistentDataPath + "/DailyBonus.belmerex", FileMode.Open);
        BinaryReader reader = new BinaryReader(file);

        DailyBonusFile data = new DailyBonusFile();
        bool isValid = false;
        try
        {
            // A short or damaged file throws while being read and lands in the catch below.
            if (reader.ReadString() == "DailyBonus")
            {
                data.expiryTime = DateTime.FromBinary(reader.ReadInt64());
                data.currentDay = reader.ReadInt32();
                data.didClaim = reader.ReadBoolean();
                data.startCounter = reader.ReadBoolean();
                data.TimeRemaining = reader.ReadBoolean();
                // currentDay later indexes Days, so a stored value outside the array rejects the
                // whole file.
                isValid = data.currentDay >= 0 && data.currentDay < Days.Length;
            }
        }
        catch (Exception)
        {
            isValid = false;
        }
        reader.Close();

        if (!isValid)
        {
            startCounter = false;
            TimeRemaining = false;
            return;
        }

        RetreivedDailyBonus = data;

        currentDay = RetreivedDailyBonus.currentDay;
        expiryTime = RetreivedDailyBonus.expiryTime;
        didClaim = RetreivedDailyBonus.didClaim;
        startCounter = RetreivedDailyBonus.startCounter;
        TimeRemaining = RetreivedDailyBonus.TimeRemaining;

        // Ticks of 0 mean no expiry was ever stored, so the reset check is skipped.
        if (expiryTime.Ticks > 0)
        {
            // The streak resets only after a full extra day. With expiry at hour 24 after a claim,
            // reopening at hour 49 sets currentDay to 0, while hour 47 keeps it.
            if (DateTime.Now > expiryTime.AddDays(1.0))   // Expired
            {
                Debug.Log("Daily Bonus Expired");
                currentDay = 0;
            }
        }

        // Shows the last claimed slot, one before currentDay, or the first slot when currentDay is
        // 0.
        Days[currentDay].group.SetAllTogglesOff();

        if (currentDay > 0)
        {
            Days[currentDay - 1].isOn = true;
        }
        else
        {
            Days[currentDay].isOn = true;
        }
        Debug.Log("LastDay: " + expiryTime);
        Debug.Log("CurrDay: " + DateTime.Now.ToString());
    }
}

/// <summary>
/// Plain holder for the saved fields; SaveData and LoadData copy them one by one through
/// BinaryWriter and BinaryReader.
/// </summary>
[Serializable]
public class DailyBonusFile
{
    public DateTime expiryTime;
    public int currentDay;
    public bool didClaim;
    public bool startCounter;
    public bool TimeRemaining;
}
