using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Person's role, infection percent, job and items are rolled from personData; Generate clears
/// items first, so calling it again replaces them instead of adding to them.
/// </summary>
public class Person : MonoBehaviour
{
    [Header("Assigned in prefab")]
    public PersonData personData;  // data object for this person

    [Header("Maska")]
    public string maska;
    
    [Header("Generated at runtime")]
    public string role;            // generated role
    [Range(0,100)] public float infectionPercent; // generated percent
    public string job; // generated job/occupation (tylko dla roli "Pracownik"; inaczej "Brak")

    [Header("Items this person carries")]
    public List<string> items = new List<string>(); // MUST be public for Inventory to read

    [Header("Generation settings")]
    [Range(0,5)]   public int minItems = 0; // minimum items per person (range 0..5)
    [Range(0,5)]   public int maxItems = 2;         // maximum items per person (range 0..5)
    public bool autoGenerate = true; // generate in Awake if true

    [Header("UI Sprite (wygląd postaci na Canvasie)")]
    public Sprite uiSprite;

    private float Healty;
    // Event fired after generation
    public event System.Action<Person> OnGenerated;

    private void Awake()
    {
        if (autoGenerate) Generate();
    }

    /// <summary>
    /// Without personData every field is reset to the defaults and OnGenerated is not fired.
    /// </summary>
    public void Generate()
    {
        if (personData == null)
        {
            // fallback defaults
            role = "Unknown";
            infectionPercent = 0f;
            job = "Brak";
            items.Clear();
            return;
        }

        // ROLE
        if (personData.possibleRoles != null && personData.possibleRoles.Length > 0)
        {
            int roleIndex = Random.Range(0, personData.possibleRoles.Length);
            role = personData.possibleRoles[roleIndex];
        }
        else
        {
            role = "Unknown";
        }
        // PersonData possibleRoles drives role.
        // PersonData jobs overrides job ONLY for role == "Pracownik".
        Healty = Random.Range(0, 100);
        if (Healty<50)
        {
            //INFECTION PERCENT
            // use values from PersonData
            float minP = personData.minInfectionPercent;
            float maxP = personData.maxInfectionPercent;
            // clamp ordering
            if (maxP < minP)
            {
                // Swapping keeps the float Random.Range in order when the asset's min and max are
                // set backwards, for example 80 and 20 become 20 and 80.
                var tmp = maxP; maxP = minP; minP = tmp;
            }
            // The float overload includes both ends, so maxP itself can be rolled.
            infectionPercent = Random.Range(minP, maxP);
        }
        else
        {
            infectionPercent=0;
        }
        

        // JOB
        if (role == "Pracownik" && personData.jobs != null && personData.jobs.Length > 0)
        {
            int jobIndex = Random.Range(0, personData.jobs.Length);
            job = personData.jobs[jobIndex];
        }
        else
        {
            job = "Brak";
        }

        // ITEMS
        // Ensure sane bounds: swap min and max if they are in the wrong order.
        items.Clear();
        // Taking min and max covers inspector values set the wrong way round, for example minItems
        // 3 and maxItems 1 become the range 1..3.
        int minItemsClamped = Mathf.Min(minItems, maxItems);
        int maxItemsClamped = Mathf.Max(minItems, maxItems);

        // The int Random.Range excludes the max, so the +1 lets maxItems be reached, for example
        // 0..2 gives 0, 1 or 2 items.
        int targetCount = Random.Range(minItemsClamped, maxItemsClamped + 1); // inclusive max

        // If a pool is provided, pick from it; otherwise ignore.
        if (personData.item != null && personData.item.Length > 0)
        {
            // Picks are independent, so the same item can appear more than once.
            for (int i = 0; i < targetCount; i++)
            {
                int idx = Random.Range(0, personData.item.Length);
                items.Add(personData.item[idx]);
            }
        }

        // Listeners run after every field has been regenerated.
        OnGenerated?.Invoke(this);
    }
}
