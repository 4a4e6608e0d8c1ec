/*
 * Handles the accept and reject buttons for the person the spawner is currently showing. Yes
 * records the acceptance with GameManager, applies the person's infection as global health damage
 * and gives the person's items to the inventory. No counts a mistake only when the rejected person
 * wears today's mandatory mask. Both then hand control back to the spawner to replace the person.
 */
using UnityEngine;

public class DecisionManager : MonoBehaviour
{
    public PersonSpawner spawner;

    public void OnYes()
    {
        var p = spawner.GetCurrentPerson();
        if (p != null)
        {
            // tu jest reakcja na "przyjęcie" osoby
            if (GameManager.I != null)
            {
                GameManager.I.RegisterAccepted(p.maska);
                // zdrowie GLOBALNIE spada za zakażoną osobę
                GameManager.I.ApplyInfectionDamage(p.infectionPercent, "Person");
            }

            if (Inventory.Instance != null)
                Inventory.Instance.AddItems(p.items);
        }

        spawner.DestroyCurrentAndRespawnIfYes();
    }

    public void OnNo()
    {
        var p = spawner.GetCurrentPerson();
        if (p != null && GameManager.I != null)
        {
            // błąd jeżeli odrzucasz osobę w dobrej masce
            string required = GameManager.I.MandatoryMaskToday.ToString();
            // maska holds the name stored on the face card, such as "Hawajska", so it compares
            // directly with the MaskType name produced by ToString.
            if (p.maska == required)
            {
                GameManager.I.RegisterMistake("Odrzucono osobę w dobrej masce");
            }
        }

        spawner.DestroyCurrentAndRespawnIfNo();
    }
}
