using UnityEngine;

/// <summary>
/// A role and job are free strings; only the value "Pracownik" makes Person draw a job from jobs.
/// </summary>
[CreateAssetMenu(menuName = "Game/Person Data", fileName = "NewPersonData")]
public class PersonData : ScriptableObject
{
    [Header("Possible roles")]
    public string[] possibleRoles;   // e.g. {"Urząd miasta","Biznesmen","Student"}

    [Header("Infection range")]
    [Range(0,100)]
    public float minInfectionPercent = 0f;
    [Range(0,100)]
    public float maxInfectionPercent = 100f;

    [Header("Job")]
    // If non-empty, used to pick the job for "Pracownik"
    public string[] jobs;

    [Header("Item")]
    public string[] item;

    [Header("Maska")]
    public string[] maska;

    
}
