/*
 * Picks one of four manually assigned face models on a face card, activates only that model and
 * has its PersonGeneratorUI build a face from a library key. GenerateOne chooses the key at
 * random, and GenerateCertain uses today's mandatory mask. Library keys differ from mask names
 * only for the Hawaiian mask ("Hawajskie" against "Hawajska"). For that reason the value written
 * to FaceCardInfo.setKeyUsed is turned back into the MaskType name, so it can later be compared
 * with the mandatory mask.
 */
using UnityEngine;

public class FaceCardRandomModel : MonoBehaviour
{
    [Header("Modele (dzieci) – przypnij ręcznie")]
    [SerializeField] private GameObject tikiFaceGO;
    [SerializeField] private GameObject demonFaceGO;
    [SerializeField] private GameObject ciouFaceGO;
    [SerializeField] private GameObject muszlaFaceGO;

    /// <summary>
    /// These are the library keys used for random cards; like certain cards, they use "Hawajskie"
    /// for the Hawajska mask.
    /// </summary>
    private static readonly string[] libraryKeys = { "Ciou", "Hawajskie", "Muszla", "Demon" };

    public void GenerateOne()
    {
        // Random.Range with int arguments excludes the maximum, so each of the four keys is
        // equally likely.
        string libKey = libraryKeys[Random.Range(0, libraryKeys.Length)];
        GenerateFromLibraryKey(libKey);
    }

    public void GenerateCertain(GameManager.MaskType mandatoryMask)
    {
        // Example: MaskType.Hawajska becomes "Hawajskie", while MaskType.Demon stays "Demon".
        string libKey = mandatoryMask == GameManager.MaskType.Hawajska ? "Hawajskie" : mandatoryMask.ToString();
        GenerateFromLibraryKey(libKey);

        var info = GetComponent<FaceCardInfo>();
        // This write also runs when GenerateFromLibraryKey returned early because a model or
        // generator was missing, so the card still records the mandatory mask name.
        if (info != null) info.setKeyUsed = mandatoryMask.ToString(); // poprawny klucz
    }

    private void GenerateFromLibraryKey(string libKey)
    {
        GameObject picked = ModelForLibraryKey(libKey);
        // On a missing model nothing is activated or stored, and the previously active model stays
        // as it was.
        if (picked == null)
        {
            Debug.LogError("FaceCardRandomModel: brak podpiętego modelu dla libKey=" + libKey);
            return;
        }

        ActivateOnly(picked);

        var gen = picked.GetComponent<PersonGeneratorUI>();
        if (gen == null)
        {
            Debug.LogError($"FaceCardRandomModel: wybrany model '{picked.name}' nie ma PersonGeneratorUI!");
            return;
        }

        // The generator receives the library key, not the mask name; it falls back to a random set
        // if the library has no set with that key.
        gen.Generate(libKey);

        string setKeyToStore = (libKey == "Hawajskie") ? "Hawajska" : libKey;
        var info = GetComponent<FaceCardInfo>();
        if (info != null) info.setKeyUsed = setKeyToStore;
    }

    private GameObject ModelForLibraryKey(string libKey)
    {
        switch (libKey)
        {
            case "Ciou": return ciouFaceGO;
            case "Demon": return demonFaceGO;
            case "Muszla": return muszlaFaceGO;
            // Both spellings select the tiki model, so a mask name and a library key resolve to
            // the same model.
            case "Hawajska":
            case "Hawajskie": return tikiFaceGO;
            default: return null;
        }
    }

    private void ActivateOnly(GameObject picked)
    {
        // Each assigned model is active only if it is the picked one; unassigned models are
        // skipped.
        if (tikiFaceGO != null) tikiFaceGO.SetActive(picked == tikiFaceGO);
        if (demonFaceGO != null) demonFaceGO.SetActive(picked == demonFaceGO);
        if (ciouFaceGO != null) ciouFaceGO.SetActive(picked == ciouFaceGO);
        if (muszlaFaceGO != null) muszlaFaceGO.SetActive(picked == muszlaFaceGO);
    }
}
