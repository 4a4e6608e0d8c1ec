using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// The engine's state is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the example's scene on the stand-in engine, as the example does.
internal static class Play
{
    public const float Frame = 1f / 60f;

    public static void Start(int seed)
    {
        Random.InitState(seed);
        GameScene.Build();
        Frames(1);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step(Frame);
    }

    public static void Seconds(float seconds) => Frames((int)Math.Ceiling(seconds / Frame) + 2);

    public static T Find<T>() where T : Object => Object.FindFirstObjectByType<T>();

    public static Person Current => Find<DecisionManager>().spawner.GetCurrentPerson();

    public static Transform Card => Find<CharacterUIController>().characterImage.transform.GetChild(0);

    public static string MaskSprite(Transform card) => card.GetComponentInChildren<Image>(false).sprite.name;

    public static string OtherMask() => ((GameManager.MaskType)(((int)GameManager.I.MandatoryMaskToday + 1) % 4)).ToString();
}
