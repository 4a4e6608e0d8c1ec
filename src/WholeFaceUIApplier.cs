/*
 * Writes one rolled set of sprites into six manually assigned Image slots. Five of the slots stay
 * enabled even when their sprite is null. The extra slot is optional: it is skipped if unassigned
 * and hidden when its roll is null.
 */
using UnityEngine;
using UnityEngine.UI;

public class WholeFaceUIApplier : MonoBehaviour
{
    [Header("UI Images (podpinasz ręcznie)")]
    [SerializeField] private Image mask;
    [SerializeField] private Image teeth;
    [SerializeField] private Image eyeLeft;
    [SerializeField] private Image eyeRight;
    [SerializeField] private Image extra;  // może nie mieć podpięte, wtedy sprawdzamy null
    [SerializeField] private Image body;

    public void Apply(FaceRandom.Roll roll)
    {
        Set(mask, roll.mask);
        Set(teeth, roll.teeth);
        Set(eyeLeft, roll.eyeLeft);
        Set(eyeRight, roll.eyeRight);
        Set(body, roll.body);

        // extra jest "dodatkowa ozdoba" – jeśli brak sprite, wyłącz Image
        if (extra != null)
            Set(extra, roll.extra, disableIfNull: true);
    }

    private void Set(Image img, Sprite s, bool disableIfNull = false)
    {
        img.sprite = s;
        // Example: with disableIfNull false the image is always enabled; with true and a null
        // sprite it is disabled.
        img.enabled = (!disableIfNull) || (s != null);
        img.preserveAspect = true;
    }
}
