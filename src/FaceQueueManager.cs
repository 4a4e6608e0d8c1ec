/*
 * Pools face-card objects and hands them out according to a plan for each day. The day plan is
 * built when GameManager raises its day-start event, or by a fallback in Start and GetNextFaceCard
 * when the day began before this component subscribed. Building the plan resizes the idle pool to
 * the number of people planned for the day and queues one entry per person, with
 * CertainPeopleToday of them marked certain and the order optionally shuffled. GetNextFaceCard
 * uses up one plan entry and one pooled card and tracks the card as in use until ReturnToPool puts
 * it back.
 */
using System.Collections.Generic;
using UnityEngine;

public class FaceQueueManager : MonoBehaviour
{
    [SerializeField] private GameObject faceCardPrefab;
    [SerializeField] private Transform poolParent;

    [Header("Plan: certain w losowych miejscach?")]
    [SerializeField] private bool shufflePlan = true;

    /// <summary>
    /// pool holds only inactive idle cards; inUse holds cards that have been handed out and not yet
    /// returned.
    /// </summary>
    private readonly Queue<GameObject> pool = new Queue<GameObject>();
    private readonly HashSet<GameObject> inUse = new HashSet<GameObject>();

    // plan dzienny: true = certain, false = random
    private struct PlanEntry
    {
        public bool isCertain;
    }

    private readonly Queue<PlanEntry> dayPlan = new Queue<PlanEntry>();

    private bool dayStartedReceived = false;

    private void OnEnable()
    {
        // The subscription only happens if the GameManager singleton already exists when this
        // component is enabled; otherwise only the fallback init can build the day.
        if (GameManager.I != null)
            GameManager.I.OnDayStarted += HandleDayStarted;
    }

    private void OnDisable()
    {
        if (GameManager.I != null)
            GameManager.I.OnDayStarted -= HandleDayStarted;
    }

    private void Start()
    {
        // Jeżeli ta kolejka jest w scenie, gdzie dzień został już wystartowany,
        // to wykonaj init awaryjny.
        TryInitIfDayAlreadyPrepared();
    }

    private void TryInitIfDayAlreadyPrepared()
    {
        if (GameManager.I == null) return;

        // Jeżeli GameManager już ma zaplanowane osoby (czyli StartDay było wywołane),
        // to zainicjuj plan/pool.
        if (!dayStartedReceived && GameManager.I.PeoplePlannedToday > 0)
        {
            HandleDayStarted(GameManager.I.CurrentDay);
        }
    }

    private void HandleDayStarted(int dayNumber)
    {
        dayStartedReceived = true;
        int total = GameManager.I.PeoplePlannedToday;
        // Clamped so the certain count can never exceed the total; for example, 3 random plus 1
        // certain gives total 4 and certain 1.
        int certainCount = Mathf.Clamp(GameManager.I.CertainPeopleToday, 0, total);

        // Only idle cards are counted, so with total 4 the pool ends up with 4 idle cards in
        // addition to any cards still in use.
        BuildPoolToExactSize(total);
        BuildDayPlan(total, certainCount);

        Debug.Log($"[FaceQueue] Day {dayNumber}: pool={total}, plan={total}, certain={certainCount}, shuffle={shufflePlan}, mandatory={GameManager.I.MandatoryMaskToday}");
    }

    private void BuildPoolToExactSize(int targetCount)
    {
        targetCount = Mathf.Max(0, targetCount);

        // zbierz istniejące obiekty puli
        var existing = new List<GameObject>(pool.Count);
        while (pool.Count > 0) existing.Add(pool.Dequeue());

        // jeżeli za dużo -> usuń nadmiar (ale NIE ruszaj inUse)
        while (existing.Count > targetCount)
        {
            var go = existing[existing.Count - 1];
            existing.RemoveAt(existing.Count - 1);

            if (go != null && !inUse.Contains(go))
                Destroy(go);
        }

        // jeżeli za mało -> doinstaluj
        while (existing.Count < targetCount)
        {
            var go = Instantiate(faceCardPrefab, poolParent);
            go.SetActive(false);
            existing.Add(go);
        }

        // wrzuć wszystkie do queue
        foreach (var go in existing)
        {
            if (go == null) continue;
            // Existing idle cards are also reparented and deactivated, so every queued card starts
            // from the same state.
            go.transform.SetParent(poolParent, false);
            go.SetActive(false);
            pool.Enqueue(go);
        }
    }

    private void BuildDayPlan(int totalPeople, int certainCount)
    {
        dayPlan.Clear();

        totalPeople = Mathf.Max(0, totalPeople);
        certainCount = Mathf.Clamp(certainCount, 0, totalPeople);

        // Lista planu w kolejności generowania:
        // certain na początku, potem random; opcjonalnie przetasowane
        var list = new List<bool>(totalPeople);

        // certain na start
        for (int i = 0; i < certainCount; i++) list.Add(true);

        // reszta random
        for (int i = certainCount; i < totalPeople; i++) list.Add(false);

        // shuffle (jeśli chcesz)
        if (shufflePlan) Shuffle(list);

        // wrzuć w queue
        for (int i = 0; i < list.Count; i++)
            dayPlan.Enqueue(new PlanEntry { isCertain = list[i] });
    }
    private void Shuffle(List<bool> list)
    {
        // Fisher–Yates shuffle: each position i swaps with a random j in 0..i, because the int
        // overload of Random.Range excludes i + 1.
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            (list[i], list[j]) = (list[j], list[i]);
        }
    }

    public GameObject GetNextFaceCard()
    {
        // awaryjny init — gdyby HandleDayStarted nie odpaliło
        if (!dayStartedReceived) TryInitIfDayAlreadyPrepared();

        // Once every planned person has been handed out, further requests get null until the next
        // day plan is built.
        if (dayPlan.Count == 0)
        {
            Debug.LogWarning("FaceQueueManager: dayPlan empty -> brak kolejnych osób w planie.");
            return null;
        }

        // jeżeli pula pusta (awaryjnie) - dogeneruj 1 instancję
        if (pool.Count == 0)
        {
            var go = Instantiate(faceCardPrefab, poolParent);
            go.SetActive(false);
            pool.Enqueue(go);
        }

        var entry = dayPlan.Dequeue();
        var card = pool.Dequeue();

        inUse.Add(card);
        card.SetActive(true);

        var faceModel = card.GetComponent<FaceCardRandomModel>();
        if (faceModel == null)
        {
            Debug.LogError("FaceQueueManager: prefab nie ma FaceCardRandomModel!");
            // The card is still returned active and marked in use, but no face has been generated
            // on it.
            return card;
        }

        if (entry.isCertain)
        {
            // wymusza dzisiejszą obowiązkową maskę
            faceModel.GenerateCertain(GameManager.I.MandatoryMaskToday);
        }
        else
        {
            // losowa maska z FaceCardRandomModel
            faceModel.GenerateOne();
        }

        return card;
    }

    /// <summary>
    /// Reparenting under poolParent takes the card back out from under the character image where
    /// ShowFaceCard placed it.
    /// </summary>
    public void ReturnToPool(GameObject cardGO)
    {
        if (cardGO == null) return;
        inUse.Remove(cardGO);
        cardGO.SetActive(false);
        cardGO.transform.SetParent(poolParent, false);
        pool.Enqueue(cardGO);
    }
}
