// The host's part: plays Unity's loop on the console. Each typed line is one command, then one frame.
using System;
using System.Globalization;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using Models;

if (args.Length == 2 && args[0] == "translate")
{
    if (!Enum.TryParse(args[1], out Race race))
    {
        Console.WriteLine("unknown race: " + args[1]);
        return 1;
    }
    var (baseText, translated) = Scene.BuildTranslate(race);
    for (string line; (line = Console.ReadLine()) != null;)
    {
        baseText.text = line;
        Engine.Frame(Scene.FrameSeconds);
        Console.WriteLine(translated.text);
    }
    return 0;
}

var canvas = Scene.BuildMainMenu().transform;
Engine.Frame(Scene.FrameSeconds);
for (string line; (line = Console.ReadLine()) != null;)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    var command = words.FirstOrDefault();
    if (command == null)
        continue;
    var paths = command is "click" or "drag" ? words.Skip(1).Select(path => Scene.Find(canvas, path)).ToArray() : new Transform[0];
    if (paths.Contains(null))
        Console.WriteLine("no such object: " + words[Array.IndexOf(paths, null) + 1]);
    else if (command == "screen" && words.Length == 1)
        Print(canvas, 0);
    else if (command == "click" && paths.Length == 1)
        Engine.Click(paths[0].gameObject);
    else if (command == "drag" && paths.Length is 1 or 2)
        Engine.Drag(paths[0].gameObject, paths.Length == 2 ? paths[1].gameObject : null);
    else if (command == "key" && words.Length == 2 && Enum.TryParse(words[1], out KeyCode key))
        Engine.PressKey(key);
    else if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
    {
        for (var i = 1; i < Math.Round(seconds / Scene.FrameSeconds); i++)
            Engine.Frame(Scene.FrameSeconds);
    }
    else
        Console.WriteLine("unknown command: " + line);
    Engine.Frame(Scene.FrameSeconds);
}
return 0;

void Print(Transform parent, int depth)
{
    foreach (var child in Enumerable.Range(0, parent.childCount).Select(parent.GetChild).Where(c => c.gameObject.activeSelf))
    {
        var line = new string(' ', depth * 2) + child.name;
        var text = child.GetComponent<Text>();
        if (text != null && text.enabled)
            line += " \"" + text.text + "\"";
        var image = child.GetComponent<Image>();
        if (image != null && image.fillAmount < 1)
            line += $" fill={image.fillAmount:0.00}";
        var x = ((RectTransform)child).anchoredPosition.x;
        if (x != 0)
            line += $" x={x:0}";
        Console.WriteLine(line);
        Print(child, depth + 1);
    }
}
