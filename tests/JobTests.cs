/*
 * Drives the whole game scene through the player's actions and checks the state those actions
 * leave behind. Each test seeds the random generator and rebuilds the scene with Play.Start. It
 * then calls the decision buttons, key presses or component methods directly and advances the
 * engine by frames or seconds, so queued work such as removing a person, bringing the next one or
 * loading the end scene takes effect. Results are read from the GameManager singleton, from
 * components found by type and from on-screen text found by object name.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One test a job of shared/JOBS.md, through the example's scene.
public class JobTests
{
    /// <summary>
    /// These are properties rather than fields, so every access looks the object up again. That
    /// keeps them valid after Play.Start rebuilds the scene, and it lets Decision come back null
    /// once the end scene has replaced the game scene.
    /// </summary>
    private static GameManager Game => GameManager.I;
    private static DecisionManager Decision => Play.Find<DecisionManager>();
    /// <summary>
    /// The object is looked up by its exact name on every call, so a renamed object fails the test
    /// with an exception rather than with an assertion.
    /// </summary>
    private static string Text(string name) => GameObject.Find(name).GetComponent<TextMeshProUGUI>().text;
    private static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void Start_plans_day_one_and_brings_a_person_in_a_card_of_their_mask()
    {
        Play.Start(1);

        Assert.Equal(1, Game.CurrentDay);
        // Day one's plan holds 2 to 4 random people and 1 or 2 certain ones.
        Assert.InRange(Game.RandomPeopleToday, 2, 4);
        Assert.InRange(Game.CertainPeopleToday, 1, 2);
        var person = GameObject.Find("Person(Clone)").GetComponent<Person>();
        Assert.Equal(1, Play.Find<CharacterUIController>().characterImage.transform.childCount);
        Assert.NotNull(person.maska);
        Assert.Equal(Play.Card.GetComponent<FaceCardInfo>().setKeyUsed, person.maska);
        // The person stores the Tiki mask as Hawajska, while the face library keys that set as
        // Hawajskie. The expected sprite prefix maps this one name and takes every other mask name
        // as it is.
        string libraryKey = person.maska == "Hawajska" ? "Hawajskie" : person.maska;
        Assert.StartsWith(libraryKey + "_mask_", Play.MaskSprite(Play.Card));
    }

    [Fact]
    public void Letting_in_counts_costs_health_stacks_items_and_brings_the_next_person()
    {
        Play.Start(2);
        var person = Play.Current;
        // With the mandatory mask, this acceptance counts in both counters. An infection of 30
        // percent takes health from 100 down to the 70 checked below.
        person.maska = Game.MandatoryMaskToday.ToString();
        person.infectionPercent = 30f;
        // The two Chleb entries must merge into one counted line, giving "Chleb x2" followed by
        // "Klucze x1".
        person.items = new List<string> { "Chleb", "Klucze", "Chleb" };

        Decision.OnYes();

        Assert.Equal(1, Game.AcceptedToday);
        Assert.Equal(1, Game.AcceptedWithMandatoryMaskToday);
        Assert.Equal(70f, Game.Health);
        Assert.Equal("Chleb x2\nKlucze x1", Text("Text_Inventory (TMP)"));
        // One frame lets the accepted person be removed and the next one arrive. The check uses ==
        // null, the engine's equality for destroyed objects, where Assert.Null would not match.
        Play.Frames(1);
        Assert.True(person == null);
        Assert.NotNull(Play.Current);
        Assert.Equal(1, Play.Find<CharacterUIController>().characterImage.transform.childCount);
    }

    [Fact]
    public void Turning_away_is_a_mistake_only_for_the_mandatory_mask()
    {
        Play.Start(3);

        Play.Current.maska = Game.MandatoryMaskToday.ToString();
        Decision.OnNo();
        Assert.Equal(1, Game.MistakesToday);
        Play.Frames(1);
        // OtherMask takes the next mask type and wraps after the fourth, so it always differs from
        // the mandatory mask and turning this person away adds no mistake.
        Play.Current.maska = Play.OtherMask();
        Decision.OnNo();
        Assert.Equal(1, Game.MistakesToday);
    }

    [Fact]
    public void Game_over_comes_with_the_mistake_past_the_limit_or_with_health_at_zero()
    {
        Play.Start(4);
        // Exactly AllowedMistakesPerDay mistakes still leave the game running. With a limit of 3,
        // the fourth wrong refusal below is the one that loads EndScene.
        for (int i = 0; i < Game.AllowedMistakesPerDay; i++)
        {
            Play.Current.maska = Game.MandatoryMaskToday.ToString();
            Decision.OnNo();
            Play.Frames(1);
        }
        Assert.NotEqual("EndScene", Scene);
        Play.Current.maska = Game.MandatoryMaskToday.ToString();
        Decision.OnNo();
        Play.Frames(1);
        Assert.Equal("EndScene", Scene);
        Assert.True(Decision == null);

        // A new seed and a new scene. Letting in a person at 100 percent infection takes health to
        // 0, which also ends the game.
        Play.Start(5);
        Play.Current.infectionPercent = 100f;
        Decision.OnYes();
        Play.Frames(1);
        Assert.Equal("EndScene", Scene);
    }

    [Fact]
    public void After_the_planned_people_the_next_day_starts_with_a_new_plan_and_health_carried_over()
    {
        Play.Start(6);
        // Sets the queue's private shufflePlan field by name, so the day's plan keeps its built
        // order for the check after the day changes.
        GameScene.Set(Play.Find<FaceQueueManager>(), "shufflePlan", false);

        int planned = Game.PeoplePlannedToday;
        for (int i = 0; i < planned; i++)
        {
            // Only the first person carries infection, so health ends the day at 100 - 10 = 90,
            // and that value must still hold on day two.
            Play.Current.infectionPercent = i == 0 ? 10f : 0f;
            Decision.OnYes();
            Play.Frames(1);
        }
        Assert.Equal(1, Game.CurrentDay);
        Assert.Null(Play.Current);
        // Seconds(3) runs ceil(3 / (1/60)) + 2 = 182 frames, which is enough for the pause between
        // days to pass.
        Play.Seconds(3f);

        Assert.Equal(2, Game.CurrentDay);
        Assert.Equal(90f, Game.Health);
        Assert.Equal(0, Game.AcceptedToday);
        // A plan of 3 to 6 people matches 2 to 4 random people plus 1 or 2 certain ones.
        Assert.InRange(Game.PeoplePlannedToday, 3, 6);
        // Without shuffling the certain people come first, each in the day's mask.
        for (int i = 0; i < Game.CertainPeopleToday; i++)
        {
            Assert.Equal(Game.MandatoryMaskToday.ToString(), Play.Current.maska);
            Play.Current.infectionPercent = 0f;
            Decision.OnYes();
            Play.Frames(1);
        }
    }

    [Fact]
    public void The_computer_panel_shows_a_name_the_job_and_the_rounded_infection()
    {
        Play.Start(7);
        Play.Current.job = "Lekarz";
        // 42.5 is expected to show as 42%, which is a half rounded to the even number, the way
        // Mathf.RoundToInt rounds.
        Play.Current.infectionPercent = 42.5f;

        // resetComputer refills the panel from the current person, so it picks up the job and
        // infection set above.
        Play.Find<UseEverySlot>().resetComputer();

        Assert.False(string.IsNullOrEmpty(Text("Text_Value_Name (TMP)")));
        Assert.Equal("Lekarz", Text("Text_Value_FRACTION (TMP)"));
        Assert.Equal("42%", Text("Text_Value_HEALTH_BAR (TMP)"));
    }

    [Fact]
    public void The_tutorial_book_shows_and_hides_its_panel()
    {
        Play.Start(8);
        var book = Play.Find<TutorialBookController>();

        book.OpenTutorial();
        Assert.True(book.tutorialPanel.activeSelf);
        book.CloseTutorial();
        Assert.False(book.tutorialPanel.activeSelf);
    }

    [Fact]
    public void Key_K_rolls_the_shutter_down_and_OpenShutter_rolls_it_up()
    {
        Play.Start(9);
        var shutter = Play.Find<ShutterManager>();

        Engine.PressKey(KeyCode.K);
        // Seconds adds two frames past the drop time, so the roll has fully ended before its
        // height is compared.
        Play.Seconds(shutter.dropDuration);
        Assert.Equal(shutter.targetHeight, shutter.shutterRect.sizeDelta.y);
        shutter.OpenShutter();
        Play.Seconds(shutter.dropDuration);
        Assert.Equal(0f, shutter.shutterRect.sizeDelta.y);
    }

    [Fact]
    public void The_glow_peaks_at_half_a_cycle_and_stops_and_starts_from_zero()
    {
        Play.Start(10);
        var glow = Play.Find<PulseEffect>();

        // Play.Start has already run one frame, so one frame fewer brings the total to half a
        // cycle. For a cycleDuration of 2 s that is 60 frames in all, 59 of them here. The alpha
        // is compared to 3 decimal places.
        Play.Frames((int)System.Math.Round(glow.cycleDuration / 2f / Play.Frame) - 1);
        Assert.Equal(glow.maxAlpha, glow.glowImage.color.a, 3);
        glow.StopPulsing();
        Play.Frames(1);
        Assert.Equal(0f, glow.glowImage.color.a);
        glow.StartPulsing();
        Play.Frames(1);
        // One frame after restarting, the alpha is small but above zero, which shows the pulse
        // starts again from zero instead of from where it stopped.
        Assert.InRange(glow.glowImage.color.a, 0.001f, 0.01f);
    }

    [Fact]
    public void A_portrait_override_is_shown_and_Hide_hides_it()
    {
        Play.Start(11);
        var ui = Play.Find<CharacterUIController>();
        var portrait = new Sprite { name = "Portrait" };

        ui.SetPortraitOverride(portrait);
        Assert.True(ui.characterImage.enabled);
        Assert.Same(portrait, ui.characterImage.sprite);
        ui.Hide();
        Assert.False(ui.characterImage.enabled);
    }

    [Fact]
    public void A_new_run_puts_health_cash_day_and_counters_back()
    {
        Play.Start(12);
        // Moves to day 3 and changes every counter and health, so each value below shows it was
        // put back.
        Game.StartDay(3);
        Game.RegisterMistake();
        Game.RegisterAccepted(Game.MandatoryMaskToday.ToString());
        Game.ApplyInfectionDamage(25f);

        Game.ResetWholeRun();

        Assert.Equal(100f, Game.Health);
        Assert.Equal(100, Game.Cash);
        Assert.Equal(1, Game.CurrentDay);
        Assert.Equal(0, Game.MistakesToday);
        Assert.Equal(0, Game.AcceptedToday);
        Assert.Equal(0, Game.AcceptedWithMandatoryMaskToday);
        // After the reset the plan is left at zero people and no new day is planned.
        Assert.Equal(0, Game.PeoplePlannedToday);
    }
}
