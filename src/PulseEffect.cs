using UnityEngine;
using UnityEngine.UI;

public class PulseEffect : MonoBehaviour
{
    [Header("Settings")]
    [Tooltip("Obiekt Image, który ma mrugać")]
    public Image glowImage;
    
    [Tooltip("Bazowy kolor podświetlenia (jego Alpha zostanie nadpisana)")]
    public Color glowColor = Color.yellow;

    [Tooltip("Czas trwania jednego cyklu (od 0 do max i z powrotem do 0)")]
    public float cycleDuration = 2.0f;

    [Header("Intensity")]
    [Tooltip("Maksymalna widoczność (0.0 = niewidoczne, 1.0 = pełne, 0.21 = ok. 55/255)")]
    [Range(0f, 1f)]
    public float maxAlpha = 0.21f; // 21% -> około 55 na 255

    private bool isActive = false;
    private float timer = 0f;

    void Start()
    {
        // Całkowicie wyzeruj obrazek na starcie
        SetAlpha(0f);
        
        // Obrazek powinien pulsować od razu po rozpoczęciu gry.
        StartPulsing();
    }

    void Update()
    {
        if (!isActive || glowImage == null) return;

        timer += Time.deltaTime;
        
        // Funkcja PingPong odbija wartość na boki.
        // Przekazując jako max wartość (czas całego cyklu / 2), 
        // otrzymamy czas na jedną stronę (od 0 do cycleDuration/2)
        float halfCycle = cycleDuration / 2f;
        
        // Oblicz płynną wartość w przedziale od 0 do maxAlpha
        float currentAlpha = Mathf.PingPong(timer, halfCycle) / halfCycle * maxAlpha;
        
        // With cycleDuration 2 and maxAlpha 0.21, alpha rises from 0 at timer 0 to 0.21 at timer 1
        // and back to 0 at timer 2. cycleDuration must stay above zero because it is divided by.
        SetAlpha(currentAlpha);
    }

    private void SetAlpha(float alphaVal)
    {
        if (glowImage != null)
        {
            // RGB always comes from glowColor; its own alpha is replaced.
            Color c = glowColor;
            c.a = alphaVal;
            glowImage.color = c;
        }
    }

    // Funkcje, które możesz wywołać z innych skryptów gry
    public void StartPulsing()
    {
        isActive = true;
        // Zeroing the timer makes every restart begin from transparent, not mid-cycle.
        timer = 0f;
    }

    public void StopPulsing()
    {
        isActive = false;
        SetAlpha(0f); // Zeruj kiedy przestajemy (opcjonalne)
    }
}
