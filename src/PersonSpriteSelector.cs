/*
 * Links a Person to a pooled face card. RandomizeAndApply regenerates the person's data and then
 * calls ApplyFaceCard. ApplyFaceCard returns any previous card, takes the next card from the
 * queue, copies the card's stored mask name into Person.maska and hands the card's transform to
 * CharacterUIController for display. The card is returned to the pool when this component is
 * destroyed.
 */
using UnityEngine;

public class PersonSpriteSelector : MonoBehaviour
{
    [Header("Refs")]
    [SerializeField] private FaceQueueManager faceQueue;
    [SerializeField] private CharacterUIController ui;

    private Person person;
    private GameObject currentFaceCard;

    private void Awake()
    {
        person = GetComponent<Person>();

        // The scene search only runs for references not assigned in the Inspector.
        if (faceQueue == null) faceQueue = Object.FindFirstObjectByType<FaceQueueManager>();
        if (ui == null) ui = Object.FindFirstObjectByType<CharacterUIController>();
    }

    public void RandomizeAndApply()
    {
        if (person == null) person = GetComponent<Person>();
        if (person == null) return;

        // generuje rolę, infekcję i przedmioty osoby
        person.Generate();

        ApplyFaceCard();
    }

    public void ApplyFaceCard()
    {
        if (faceQueue == null || ui == null)
        {
            Debug.LogError("PersonSpriteSelector: brak faceQueue albo ui!");
            return;
        }

        // oddaj poprzednią kartę do poola
        if (currentFaceCard != null)
        {
            // The old card goes back to the pool before the new one is requested, so the pool can
            // hand it out again.
            faceQueue.ReturnToPool(currentFaceCard);
            currentFaceCard = null;
        }

        // weź nową kartę (queue już losuje sety i generuje twarz)
        currentFaceCard = faceQueue.GetNextFaceCard();
        if (currentFaceCard == null)
        {
            Debug.LogError("PersonSpriteSelector: kolejka zwróciła null!");
            return;
        }

        // Reads the name stored by FaceCardRandomModel, such as "Hawajska" rather than the library
        // key "Hawajskie"; DecisionManager and GameManager compare this value with the mandatory
        // mask.
        person.maska = currentFaceCard.GetComponent<FaceCardInfo>().setKeyUsed;
        currentFaceCard.SetActive(true);
        ui.ShowFaceCard(currentFaceCard.transform);
    }

    private void OnDestroy()
    {
        if (currentFaceCard != null && faceQueue != null)
        {
            // Without this, a destroyed person's card would stay marked in use and parented under
            // the character image.
            faceQueue.ReturnToPool(currentFaceCard);
            currentFaceCard = null;
        }
    }
}
