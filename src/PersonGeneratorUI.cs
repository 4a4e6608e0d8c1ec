using UnityEngine;

public class PersonGeneratorUI : MonoBehaviour
{
    [SerializeField] private FaceLibrary library;

    // wewnętrzne
    [SerializeField] private string setKey; // opcjonalnie ustaw w Inspectorze dla testu
    private WholeFaceUIApplier applier;

    public string SetKey => setKey;

    private void Awake()
    {
        // The applier is looked for on this object first, then in the children, inactive ones
        // included.
        applier = GetComponent<WholeFaceUIApplier>();
        if (applier == null) applier = GetComponentInChildren<WholeFaceUIApplier>(true);

        if (applier == null)
            Debug.LogError($"PersonGeneratorUI: brak WholeFaceUIApplier na '{name}'");
    }

    /// <summary>
    /// The forced key is stored, so a later call without arguments generates from the same set
    /// again.
    /// </summary>
    public void Generate(string forcedKey)
    {
        setKey = forcedKey;
        Generate();
    }


    public void Generate()
    {
        if (library == null || applier == null) return;

        FaceSet chosen;

        // 1) Jeśli ktoś już ustawił key (np. FaceCardRandomModel) i set istnieje -> używaj
        // 2) Jeśli nie -> losuj
        if (string.IsNullOrEmpty(setKey) || !library.TryGet(setKey, out chosen))
            chosen = library.PickRandomSet();

        var roll = FaceRandom.RollFromSet(chosen);
        applier.Apply(roll);
    }
}
