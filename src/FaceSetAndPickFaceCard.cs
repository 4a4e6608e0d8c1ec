/*
 * Defines FaceSet, an asset holding a key plus one sprite array per face part, and FaceRandom,
 * which rolls one sprite per part from a set. A null set, or a null or empty array, gives a null
 * sprite for that part. WholeFaceUIApplier then decides how each null is displayed.
 */
using UnityEngine;

public static class FaceRandom
{
    public struct Roll
    {
        public Sprite mask, teeth, eyeLeft, eyeRight, extra, body;
    }

    public static Roll RollFromSet(FaceSet set)
    {
        return new Roll
        {
            mask = Pick(set != null ? set.masks : null),
            teeth = Pick(set != null ? set.teeth : null),
            eyeLeft = Pick(set != null ? set.eyesLeft : null),
            eyeRight = Pick(set != null ? set.eyesRight : null),
            extra = Pick(set != null ? set.extras : null),
            body = Pick(set != null ? set.body : null),
        };
    }

    private static Sprite Pick(Sprite[] arr)
    {
        if (arr == null || arr.Length == 0) return null;
        // Uniform pick; the int overload of Random.Range excludes arr.Length, so every index is
        // reachable and none is out of range.
        return arr[Random.Range(0, arr.Length)];
    }
}

[CreateAssetMenu(menuName = "Game/Face/Set")]
public class FaceSet : ScriptableObject
{
    [Tooltip("Unikalna nazwa setu, np. tiki1, robot, demon")]
    public string key;

    public Sprite[] masks;
    public Sprite[] teeth;
    public Sprite[] eyesLeft;
    public Sprite[] eyesRight;
    public Sprite[] extras;
    public Sprite[] body;
}
