/*
 * Fills a panel of TextMeshPro fields with details of a spawned person. Start finds the name,
 * status and fraction text objects by their scene names, so it has to run before resetComputer;
 * each reset then finds the object named "Person(Clone)" and writes a random name, that person's
 * job and its rounded infection percent.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;// do listy
using Random = UnityEngine.Random;


public class UseEverySlot : MonoBehaviour
{
    private TextMeshProUGUI Name; // print from tablet
    private TextMeshProUGUI Status;
    private TextMeshProUGUI Fraction;
    private TextMeshProUGUI Advantages;
    private TextMeshProUGUI Disadvantages;
    private Person person;

    // listy do losowania imion
    static string[] syllablesStart = { "A", "Ba", "Bo", "Ca", "Da", "E", "Fa", "Ga", "Ha", "I", "Ja", "Ka", "La", "Ma", "Na", "O", "Pa", "Ra", "Sa", "Ta", "Va", "Za" };
    static string[] syllablesMiddle = { "la", "ra", "ne", "ri", "lo", "ma", "na", "re", "ta", "vi", "sa", "do", "ke", "mi", "ra" };
    static string[] syllablesEnd = { "n", "r", "s", "l", "k", "m", "th", "x", "on", "a", "is", "or" };



    public static string GenerateName()
    {
        // The integer overload of Random.Range excludes its upper bound, so this gives 2 or 3;
        // with 3 a middle syllable goes in, e.g. "Ka" + "ri" + "th" gives "Karith", while 2 gives
        // names like "Ban".
        int syllableCount = Random.Range(2, 4); // 2 lub 3 sylaby
        string name = "";

        name += syllablesStart[Random.Range(0, syllablesStart.Length)];
        if (syllableCount == 3)
            name += syllablesMiddle[Random.Range(0, syllablesMiddle.Length)];
        name += syllablesEnd[Random.Range(0, syllablesEnd.Length)];

        return name;
    }
    private void Start()
    {
        Name = GameObject.Find("Text_Value_Name (TMP)").GetComponent<TextMeshProUGUI>();
        Status = GameObject.Find("Text_Value_HEALTH_BAR (TMP)").GetComponent<TextMeshProUGUI>();
        Fraction = GameObject.Find("Text_Value_FRACTION (TMP)").GetComponent<TextMeshProUGUI>();
    }


    public void resetComputer()
    {
        Debug.Log("Resetting Computer Panel");
        Person person = GameObject.Find("Person(Clone)").GetComponent<Person>();
        Name.text = GenerateName();
        Fraction.text = person.job;
        defineStatus(person);
    }

    private void defineStatus(Person person)
    {
        // RoundToInt rounds to the nearest whole number and sends halves to the even one, so 42.5
        // shows as "42%" and 43.5 as "44%".
        Status.text = Mathf.RoundToInt(person.infectionPercent).ToString()+"%";
    }


    }
