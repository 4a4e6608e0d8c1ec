using UnityEngine;

/// <summary>
/// Sits on the face-card prefab's root; FaceCardRandomModel stores here the key of the set it used.
/// </summary>
public class FaceCardInfo : MonoBehaviour
{
    public string setKeyUsed;
}
