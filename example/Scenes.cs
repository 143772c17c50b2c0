// The four scenes of the build settings, built in code as Unity's loader would build them from the
// scene files: objects, components and serialized fields (private ones by name), and the UI buttons.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A UI button: what it calls when the host clicks it.</summary>
public class Button : MonoBehaviour
{
    /// <summary>
    /// Left null, a click on the button does nothing, because the engine invokes the click it is
    /// handed with ?.Invoke.
    /// </summary>
    public Action onClick;
}

public static class Scenes
{
    /// <summary>
    /// A builder's position here is its scene build index. Engine.Load(n) runs BuildOrder[n], so
    /// Menu is scene 0, which Boot loads, and LoadScene(2) builds Level2.
    /// </summary>
    public static readonly Action[] BuildOrder = { Menu, Level1, Level2, Level3 };

    static void Menu()
    {
        // Scripts added while a builder runs are woken only after it returns, because Engine.Load
        // defers their Awake. Each Awake therefore sees the whole scene and the fields Add has
        // set, whatever the order of the lines below.
        var manager = Make("GameManager");
        manager.AddComponent<AudioSource>();
        manager.AddComponent<GameManager>();
        var background = Make("Background");
        Add<RandomColorGenerator>(background, ("galaxySprite", background.AddComponent<SpriteRenderer>()));
        var ui = Make("UI", tag: "UI");
        // The lambda reads GameManager.instance when the button is clicked, not when it is built,
        // so it calls whichever instance exists at that moment.
        MakeButton("Play", ui, () => GameManager.instance.Play());
        var quit = MakeButton("Quit", ui, null);
        // The Quitter must exist before its Quit method can be bound, so the button is made with
        // no action and wired afterwards.
        quit.GetComponent<Button>().onClick = quit.AddComponent<Quitter>().Quit;
        var help = PageWindow("HelpWindow", ui);
        MakeButton("Next", help.gameObject, help.NextPage);
        MakeButton("Previous", help.gameObject, help.PreviousPage);
    }

    static void Level1()
    {
        var (_, ui) = Level();
        var tutorial = PageWindow("TutorialWindow", ui);
        MakeButton("TutorialNext", tutorial.gameObject, tutorial.TutorialNextPage);
        MakePickup("Weapon", 0, 6);
        MakeTeleport(12, false);
        var water = Make("Water", x: -6);
        // The water's collider and the player's are both solid, so they meet with OnCollisionEnter
        // once their centres are closer than 2 + 0.5 = 2.5 units, for example with the player at x
        // = -3.6.
        MakeCollider(water, 2, false);
        water.AddComponent<WaterDeath>();
    }

    static void Level2()
    {
        var (player, _) = Level();
        var enemy = Make("Enemy", z: 10);
        // The enemy's own colliders share its root and never meet one another. This trigger of
        // radius 6 meets the player (radius 0.5) once they are less than 6.5 apart, and the player
        // starts 10 away.
        MakeCollider(enemy, 6, true);
        var chase = Add<Enemy>(enemy, ("playerT", player.transform));
        var body = Make("Body", enemy);
        MakeCollider(body, 0.5f, false);
        Add<DeathHandler>(body, ("enemyObject", chase), ("deathSound", new AudioClip { name = "death", length = 1 }));
        var touch = Make("Touch", enemy);
        MakeCollider(touch, 0.6f, true);
        touch.AddComponent<Morte_giocatore>();
        MakePickup("Shield", 6, 0);
        MakeTeleport(20, false);
        MakeTeleport(-4, true);
    }

    static void Level3()
    {
        var (_, ui) = Level();
        MakeButton("Menu", Make("WinPanel", ui), () => GameManager.instance.MenuPrincipale());
        MakePickup("Helmet", 0, 6, 1);
        MakeTeleport(12, false);
        MakeTeleport(-4, true);
    }

