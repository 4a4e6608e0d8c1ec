/*
 * A persistent singleton that holds run state: global health, cash, the day number, today's people
 * counts, the mandatory mask, and the mistake and acceptance counters. StartDay rolls the counts
 * and the mask, resets the daily counters, and raises OnDayStarted before OnStateChanged.
 * EndDayAndAdvance raises OnDayEnded, waits in real time and then starts the next day, with a flag
 * that blocks overlapping transitions. Exceeding the daily mistake limit, or health reaching zero,
 * triggers game over by loading EndScene. Each state change raises OnStateChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy only if it still points at this instance.
    /// </summary>
    public static GameManager I { get; private set; }

    // --- runtime getters ---
    public float Health { get; private set; }
    public int RandomPeopleToday { get; private set; }   // losowi (standardowi)
    public int CertainPeopleToday { get; private set; }  // pewni (z obowiązkową maską)
    public int PeoplePlannedToday { get; private set; }  // łącznie dzisiaj

    public MaskType MandatoryMaskToday { get; private set; }
    public int CurrentDay { get; private set; }
    public int Cash { get; private set; }

    public int MistakesToday { get; private set; }
    public int AcceptedToday { get; private set; }        // osoby zaakceptowane dzisiaj (ogółem)
    public int AcceptedWithMandatoryMaskToday { get; private set; } // zaakceptowane z obowiązkową maską
    public int AllowedMistakesPerDay => allowedMistakesPerDay;

    /// <summary>
    /// The enum names double as string keys and are compared with Person.maska and
    /// FaceCardInfo.setKeyUsed through ToString.
    /// </summary>
    public enum MaskType { Muszla, Hawajska, Ciou, Demon }

    // ---------- INSPECTOR SETUP: DAY / PEOPLE ----------
    [Header("Day / People setup")]
    [SerializeField] private int startingDay = 1;

    // UWAGA: to jest min/max z Inspectora
    [Tooltip("Losowi dzisiaj: min")]
    [SerializeField] private int minRandomPeoplePerDay = 2;
    [Tooltip("Losowi dzisiaj: max")]
    [SerializeField] private int maxRandomPeoplePerDay = 4;

    [Tooltip("Pewni dzisiaj: min")]
    [SerializeField] private int minCertainPeoplePerDay = 1;
    [Tooltip("Pewni dzisiaj: max")]
    [SerializeField] private int maxCertainPeoplePerDay = 2;

    // ---------- INSPECTOR SETUP: ECONOMY ----------
    [Header("Money / Economy")]
    [SerializeField] private int startingCash = 100;
    [SerializeField] private int dailyFixedCost = 25;

    // ---------- INSPECTOR SETUP: MISTAKES ----------
    [Header("Mistakes / Failure")]
    [Tooltip("Limit 'zwykłych błędów' na dzień.")]
    [SerializeField] private int allowedMistakesPerDay = 2;

    // ---------- INSPECTOR SETUP: GLOBAL HEALTH ----------
    [Header("Health (global)")]
    [SerializeField] private float startingHealth = 100f;

    // ---------- DAY TRANSITION (delay) ----------
    [Header("Day transition")]
    [SerializeField] private float dayTransitionDelaySeconds = 3f;

    public List<string> GlobalGoals { get; private set; } = new List<string>();

    // --- events ---
    public event Action OnStateChanged;
    public event Action<string> OnGameOver;

    public event Action<int> OnDayStarted;
    public event Action<int> OnDayEnded;

    private bool isDayTransitioning = false;

    private void Awake()
    {
        // A second instance destroys its own object and returns before ResetWholeRun, so the first
        // instance keeps its state across scene loads.
        if (I != null && I != this)
        {
            Destroy(gameObject);
            return;
        }

        I = this;
        DontDestroyOnLoad(gameObject);

        // StartDay is not called here, so the people counts stay at zero until something starts a
        // day.
        ResetWholeRun();
    }
    private void OnDestroy()
    {
        if (I == this) I = null;
    }

    // -----------------------
    // PUBLIC ACTIONS
    // -----------------------

    public void StartDay(int dayNumber)
    {
        // Any day number below 1 is raised to 1.
        CurrentDay = Mathf.Max(1, dayNumber);

        // dzienna pula osób (min/max z inspectora)
        RandomPeopleToday = UnityEngine.Random.Range(minRandomPeoplePerDay, maxRandomPeoplePerDay + 1);
        CertainPeopleToday = UnityEngine.Random.Range(minCertainPeoplePerDay, maxCertainPeoplePerDay + 1);
        // Guards against negative minimums set in the Inspector.
        RandomPeopleToday = Mathf.Max(0, RandomPeopleToday);
        CertainPeopleToday = Mathf.Max(0, CertainPeopleToday);

        PeoplePlannedToday = RandomPeopleToday + CertainPeopleToday;

        // reset licznika dnia
        MistakesToday = 0;

        // reset potwierdzonych akceptacji dnia
        AcceptedToday = 0;
        AcceptedWithMandatoryMaskToday = 0;

        MandatoryMaskToday = GetRandomMaskForDay();

        // Listeners such as FaceQueueManager read the new counts and mask inside this event, so
        // all of them must be set before it fires.
        OnDayStarted?.Invoke(CurrentDay);
        FireStateChanged();
    }

    public void EndDayAndAdvance()
    {
        // Repeated calls during the delay are ignored until the next day has started.
        if (isDayTransitioning) return;
        StartCoroutine(EndDayAndAdvanceRoutine());
    }

    public void RegisterMistake(string reason = "Błąd")
    {
        MistakesToday++;
        FireStateChanged();

        // Uses a strict comparison: with the default limit of 2, the third mistake of the day ends
        // the game.
        if (MistakesToday > allowedMistakesPerDay)
        {
            TriggerGameOver("Przekroczono limit błędów dziennych. Powód: " + reason);
        }
    }

    // rejestr akceptacji (wywoływane tylko przez YES)
    public void RegisterAccepted(string personMaskKey)
    {
        AcceptedToday++;

        string required = MandatoryMaskToday.ToString();
        // Only exact, non-empty matches with the enum name count; for example, "Hawajskie" would
        // not match "Hawajska".
        if (!string.IsNullOrEmpty(personMaskKey) && personMaskKey == required)
        {
            AcceptedWithMandatoryMaskToday++;
        }

        FireStateChanged();
    }

    // zdrowie leci GLOBALNIE za zakażenie (0–100 w dół)
    public void ApplyInfectionDamage(float infectionPercent, string source = "Person")
    {
        // Damage is limited to 0–100 per call; for example, health 100 with infection 35 drops to
        // 65, and infection 150 deals 100 and ends the game.
        float dmg = Mathf.Clamp(infectionPercent, 0f, 100f);
        Health = Mathf.Clamp(Health - dmg, 0f, 100f);

        FireStateChanged();

        if (Health <= 0f)
        {
            TriggerGameOver("Przegrałeś: zdrowie spadło do 0% (zakażenie).");
        }
    }

    public void ResetWholeRun()
    {
        // reset praktycznie wszystkiego do "startu gry"
        Health = startingHealth;
        Cash = startingCash;

        // StartDay later raises a startingDay below 1 to 1 when it is passed in.
        CurrentDay = startingDay;

        // Te właściwie zostaną nadpisane w StartDay,
        // ale czyścimy dla spójności.
        RandomPeopleToday = 0;
        CertainPeopleToday = 0;
        PeoplePlannedToday = 0;

        MistakesToday = 0;
        AcceptedToday = 0;
        AcceptedWithMandatoryMaskToday = 0;

        GlobalGoals.Clear();

        FireStateChanged();
    }

    // -----------------------
    // INTERNAL
    // -----------------------

    private MaskType GetRandomMaskForDay()
    {
        MaskType[] masks =
        {
            MaskType.Muszla,
            MaskType.Hawajska,
            MaskType.Ciou,
            MaskType.Demon
        };

        return masks[UnityEngine.Random.Range(0, masks.Length)];
    }

    private IEnumerator EndDayAndAdvanceRoutine()
    {
        isDayTransitioning = true;

        // OnDayEnded fires immediately, while CurrentDay still holds the ending day.
        OnDayEnded?.Invoke(CurrentDay);
        FireStateChanged();

        // WaitForSecondsRealtime ignores timeScale, so the delay lasts the same real time
        // regardless of its value.
        Time.timeScale = 1f;
        yield return new WaitForSecondsRealtime(dayTransitionDelaySeconds);

        StartDay(CurrentDay + 1);

        isDayTransitioning = false;
    }

    private void TriggerGameOver(string reason)
    {
        Debug.Log("PRZEGRAŁEŚ:");
        Time.timeScale = 1f;
        // LoadScene finishes on a later frame, so OnGameOver listeners still run in the current
        // scene, and this object carries its state into EndScene.
        SceneManager.LoadScene("EndScene");
        OnGameOver?.Invoke(reason);
    }

    private void FireStateChanged()
    {       
        OnStateChanged?.Invoke();
    }
}
