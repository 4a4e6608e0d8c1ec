using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ShutterManager : MonoBehaviour
{
    [Header("Elementy UI")]
    [Tooltip("Przeciągnij tu obiekt UI_Shutter (ten z obrazkiem rolety)")]
    public RectTransform shutterRect;
    
    [Header("Ustawienia Animacji")]
    [Tooltip("Ile sekund ma trwać opadanie rolety")]
    public float dropDuration = 2.0f;
    
    [Tooltip("Wysokość rolety po pełnym zamknięciu (sprawdź wysokość okna w Canvasie)")]
    public float targetHeight = 450.0f;
    
    [Header("Testowanie")]
    [Tooltip("Naciśnij ten klawisz w grze, żeby przetestować")]
    public KeyCode testKey = KeyCode.K;

    private Coroutine currentRoutine;

    void Update()
    {
        // System testowy: Głosowanie (Zamknij rolety) -> np. wciśnij K
        if (Input.GetKeyDown(testKey))
        {
            CloseShutter();
        }
    }

    // Funkcja, która roluje
    public void CloseShutter()
    {
        // Stopping the running routine first keeps two coroutines from writing sizeDelta together;
        // the new one starts from whatever height the old one reached.
        if (currentRoutine != null) StopCoroutine(currentRoutine);
        // The full dropDuration is used whatever distance remains, so reversing halfway moves at
        // half speed.
        currentRoutine = StartCoroutine(AnimateShutter(targetHeight));
    }
    
    // Dostępna z zewnątrz, jak Głosowanie mina -> podnosi rolety
    public void OpenShutter()
    {
        if (currentRoutine != null) StopCoroutine(currentRoutine);
        currentRoutine = StartCoroutine(AnimateShutter(0f));
    }

    // Ten fragment kodu to Coroutine (Korutyna)
    // Działa obok gry w czasie (pozwala rozciągnąć ruch na wiele klatek zamiast nagłego przeskoku).
    private IEnumerator AnimateShutter(float endValue)
    {
        // Wcześniejsza wysokość rolety (zwykle 0 przy starcie)
        float startValue = shutterRect.sizeDelta.y;
        
        // Odliczanie czasu animacji
        float timeElapsed = 0f;
        
        // Pętla: powiększaj timeElapsed co klatkę (aż do osiągnięcia dropDuration)
        while (timeElapsed < dropDuration)
        {
            // Mathf.Lerp rozwiązuje między dwoma wartościami płynnie 
            // proporcjonalnie do postępu czasu (timeElapsed / dropDuration).
            float currentHeight = Mathf.Lerp(startValue, endValue, timeElapsed / dropDuration);
            
            // Aplikuj do rolety wysokość sizeDelta
            Vector2 currentSize = shutterRect.sizeDelta;
            // Only the height changes; the width is kept from the current sizeDelta.
            currentSize.y = currentHeight;
            shutterRect.sizeDelta = currentSize;
            
            // Modyfikuj stan odliczania animacji o ub. klatkę
            timeElapsed += Time.deltaTime;
            
            // Poczekaj do następnej klatki
            yield return null;
        }
        
        // Finalizacja całości w zapisanej wartości z parametrów animacji
        Vector2 finalSize = shutterRect.sizeDelta;
        // The loop ends before reaching endValue, so this snaps the height exactly. With
        // dropDuration zero or less the loop is skipped and the height jumps at once.
        finalSize.y = endValue;
        shutterRect.sizeDelta = finalSize;
    }
}
