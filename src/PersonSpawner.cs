using System.Collections;
using UnityEngine;

/// <summary>
/// PersonSpawner starts the first day and brings the day's people to the door one at a time; after
/// the day's planned people it asks GameManager for the next day.
/// </summary>
public class PersonSpawner : MonoBehaviour
{
    [SerializeField] private GameObject personPrefab;
    [SerializeField] private Transform personParent;

    private GameObject currentPerson;
    private int handledToday;

    private void Start()
    {
        GameManager.I.OnDayStarted += HandleDayStarted;
        GameManager.I.StartDay(GameManager.I.CurrentDay);
    }

    private void OnDestroy()
    {
        if (GameManager.I != null)
            GameManager.I.OnDayStarted -= HandleDayStarted;
    }

    private void HandleDayStarted(int dayNumber)
    {
        handledToday = 0;
        Spawn();
    }

    private void Spawn()
    {
        currentPerson = Instantiate(personPrefab, personParent);
        currentPerson.GetComponent<PersonSpriteSelector>().RandomizeAndApply();
    }

    public Person GetCurrentPerson()
    {
        return currentPerson != null ? currentPerson.GetComponent<Person>() : null;
    }

    public void DestroyCurrentAndRespawnIfYes()
    {
        DestroyCurrentAndRespawn();
    }

    public void DestroyCurrentAndRespawnIfNo()
    {
        DestroyCurrentAndRespawn();
    }

    private void DestroyCurrentAndRespawn()
    {
        if (currentPerson == null) return;

        Destroy(currentPerson);
        currentPerson = null;
        handledToday++;

        if (handledToday >= GameManager.I.PeoplePlannedToday)
            GameManager.I.EndDayAndAdvance();
        else
            StartCoroutine(SpawnNextFrame());
    }

    /// <summary>
    /// The next person comes a frame later, once the old person's OnDestroy has given its card back
    /// to the pool; ShowFaceCard destroys whatever is still under the image.
    /// </summary>
    private IEnumerator SpawnNextFrame()
    {
        yield return null;
        Spawn();
    }
}
