// One test a job of the game, played through the host's scenes with keys and clicks, then the rules
// the jobs rest on. The engine and GameManager.instance are static: the tests run one at a time.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>Plays level 1 past its tutorial, then the lines.</summary>
    static string Freed(params string[] lines) =>
        Game(new[] { "click Play", "click TutorialNext", "click TutorialNext", "click TutorialNext" }.Concat(lines).ToArray());

    /// <summary>
    /// Runs each line through Host.Run in the given order and reads Host.Status only after the last
    /// one, so assertions see the end state; with no lines it just reports the current status.
    /// </summary>
    static string Do(params string[] lines)
    {
        foreach (var line in lines) Host.Run(line);
        return Host.Status();
    }

    static string Game(params string[] lines)
    {
        // Host.Start comes before any line, so every test that opens with Game, Freed or Level
        // plays on a fresh start; later calls in the same test go through Do and keep the state
        // built so far.
        Host.Start();
        return Do(lines);
    }

    /// <summary>Plays, then loads level n as its teleport would.</summary>
    static string Level(int n)
    {
        // Clicking Play before the direct scene load means the load starts from a running level 1;
        // the single "-" after it lets the loaded scene take one step before the status is read.
        Game("click Play");
        SceneManager.LoadScene(n);
        return Do("-");
    }

    /// <summary>
    /// Matches on name alone and takes the first hit in Engine.Objects; it throws when nothing has
    /// that name, which the test then reports as a failure.
    /// </summary>
    static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);

    static string Printed(Action play)
    {
        // The old writer is captured before SetOut swaps in the buffer, so it can be put back.
        var (was, printed) = (Console.Out, new StringWriter());
        Console.SetOut(printed);
        // The finally puts Console.Out back even when an Assert inside play throws, so later tests
        // do not write into this buffer.
        try { play(); } finally { Console.SetOut(was); }
        return printed.ToString();
    }

    [Fact]
    public void Start_keeps_one_GameManager_and_the_background_drifts_every_two_seconds()
    {
        Assert.Contains("scene=0 shown=Play,Quit,HelpWindow/Page1 background=1.00,1.00,1.00", Game("- 90"));
        Assert.DoesNotContain("background=1.00,1.00,1.00", Do("- 20"));
        // The instance is kept before Play so Assert.Same can check it is the very same object
        // after the scene change, not just another GameManager.
        var manager = GameManager.instance;
        Do("click Play");
        Assert.Same(manager, GameManager.instance);
        Assert.Single(Engine.Objects, o => o.GetComponent<GameManager>() != null);
    }

    [Fact]
    public void Help_pages_stop_at_both_ends()
    {
        Assert.Contains("HelpWindow/Page1", Game("click Previous"));
        // Three Nexts from page 1 still end on Page3, and the Previous below lands on Page2; a
        // third advance would have needed a fourth page.
        Assert.Contains("HelpWindow/Page3", Do("click Next", "click Next", "click Next"));
        Assert.Contains("HelpWindow/Page2", Do("click Previous"));
    }

    [Fact]
    public void Play_loads_level_one_with_the_player_frozen_and_unarmed()
    {
        // Input during the tutorial has no effect: after W and M the player is still at the origin
        // and no axe has been thrown.
        Assert.Contains("scene=1 player=0.0,0.0,0.0 facing=0 equipment=- shown=TutorialWindow/Page1 axes=0", Game("click Play", "W 10", "M 5", "- 2"));
    }

    [Fact]
    public void The_tutorial_pages_then_frees_the_player()
    {
        Assert.Contains("shown=TutorialWindow/Page3", Game("click Play", "click TutorialNext", "click TutorialNext"));
        Assert.Contains("player=0.0,0.0,2.0 facing=0 equipment=- shown=- ", Do("click TutorialNext", "W 10"));
    }

    [Fact]
    public void W_and_S_move_along_the_facing_that_A_and_D_turn()
    {
        // Five W steps cover 1.0 unit, so one step is 0.2, as W 10 giving z=2.0 above also shows.
        // D 25 turns the facing to 90, so the move goes along +x.
        Assert.Contains("player=1.0,0.0,0.0 facing=90", Freed("D 25", "W 5"));
        // A 25 turns the facing back to 0, and S 5 steps back 1.0 along z, taking z from 0.0 to
        // -1.0.
        Assert.Contains("player=1.0,0.0,-1.0 facing=0", Do("A 25", "S 5"));
    }

    [Fact]
    public void The_axe_pickup_bobs_spins_and_unlocks_aiming_and_throwing()
    {
        Freed();
        var pickup = Find("WeaponPickup").transform;
        // Height and forward.x are read before the 10 steps so the asserts below can tell the bob
        // and the spin apart from a pickup at rest.
        var (height, turn) = (pickup.position.y, pickup.forward.x);
        Do("- 10");
        Assert.InRange(pickup.position.y, -0.5f, 0.5f);
        Assert.NotEqual(height, pickup.position.y);
        Assert.NotEqual(turn, pickup.forward.x);
        // Walking onto the pickup equips the weapon and removes the pickup. Reload already reads
        // 1.00, but no axe is out until the mouse line below.
        Assert.Contains("equipment=AsciaPosition shown=Ascia_Reload reload=1.00 axes=0", Do("W 30"));
        Assert.DoesNotContain(Engine.Objects, o => o.name == "WeaponPickup");
        Assert.Contains("axes=1", Do("M 5", "- 2"));
    }

    [Fact]
    public void The_shield_sets_the_reload_time_and_opens_the_way_to_level_three()
    {
        Level(2);
        Assert.Contains("equipment=AsciaPosition,Scudo ", Do("M 5", "- 30", "D 25", "W 28"));
        Assert.Equal(2f, Find("Player").GetComponent<AxeThrow>().reloadTime);
        Assert.Contains("scene=3 player=0.0,0.0,0.4 facing=0 equipment=AsciaPosition,Scudo ", Do("A 25", "W 100", "A 25", "W 23"));
    }

    [Fact]
    public void A_helmet_reload_time_of_999_leaves_the_reload_time_as_it_is()
    {
        Level(3);
        // Reflection writes the non-public newReloadSpeed field. If the field name no longer
        // matches, GetField returns null and SetValue throws, so the test fails before it plays.
        typeof(Pickup).GetField("newReloadSpeed", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Find("HelmetPickup").GetComponent<Pickup>(), 999f);
        Assert.Contains("equipment=AsciaPosition,Scudo,Elmo ", Do("W 30"));
        Assert.Equal(3f, Find("Player").GetComponent<AxeThrow>().reloadTime);
    }

    [Fact]
    public void Holding_the_mouse_aims_and_releasing_throws_a_spinning_axe_until_the_reload()
    {
        Level(2);
        var (trail, held) = (Find("Scia").transform, Find("Ascia"));
        Do("M 20");
        Assert.True(trail.gameObject.activeSelf);
        // The trail grows while the mouse is held: 8.25 after 20 steps, but only into 10 to 10.4
        // after 20 more.
        Assert.Equal(8.25f, trail.localScale.z, 3);
        Do("M 20");
        Assert.InRange(trail.localScale.z, 10f, 10.4f);
        Assert.Contains("reload=0.00 axes=1", Do("- 2"));
        Assert.False(held.activeSelf);
        Assert.False(trail.gameObject.activeSelf);
        var axe = Find("Axe(Clone)").transform;
        var (place, spin) = (axe.position, axe.rotation);
        Do("-");
        // A flying axe moves 0.4 along z in one step.
        Assert.Equal(place.z + 0.4f, axe.position.z, 3);
        Assert.NotEqual(spin, axe.rotation);
        // After 110 steps the thrown axe is gone, yet the held axe stays hidden until the reload
        // reaches 1.00 some 45 steps later.
        Assert.Contains("axes=0", Do("- 110"));
        Assert.False(held.activeSelf);
        Assert.Contains("reload=1.00 axes=0", Do("- 45"));
        Assert.True(held.activeSelf);
    }

    [Fact]
    public void A_throw_waits_for_a_full_icon_and_the_reload()
    {
        Level(2);
        var axeThrow = Find("Player").GetComponent<AxeThrow>();
        // The second press and release comes during the reload, so launched stays false.
        Do("M 5", "- 2", "M 5", "-");
        Assert.False(axeThrow.launched);
        // Setting launched by hand stands for a pending throw. It fires only once the reload is
        // full again: axes is still 0 after 140 steps and 1 after 15 more.
        axeThrow.launched = true;
        Assert.Contains("axes=0", Do("- 140"));
        Assert.Contains("axes=1", Do("- 15"));
    }

    [Fact]
    public void An_enemy_chases_within_range_and_an_axe_kills_it_with_its_sound()
    {
        Level(2);
        var enemy = Find("Enemy").transform;
        Do("- 10");
        // Out of range, the enemy holds at z=10. After the player walks 20 steps, it moves toward
        // the player (z 9 to 9.9) and faces -z.
        Assert.Equal(10f, enemy.position.z);
        Do("W 20", "- 10");
        Assert.InRange(enemy.position.z, 9f, 9.9f);
        Assert.True(enemy.forward.z < 0);
        var printed = Printed(() => Assert.Contains("enemies=0", Do("M 5", "- 20")));
        Assert.Contains("[audio] death", printed);
    }

    [Fact]
    public void A_sound_asked_for_while_another_plays_is_dropped()
    {
        Game();
        // The clip length of 1 sets the window. The second request comes 10 steps in and is
        // dropped; the third comes after 55 steps and plays, so "ping" is counted twice.
        var clip = new AudioClip { name = "ping", length = 1 };
        var printed = Printed(() =>
        {
            GameManager.instance.PlayAudioSource(clip);
            Do("- 10");
            GameManager.instance.PlayAudioSource(clip);
            Do("- 45");
            GameManager.instance.PlayAudioSource(clip);
        });
        Assert.Equal(2, Regex.Matches(printed, "ping").Count);
    }

    [Fact]
    public void The_water_ends_the_run_and_TryAgain_reloads_the_level()
    {
        // Twenty-five steps at 0.2 would reach x=-5.0, but the run stops at -3.6 in the water, and
        // the last W 5 does not move the player.
        Assert.Contains("player=-3.6,0.0,0.0 facing=270 equipment=- shown=DeadPanel", Freed("A 25", "W 20", "W 5"));
        Assert.Contains("scene=1 player=0.0,0.0,0.0 facing=0 equipment=- shown=TutorialWindow/Page1", Do("click TryAgain"));
    }

    [Fact]
    public void An_enemy_touch_ends_the_run_and_freezes_the_weapon()
    {
        Level(2);
        var dead = Do("W 30", "- 100");
        Assert.Contains("equipment=- shown=DeadPanel axes=0", dead);
        // Once dead, further keys, mouse and steps leave the status string exactly the same.
        Assert.Equal(dead, Do("W 5", "M 5", "- 2"));
    }

    [Fact]
    public void Back_in_the_menu_a_second_GameManager_removes_itself_and_the_first_goes_on()
    {
        Freed("A 25", "W 20");
        var first = GameManager.instance;
        Assert.Contains("scene=0", Do("click Menu", "-"));
        Assert.Same(first, GameManager.instance);
        Assert.Single(Engine.Objects, o => o.GetComponent<GameManager>() != null);
        Assert.Contains("scene=1 player=0.0,0.0,0.0 facing=0 equipment=- shown=TutorialWindow/Page1", Do("click Play"));
    }

    [Fact]
    public void A_denied_teleport_lets_the_player_through_once_the_axe_is_picked_up()
    {
        Assert.Contains("scene=1 player=1.2,0.0,12.0 facing=0 equipment=- shown=CantTeleportPanel ", Freed("D 25", "W 6", "A 25", "W 60"));
        // After the denial, walking back for the axe and retrying the same teleport loads level 2
        // with the player at the origin.
        Assert.Contains("scene=2 player=0.0,0.0,0.0 facing=0 equipment=AsciaPosition ", Do("S 30", "A 25", "W 6", "D 25", "W 23"));
    }

    [Fact]
    public void The_back_teleport_returns_and_a_level_starts_with_the_equipment_before_it()
    {
        Assert.Contains("scene=2 player=0.0,0.0,0.0 facing=0 equipment=AsciaPosition ", Level(2));
        // S 13 from the level 2 start reaches the back teleport. Level 1 comes back with no
        // equipment, as it had when it was left.
        Assert.Contains("scene=1 player=0.0,0.0,0.0 facing=0 equipment=- ", Do("S 13"));
    }

    [Fact]
    public void With_the_helmet_the_last_teleport_wins_the_game()
    {
        Level(3);
        // This route ends with Scudo and Elmo but without AsciaPosition, and it shows WinPanel
        // instead of loading another scene.
        Assert.Contains("scene=3 player=0.0,0.0,10.6 facing=0 equipment=Scudo,Elmo shown=WinPanel ", Do("W 60", "W 5"));
        Assert.Equal(1f, Find("Player").GetComponent<AxeThrow>().reloadTime);
    }

    [Fact]
    public void Quit_ends_the_game()
    {
        Game("click Quit");
        // Quit only sets Engine.QuitRequested, so the test can check it without the host actually
        // exiting.
        Assert.True(Engine.QuitRequested);
    }
}
