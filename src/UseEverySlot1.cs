/*
 * Writes a spawned person's details into three on-screen text fields. Start looks up the name,
 * status and fraction labels by scene name, and resetComputer, which needs those lookups done
 * first, reads the object named "Person(Clone)" and fills the labels with a generated name, the
 * job and the infection percent.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;// do listy
using Random = UnityEngine.Random;


public class UseEverySlot1 : MonoBehaviour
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
        // Random.Range with ints never returns its maximum, so the count is 2 or 3, e.g. "Bo" +
        // "n" for 2.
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
        // The name comes from GenerateName rather than from the person, so each reset shows a new
        // random name even for the same person.
        Name.text = GenerateName();
        Fraction.text = person.job;
        defineStatus(person);
    }

    private void defineStatus(Person person)
    {
        // Halves round to even here, e.g. 12.5 gives "12%".
        Status.text = Mathf.RoundToInt(person.infectionPercent).ToString()+"%";
    }


    }
