// Builds the game scene in code, laid out as the scene file would lay it out, for the stand-in engine in
// stubs/ (Unity cannot run here). Serialized fields are set by reflection, as Unity's loader sets them,
// before anything wakes; art is blank placeholder sprites named after their set and part.
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class GameScene
{
    public static void Build()
    {
        // Destroys every object left from an earlier build and resets coroutines, time and scene,
        // so a second Build starts from an empty world.
        Engine.Reset();

        // Everything is laid out under an inactive root, then moved out to wake in order.
        var loading = new GameObject("Loading");
        // The loader is created active and then switched off. Objects made by Make under it are
        // placed before their components are added, so none of those components wake until they
        // are moved out.
        loading.SetActive(false);
        Transform root = loading.transform;

        // GameManager is the loader's first child. It is moved out first, so it wakes before every
        // other object in the scene.
        Make("GameManager", root, typeof(GameManager));

        var library = ScriptableObject.CreateInstance<FaceLibrary>();
        foreach (var key in new[] { "Muszla", "Hawajskie", "Ciou", "Demon" })
        {
            var set = ScriptableObject.CreateInstance<FaceSet>();
            set.key = key;
            // Sprite names come from the set, part and index, so Sprites("Muszla", "mask", 2)
            // gives Muszla_mask_1 and Muszla_mask_2.
            set.masks = Sprites(key, "mask", 2);
            set.teeth = Sprites(key, "teeth", 1);
            set.eyesLeft = Sprites(key, "eyeLeft", 2);
            set.eyesRight = Sprites(key, "eyeRight", 2);
            // Ciou gets an empty extras array, and each of the other three sets gets one extra.
            set.extras = Sprites(key, "extra", key == "Ciou" ? 0 : 1);
            set.body = Sprites(key, "body", 1);
            library.sets.Add(set);
        }

        var personData = ScriptableObject.CreateInstance<PersonData>();
        personData.possibleRoles = new[] { "Pracownik", "Student", "Biznesmen" };
        personData.jobs = new[] { "Lekarz", "Kucharz", "Kierowca" };
        personData.item = new[] { "Chleb", "Klucze", "Telefon" };
        // The infection range is given in percent, from 10 to 60.
        personData.minInfectionPercent = 10f;
        personData.maxInfectionPercent = 60f;

        // Prefabs stay under an inactive root, so nothing in them wakes.
        var prefabs = Make("Prefabs", root);
        // The prefab root is switched off itself so that it stays asleep after it is moved out to
        // the scene root, where the inactive loader no longer covers it.
        prefabs.SetActive(false);

        var card = Make("FaceCard", prefabs.transform, typeof(FaceCardRandomModel), typeof(FaceCardInfo));
        var model = card.GetComponent<FaceCardRandomModel>();
        // The card's four models go into private fields through Set. Each model is left inactive,
        // so copies of the card start with all four hidden.
        Set(model, "tikiFaceGO", FaceModel("Tiki", card.transform, library));
        Set(model, "demonFaceGO", FaceModel("Demon", card.transform, library));
        Set(model, "ciouFaceGO", FaceModel("Ciou", card.transform, library));
        Set(model, "muszlaFaceGO", FaceModel("Muszla", card.transform, library));

        var person = Make("Person", prefabs.transform, typeof(Person), typeof(PersonSpriteSelector));
        // personData is public, so it is assigned directly. Set reaches only non-public fields.
        person.GetComponent<Person>().personData = personData;

        Make("Main Camera", root, typeof(Camera));
        var canvas = Make("Canvas", root, typeof(Canvas));

        var character = Make("Character", canvas.transform, typeof(Image), typeof(CharacterUIController));
        character.GetComponent<CharacterUIController>().characterImage = character.GetComponent<Image>();

        var faceQueue = Make("FaceQueue", canvas.transform, typeof(FaceQueueManager));
        // The queue gets the card prefab to copy and uses its own transform as the pool parent.
        Set(faceQueue.GetComponent<FaceQueueManager>(), "faceCardPrefab", card);
        Set(faceQueue.GetComponent<FaceQueueManager>(), "poolParent", faceQueue.transform);

        var computer = Make("Computer", canvas.transform, typeof(UseEverySlot), typeof(UseEverySlot1));
        foreach (var text in new[] { "Text_Value_Name (TMP)", "Text_Value_HEALTH_BAR (TMP)", "Text_Value_FRACTION (TMP)" })
        {
            // These three texts start empty, as children of Computer.
            Make(text, computer.transform, typeof(TextMeshProUGUI));
        }

        var inventory = Make("Text_Inventory (TMP)", canvas.transform, typeof(TextMeshProUGUI), typeof(Inventory));
        Set(inventory.GetComponent<Inventory>(), "inventoryText", inventory.GetComponent<TextMeshProUGUI>());

        var panel = Make("TutorialPanel", canvas.transform, typeof(TextMeshProUGUI));
        panel.GetComponent<TextMeshProUGUI>().text = "Wpuszczaj osoby w masce dnia.";
        // The panel starts inactive, so the printed screen skips it until it is activated.
        panel.SetActive(false);
        var book = Make("TutorialBook", canvas.transform, typeof(TutorialBookController)).GetComponent<TutorialBookController>();
        book.tutorialPanel = panel;
        book.openSound = new AudioClip { name = "BookOpen" };
        book.closeSound = new AudioClip { name = "BookClose" };

        var shutter = Make("UI_Shutter", canvas.transform, typeof(ShutterManager));
        // The cast holds because Make gives every object a RectTransform as its transform.
        shutter.GetComponent<ShutterManager>().shutterRect = (RectTransform)shutter.transform;

        var glow = Make("Glow", canvas.transform, typeof(Image), typeof(PulseEffect));
        glow.GetComponent<Image>().sprite = new Sprite { name = "Glow" };
        glow.GetComponent<PulseEffect>().glowImage = glow.GetComponent<Image>();

        var people = Make("People", root);
        var spawner = Make("PersonSpawner", root, typeof(PersonSpawner));
        Set(spawner.GetComponent<PersonSpawner>(), "personPrefab", person);
        Set(spawner.GetComponent<PersonSpawner>(), "personParent", people.transform);
        Make("DecisionManager", root, typeof(DecisionManager)).GetComponent<DecisionManager>().spawner = spawner.GetComponent<PersonSpawner>();

        while (root.childCount > 0) root.GetChild(0).SetParent(null, false);
        // Destroy only queues the object. The loader, by now childless, goes at the start of the
        // next Engine.Step.
        Object.Destroy(loading);
    }

    /// <summary>
    /// Parenting comes before adding components. A new object is live until it is placed under the
    /// inactive loader, and AddComponent wakes a component at once on a live object. Adding
    /// components first would run Awake before Set fills the serialized fields.
    /// </summary>
    private static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    // Sets a [SerializeField] private field, as the loader does.
    public static void Set(object target, string field, object value)
    {
        // With these flags GetField finds only non-public instance fields visible from the
        // target's runtime type, not public ones or private ones of a base class. An unknown name
        // gives null, and SetValue then throws a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    private static Sprite[] Sprites(string setKey, string part, int count)
    {
        var sprites = new Sprite[count];
        // A count of 0 gives an empty array.
        for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = $"{setKey}_{part}_{i + 1}" };
        return sprites;
    }

    // One of the card's four models: it starts inactive and dresses six images from the library.
    private static GameObject FaceModel(string name, Transform card, FaceLibrary library)
    {
        var model = Make(name, card, typeof(PersonGeneratorUI), typeof(WholeFaceUIApplier));
        Set(model.GetComponent<PersonGeneratorUI>(), "library", library);
        var applier = model.GetComponent<WholeFaceUIApplier>();
        foreach (var part in new[] { "mask", "teeth", "eyeLeft", "eyeRight", "extra", "body" })
        {
            // Each part name is both the child's name and the applier field it fills, so the child
            // "teeth" goes into the field teeth.
            Set(applier, part, Make(part, model.transform, typeof(Image)).GetComponent<Image>());
        }
        // activeSelf is copied by Instantiate, so every copy of the card keeps this model hidden.
        model.SetActive(false);
        return model;
    }
}
