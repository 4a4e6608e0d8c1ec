/*
 * Drives one UI Image that either shows a portrait sprite or hosts a face-card hierarchy. Awake
 * fills in a missing canvas from the parent Canvas and a missing camera from Camera.main, then
 * hides the image. After that a caller either assigns a sprite directly or moves a face-card root
 * under the image, which first destroys every child the image already had.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterUIController : MonoBehaviour
{
    [Header("Refs")]
    public Canvas canvas;                      // WorldSpaceCanvas
    public Camera worldCamera;                 // main camera
    public Image characterImage;               // UI Image target

    void Awake()
    {
        if (canvas == null) canvas = GetComponentInParent<Canvas>();
        if (worldCamera == null) worldCamera = Camera.main;

        // Hide only disables the Image component, not its GameObject, so child objects such as a
        // face card stay visible.
        Hide();
    }

    public void SetPortraitOverride(Sprite sprite)
    {
        if (characterImage == null) return;

        characterImage.sprite = sprite;
        characterImage.enabled = true;
        characterImage.color = Color.white;
        characterImage.preserveAspect = true;
        characterImage.gameObject.SetActive(true);
    }

    public void Hide()
    {
        if (characterImage == null) return;
        characterImage.enabled = false;
    }

    public void ShowFaceCard(Transform faceCardRoot)
    {
        if (characterImage == null || faceCardRoot == null) return;

        // Clears every existing child, a previous face card included, so only the new card remains
        // under the image.
        for (int i = characterImage.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(characterImage.transform.GetChild(i).gameObject);
        }

        // worldPositionStays is false, so the card takes on the image's local space; the resets
        // below then center it at unit scale with no rotation.
        faceCardRoot.SetParent(characterImage.transform, false);
        if (faceCardRoot is RectTransform rt)
        {
            rt.anchoredPosition = Vector2.zero;
            rt.localScale = Vector3.one;
            rt.localRotation = Quaternion.identity;
        }
    }
}
