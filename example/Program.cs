// The start: loads "Main Menu" and runs the game, one command a line from standard input (README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        if (args.Length > 0)
            Application.platform = Enum.Parse<RuntimePlatform>(args[0]);
        Scenes.Register();
        Engine.LoadScene("Main Menu");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // A new scene shows its first frame before the player can act.
            if (Engine.justLoaded)
                Engine.Frame();
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (words.FirstOrDefault())
                {
                    case null:
                        break;
                    case "click":
                        Click(words[1], words.Skip(2).ToArray());
                        break;
                    case "key":
                        Engine.Press(Enum.Parse<KeyCode>(words[1]));
                        break;
                    case "wait":
                        Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                        break;
                    case "drive":
                        Scenes.Drive(words[1], words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : 0);
                        Engine.Frame();
                        break;
                    case "show":
                        Console.Write(Engine.Show());
                        break;
                    default:
                        Console.WriteLine("Commands: click TYPE.METHOD [N], key Escape, wait SECONDS, drive TAG [DEGREES], show");
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }
        }
    }

    // Presses the button wired to a public method of the active script of that type, then one frame.
    static void Click(string target, string[] args)
    {
        var name = target.Split('.');
        var type = typeof(MainMenu).Assembly.GetType(name[0]);
        var script = typeof(UnityEngine.Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null);
        var method = type.GetMethod(name[1]);
        method.Invoke(script, method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType)).ToArray());
        Engine.Frame();
    }
}