    /// <summary>What every level holds: the player, its equipment, the UI and the axe template.</summary>
    static (GameObject player, GameObject ui) Level()
    {
        var player = Make("Player", tag: "Player");
        MakeCollider(player, 0.5f, false);
        player.AddComponent<PlayerMovement>();
        // The held axe, the shield and the helmet start inactive. Host.Status lists as equipment
        // those of AsciaPosition, Scudo and Elmo whose own active flag is set.
        var heldAxe = Make("Ascia", Make("AsciaPosition", player, active: false));
        Make("Scudo", player, active: false);
        Make("Elmo", player, active: false);
        var spawnPoint = Make("SpawnPoint", player, z: 1);
        var trail = Make("Scia", player, active: false);
        trail.transform.localScale = new Vector3(0.2f, 1f, 0.25f);

        var ui = Make("UI", tag: "UI");
        Make("CantTeleportPanel", ui);
        var dead = Make("DeadPanel", ui);
        MakeButton("TryAgain", dead, () => GameManager.instance.TryAgain());
        MakeButton("Menu", dead, () => GameManager.instance.MenuPrincipale());
        var icon = Make("AxeIcon", Make("Ascia_Reload", ui)).AddComponent<Image>();

        // Under the inactive Prefabs object the template is not active in the hierarchy, so its
        // scripts do not run, physics skips its collider and FindGameObjectWithTag passes over it.
        // Instantiate copies it as a root whose own flag is active, so each thrown copy does run.
        // Host counts axes only among roots, which leaves the template out.
        var axe = Make("Axe", Make("Prefabs", active: false), tag: "Arma");
        Add<AxeRotator>(axe, ("rotationSpeed", 720f));
        axe.AddComponent<Rigidbody>();
        MakeCollider(axe, 0.3f, false);

        var axeThrow = Add<AxeThrow>(player, ("playerHasAxe", true), ("speed", 20f), ("axePrefab", axe),
            ("spawnPoint", spawnPoint.transform), ("axe1Instance", heldAxe));
        Add<Reticolo>(player, ("throwForce", 20f), ("sciaSparo", trail), ("axeIcon", icon));
        Add<UIReloadTime>(player, ("axeThrow", axeThrow), ("axeIconReloadTime", icon));
        return (player, ui);
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float z = 0, bool active = true, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.SetParent(parent?.transform);
        made.transform.localPosition = new Vector3(x, 0, z);
        made.SetActive(active);
        return made;
    }

    /// <summary>Adds a component and sets its serialized fields by name; an enum field takes its value's name.</summary>
    static T Add<T>(GameObject target, params (string field, object value)[] fields) where T : Component, new()
    {
        // Fields are set after AddComponent yet before Awake only because the call is made inside
        // a scene builder, where waking is deferred. Outside one, Awake would run before these
        // assignments.
        var component = target.AddComponent<T>();
        foreach (var (name, value) in fields)
        {
            // The field must be declared on T itself, because GetField does not return private
            // fields of base classes. A wrong name yields null here.
            var field = typeof(T).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            field.SetValue(component, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, (string)value) : value);
        }
        return component;
    }

    static void MakeCollider(GameObject target, float radius, bool isTrigger)
    {
        var collider = target.AddComponent<Collider>();
        (collider.radius, collider.isTrigger) = (radius, isTrigger);
    }

    static GameObject MakeButton(string name, GameObject parent, Action onClick)
    {
        var button = Make(name, parent);
        button.AddComponent<Button>().onClick = onClick;
        return button;
    }

    /// <summary>A window of three pages, Page1 to Page3, paged by its PageManager.</summary>
    static PageManager PageWindow(string name, GameObject ui)
    {
        var window = Make(name, ui);
        var pages = new[] { Make("Page1", window), Make("Page2", window), Make("Page3", window) };
        return Add<PageManager>(window, ("pageWindow", window), ("pagePanels", pages));
    }

    static void MakePickup(string type, float x, float z, float newReloadSpeed = 999f)
    {
        var pickup = Make(type + "Pickup", x: x, z: z);
        MakeCollider(pickup, 0.5f, false);
        Add<Pickup>(pickup, ("tipoPickup", type), ("rotatingSpeed", 90f), ("newReloadSpeed", newReloadSpeed));
    }

    static void MakeTeleport(float z, bool goBackMode)
    {
        // A trigger of radius 1 meets the player's 0.5 within 1.5 units, giving OnTriggerEnter and
        // then OnTriggerStay each step it stays.
        var teleport = Make(goBackMode ? "TeleportBack" : "Teleport", z: z);
        MakeCollider(teleport, 1, true);
        Add<Teleport>(teleport, ("goBackMode", goBackMode));
    }
}
