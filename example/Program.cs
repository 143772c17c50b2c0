// A console host that does Unity's part: it loads the scenes, runs the frames and turns typed keys
// and clicks into input, then prints what a player would see. One command a line:
//   KEYS [N]    hold KEYS for N steps: - for nothing, or letters of W S (forward, back),
//               A D (turn left, right) and M (left mouse button)
//   click NAME  press the button NAME, where one of that name is shown
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    const string Usage = "usage: KEYS [N] (KEYS: - or letters of W S A D M; N steps, 1 if left out) | click NAME";

    static void Main()
    {
        Start();
        Console.WriteLine(Status());
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var said = Run(line);
            if (said != "") Console.WriteLine(said);
            Console.WriteLine(Status());
        }
    }

    /// <summary>Starts the game from an empty world in scene 0.</summary>
    public static void Start()
    {
        GameManager.instance = null;
        Engine.Scenes = Scenes.BuildOrder;
        Engine.Boot();
    }

    /// <summary>Carries out one command; returns what it has to say of it, or "".</summary>
    public static string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "click")
        {
            var button = Engine.Objects.Where(o => o.name == words[1] && o.activeInHierarchy).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
            if (button == null) return "no button " + words[1] + " is shown here";
            Hold("-", button.onClick);
            return "";
        }
        var steps = 1;
        if (words.Length == 0 || words.Length > 2 || (words.Length == 2 && (!int.TryParse(words[1], out steps) || steps < 1))
            || (words[0] != "-" && words[0].ToUpperInvariant().Any(key => !"WSADM".Contains(key))))
            return Usage;
        for (var i = 0; i < steps && !Engine.QuitRequested; i++) Hold(words[0].ToUpperInvariant());
        return "";
    }

    static void Hold(string keys, Action click = null)
    {
        float Axis(char plus, char minus) => (keys.Contains(plus) ? 1 : 0) - (keys.Contains(minus) ? 1 : 0);
        Engine.SetInput(Axis('W', 'S'), Axis('D', 'A'), keys.Contains('M'), click);
        Engine.Step();
    }

    /// <summary>One line of key=value fields, leaving out what the scene lacks.</summary>
    public static string Status()
    {
        var fields = "scene=" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
        var player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            var (p, f) = (player.transform.position, player.transform.forward);
            var facing = ((int)Math.Round(Math.Atan2(f.x, f.z) * 180 / Math.PI) + 360) % 360;
            var equipment = new[] { "AsciaPosition", "Scudo", "Elmo" }.Where(n => player.transform.Find(n).gameObject.activeSelf);
            fields += $" player={Tenths(p.x)},{Tenths(p.y)},{Tenths(p.z)} facing={facing} equipment={List(equipment)}";
        }
        var ui = GameObject.FindGameObjectWithTag("UI");
        if (ui != null)
        {
            fields += " shown=" + List(Shown(ui).Select(o => o.GetComponent<PageManager>() == null ? o.name
                : o.name + "/" + Shown(o).FirstOrDefault(page => page.name.StartsWith("Page"))?.name));
            var reload = ui.transform.Find("Ascia_Reload");
            if (reload != null && reload.gameObject.activeSelf)
                fields += Invariant($" reload={reload.Find("AxeIcon").GetComponent<Image>().fillAmount:0.00}");
        }
        if (player != null)
            fields += $" axes={Engine.Objects.Count(o => o.transform.parent == null && o.CompareTag("Arma"))} enemies={Engine.Objects.Count(o => o.GetComponent<Enemy>() != null)}";
        var background = Engine.Objects.Select(o => o.GetComponent<SpriteRenderer>()).FirstOrDefault(r => r != null);
        if (background != null) fields += Invariant($" background={background.color.r:0.00},{background.color.g:0.00},{background.color.b:0.00}");
        return fields;
    }

    static IEnumerable<GameObject> Shown(GameObject parent) =>
        Engine.Objects.Where(o => o.transform.parent == parent.transform && o.activeSelf);

    static string List(IEnumerable<string> names) => names.Any() ? string.Join(",", names) : "-";
    static string Tenths(float value) => (MathF.Round(value, 1) + 0f).ToString("0.0", CultureInfo.InvariantCulture);
    static string Invariant(FormattableString text) => text.ToString(CultureInfo.InvariantCulture);
}
