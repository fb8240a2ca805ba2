// The start: does Unity's part for the game in src/. It builds and registers the three scenes,
// loads scene 0 and runs the commands typed on standard input, one a line:
//   wait S          runs S seconds of frames
//   key K           presses key K (L kick, M punch, B bat, U pick up, Space jump, Escape) for one frame
//   click NAME [N]  presses a UI button: calls public method NAME (with int N) on the loaded scene's scripts
//   show            prints the screen: UI under the Canvas, tagged objects in the world, saved prefs
//   gizmos          runs OnDrawGizmos on every component, as the editor's scene view does
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    public static class Game
    {
        public static readonly string PrefsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "brawler", "PlayerPrefs.txt");

        public static void Main()
        {
            Start(PrefsFile);
            string line;
            while (!Engine.quit && (line = Console.ReadLine()) != null)
                if (line.Trim().Length > 0) Command(line);
        }

        public static void Start(string prefsFile)
        {
            Engine.Reset(prefsFile);
            Engine.AddScene(0, Scenes.Loading);
            Engine.AddScene(1, Scenes.Menu);
            Engine.AddScene(2, Scenes.Game);
            Engine.LoadScene(0);
        }

        public static void Command(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds)) Engine.Run(seconds);
            else if (words[0] == "key" && words.Length == 2 && Enum.TryParse<KeyCode>(words[1], true, out var key)) Engine.Press(key);
            else if (words[0] == "click" && words.Length >= 2) Click(words[1], words.Length > 2 ? int.Parse(words[2], CultureInfo.InvariantCulture) : null);
            else if (words[0] == "show") Show();
            else if (words[0] == "gizmos") Engine.DrawGizmos();
            else Console.WriteLine($"unknown command: {line}");
        }

        static void Click(string method, int? number)
        {
            // A button reaches the public methods of the scene's scripts.
            var scripts = Engine.Objects.ToList().SelectMany(o => o.GetComponents<MonoBehaviour>())
                .Where(s => s.isActiveAndEnabled && s.GetType().GetMethod(method, number == null ? Type.EmptyTypes : new[] { typeof(int) }) != null).ToList();
            if (scripts.Count == 0) Console.WriteLine($"no button calls {method} here");
            foreach (var script in scripts) Engine.Send(script, method, number);
        }

        static void Show()
        {
            foreach (var canvas in Engine.Objects.Where(o => o.name == "Canvas" && o.activeInHierarchy).ToList())
                foreach (var t in canvas.GetComponentsInChildren<Transform>().Where(t => t.gameObject.activeInHierarchy))
                {
                    int depth = 0;
                    for (var p = t.parent; p != null; p = p.parent) depth++;
                    var shown = t.GetComponent<Text>() is Text text ? $": {text.text?.Replace('\n', ' ')}"
                        : t.GetComponent<Slider>() is Slider slider ? $" value {slider.value:0.##}"
                        : t.GetComponent<Image>() is Image image ? $" fill {image.fillAmount:0.##}" : "";
                    Console.WriteLine($"{new string(' ', 2 * depth)}{t.name}{shown}");
                }
            foreach (var o in Engine.Objects.Where(o => o.tag != "Untagged" && o.activeInHierarchy))
                Console.WriteLine($"{o.tag} {o.name} {o.transform.position}");
            Console.WriteLine("prefs " + string.Join(", ", PlayerPrefs.All.Select(p => $"{p.Key}={Convert.ToString(p.Value, CultureInfo.InvariantCulture)}")));
        }
    }
}
