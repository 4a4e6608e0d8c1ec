/*
 * Checks the single rules the game's jobs depend on: how a person is rolled, how face sets are
 * looked up and rolled, how the face applier treats missing parts, how the face queue hands out
 * cards, and how GameManager holds health and counts acceptances. The person and face-library
 * tests build their objects directly on a reset engine. The applier, card, queue and GameManager
 * tests build the whole scene with a fixed seed, so every random roll repeats on each run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The rules and branches that the jobs rest on.
public class PersonRuleTests
{
    /// <summary>
    /// Engine.Reset clears whatever earlier tests left in the shared engine before a bare Person is
    /// added with no scene around it.
    /// </summary>
    private static Person NewPerson()
    {
        Engine.Reset();
        return new GameObject("Person").AddComponent<Person>();
    }

    [Fact]
    public void Generate_gives_a_job_only_to_Pracownik_and_keeps_reversed_bounds_in_order()
    {
        var person = NewPerson();
        var data = ScriptableObject.CreateInstance<PersonData>();
        data.jobs = new[] { "Lekarz" };
        data.item = new[] { "Chleb" };
        // Both bounds are given reversed: 80 to 20 for infection and 3 to 1 for items. The asserts
        // accept only values inside 20 to 80 and 1 to 3, so Generate must put each pair in order.
        // An infection of exactly 0 is also accepted.
        data.minInfectionPercent = 80f;
        data.maxInfectionPercent = 20f;
        person.personData = data;
        person.minItems = 3;
        person.maxItems = 1;
        // Seed 30 makes the 20 rolls below the same on every run.
        Random.InitState(30);

        data.possibleRoles = new[] { "Pracownik" };
        for (int i = 0; i < 20; i++)
        {
            person.Generate();
            Assert.Equal("Lekarz", person.job);
            Assert.InRange(person.items.Count, 1, 3);
            Assert.True(person.infectionPercent == 0f || (person.infectionPercent >= 20f && person.infectionPercent <= 80f));
        }
        // Any role other than Pracownik gets the job Brak, even though the data lists Lekarz.
        data.possibleRoles = new[] { "Student" };
        person.Generate();
        Assert.Equal("Brak", person.job);
    }

    [Fact]
    public void Generate_without_PersonData_puts_back_the_defaults()
    {
        var person = NewPerson();
        person.role = "Student";
        person.job = "Lekarz";
        person.infectionPercent = 50f;
        person.items.Add("Chleb");

        // With personData left null, Generate puts role, job, infection and items back to their
        // defaults. Assert.Empty also requires items to be an empty list rather than null.
        person.Generate();

        Assert.Equal("Unknown", person.role);
        Assert.Equal("Brak", person.job);
        Assert.Equal(0f, person.infectionPercent);
        Assert.Empty(person.items);
    }
}

public class FaceRuleTests
{
    [Fact]
    public void TryGet_finds_a_set_by_its_exact_key_only()
    {
        var library = ScriptableObject.CreateInstance<FaceLibrary>();
        var set = ScriptableObject.CreateInstance<FaceSet>();
        set.key = "Hawajskie";
        // A null entry ahead of the match has to be passed over without an exception.
        library.sets.Add(null);
        library.sets.Add(set);

        Assert.True(library.TryGet("Hawajskie", out FaceSet found));
        Assert.Same(set, found);
        // Hawajska is not the key Hawajskie, so there is no match and found comes back null. A
        // blank key finds nothing either.
        Assert.False(library.TryGet("Hawajska", out found));
        Assert.Null(found);
        Assert.False(library.TryGet(" ", out found));
    }

    [Fact]
    public void A_roll_leaves_parts_without_sprites_empty()
    {
        var mask = new Sprite { name = "Demon_mask_1" };
        var set = ScriptableObject.CreateInstance<FaceSet>();
        set.masks = new[] { mask };
        // An empty teeth array and a part never filled, such as body, both come out null in the
        // roll. A null set gives a roll with no mask instead of throwing.
        set.teeth = new Sprite[0];

        FaceRandom.Roll roll = FaceRandom.RollFromSet(set);
        Assert.Same(mask, roll.mask);
        Assert.Null(roll.teeth);
        Assert.Null(roll.body);
        Assert.Null(FaceRandom.RollFromSet(null).mask);
    }

    [Fact]
    public void The_applier_hides_an_empty_extra_but_not_the_other_parts()
    {
        Play.Start(31);
        // Passing false makes the search look only at active children of the shown card.
        var applier = Play.Card.GetComponentInChildren<WholeFaceUIApplier>(false);

        applier.Apply(new FaceRandom.Roll { mask = new Sprite { name = "Demon_mask_1" } });

        // Child 1 is taken as the teeth image and child 4 as the extra image. With no sprite for
        // either, teeth stays enabled with a null sprite while the extra is hidden.
        Image teeth = applier.transform.GetChild(1).GetComponent<Image>();
        Image extra = applier.transform.GetChild(4).GetComponent<Image>();
        Assert.True(teeth.enabled);
        Assert.Null(teeth.sprite);
        Assert.False(extra.enabled);
    }

    [Fact]
    public void Tiki_cards_are_stored_as_Hawajska_and_dressed_from_the_Hawajskie_set()
    {
        Play.Start(32);
        var model = Play.Card.GetComponent<FaceCardRandomModel>();
        var info = Play.Card.GetComponent<FaceCardInfo>();

        // A certain Hawajska card is stored under that name but dressed from the set keyed
        // Hawajskie, so its sprite name starts with Hawajskie_.
        model.GenerateCertain(GameManager.MaskType.Hawajska);
        Assert.Equal("Hawajska", info.setKeyUsed);
        Assert.StartsWith("Hawajskie_", Play.MaskSprite(Play.Card));
        // Thirty random cards check that every other key also takes its sprites from its own set,
        // with the same single name mapped.
        for (int i = 0; i < 30; i++)
        {
            model.GenerateOne();
            string libraryKey = info.setKeyUsed == "Hawajska" ? "Hawajskie" : info.setKeyUsed;
            Assert.StartsWith(libraryKey + "_", Play.MaskSprite(Play.Card));
        }
    }
}

public class FaceQueueRuleTests
{
    [Fact]
    public void An_unshuffled_plan_hands_out_certain_cards_first_runs_out_and_a_rebuild_spares_cards_in_use()
    {
        Random.InitState(40);
        GameScene.Build();
        // The queue is driven by hand here, so nothing starts the day or takes cards.
        Object.Destroy(Play.Find<PersonSpawner>().gameObject);
        Play.Frames(1);
        var queue = Play.Find<FaceQueueManager>();
        // With shuffling off, the first CertainPeopleToday cards are the mandatory-mask ones
        // checked below.
        GameScene.Set(queue, "shufflePlan", false);
        GameManager.I.StartDay(1);

        var cards = new List<GameObject>();
        // Takes exactly the planned number of cards, so the next call must return null.
        for (int i = 0; i < GameManager.I.PeoplePlannedToday; i++) cards.Add(queue.GetNextFaceCard());
        for (int i = 0; i < GameManager.I.CertainPeopleToday; i++)
        {
            Assert.Equal(GameManager.I.MandatoryMaskToday.ToString(), cards[i].GetComponent<FaceCardInfo>().setKeyUsed);
        }
        Assert.Null(queue.GetNextFaceCard());

        // Starting day 2 rebuilds the plan. After that frame, every card handed out on day 1 must
        // still exist and be active.
        GameManager.I.StartDay(2);
        Play.Frames(1);
        Assert.All(cards, card => Assert.True(card != null && card.activeSelf));
    }
}

public class GameManagerRuleTests
{
    [Fact]
    public void Damage_is_held_to_0_to_100()
    {
        Play.Start(50);

        // 50 damage leaves health at 50. The -40 counts as no damage, so health stays at 50
        // instead of rising to 90. 250 damage takes health down to 0 and not below.
        GameManager.I.ApplyInfectionDamage(50f);
        GameManager.I.ApplyInfectionDamage(-40f);
        Assert.Equal(50f, GameManager.I.Health);
        GameManager.I.ApplyInfectionDamage(250f);
        Assert.Equal(0f, GameManager.I.Health);
    }

    [Fact]
    public void Only_the_mandatory_mask_is_counted_apart()
    {
        Play.Start(51);

        GameManager.I.RegisterAccepted(GameManager.I.MandatoryMaskToday.ToString());
        GameManager.I.RegisterAccepted(Play.OtherMask());
        // A null mask still counts as accepted but not as the mandatory mask, giving totals of 3
        // and 1.
        GameManager.I.RegisterAccepted(null);

        Assert.Equal(3, GameManager.I.AcceptedToday);
        Assert.Equal(1, GameManager.I.AcceptedWithMandatoryMaskToday);
    }
}
