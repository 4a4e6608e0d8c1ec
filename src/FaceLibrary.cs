/*
 * A ScriptableObject that holds the face sets, with lookup by exact key and a uniform random pick.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Face/Library")]
public class FaceLibrary : ScriptableObject
{
    // jedyna lista setów
    public List<FaceSet> sets = new List<FaceSet>();

    // pomocnicze (generator może z tego korzystać)
    public bool TryGet(string key, out FaceSet set)
    {
        set = null;
        // Null or blank keys fail with set left null. Null entries are skipped, and when keys are
        // duplicated the first match wins.
        if (string.IsNullOrWhiteSpace(key)) return false;

        for (int i = 0; i < sets.Count; i++)
        {
            var s = sets[i];
            if (s != null && s.key == key)
            {
                set = s;
                return true;
            }
        }
        return false;
    }

    public FaceSet PickRandomSet()
    {
        // Returns null for an empty list; if the list contains a null entry, that null can be
        // picked.
        if (sets == null || sets.Count == 0) return null;
        return sets[Random.Range(0, sets.Count)];
    }
}
