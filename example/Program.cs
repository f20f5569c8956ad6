// Plays the host's part: loads "Splash", then runs one typed command a line until the input ends or
// the game quits, and prints the scene's name, each Text on screen and where the bike is.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

const float Frame = 1 / 60f;
Scenes.Register();
Host.Load("Splash");
Show();
string line;
while (!Host.Quit && (line = Console.ReadLine()) != null)
{
    string[] words = line.Trim().Split(' ', 2);
    string rest = words.Length > 1 ? words[1] : null;
    if (words[0] == "wait")
    {
        for (int i = (int)Math.Round(Number(rest) * 60); i > 0 && !Host.Quit; i--) Host.Step(Frame);
    }
    else if (words[0] == "axis")
    {
        string[] axis = rest.Split(' ');
        Host.Axes[axis[0]] = Number(axis[1]);
    }
    else if (words[0] == "ride")
    {
        if (!Scenes.Ride(rest)) Console.WriteLine("nothing to ride through named " + rest);
    }
    else if (words[0] != "") Press(words[0], rest);
    Show();
}

static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

// Clicks the button wired to that public method of a script in the scene: a frame runs (the scene's
// first one runs Start), the click lands, and the next frame runs.
static void Press(string method, string argument)
{
    Button button = GameObject.Find(method + " " + argument)?.GetComponent<Button>();
    var (script, info) = (from candidate in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
                          let found = candidate.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                          where found != null && found.GetParameters().Length == (argument == null ? 0 : 1)
                          select (candidate, found)).FirstOrDefault();
    if (button != null && !button.interactable) Console.WriteLine("that button is locked");
    else if (script == null) Console.WriteLine("no such button: " + method);
    else
    {
        Host.Step(Frame);
        info.Invoke(script, argument == null ? null : new object[] { int.Parse(argument) });
        Host.Step(Frame);
    }
}

// Off screen: the object or a parent slid 1000 to the side or 700 below, where the panels wait.
static bool OnScreen(Transform ui) =>
    ui == null || !(ui is RectTransform rect && (Math.Abs(rect.anchoredPosition.x) >= 1000 || rect.anchoredPosition.y <= -700)) && OnScreen(ui.parent);

static void Show()
{
    Console.WriteLine("[" + Host.Scene + "]");
    foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && OnScreen(t.transform)))
        Console.WriteLine("  " + text.gameObject.name + ": " + text.text);
    GameObject bike = GameObject.FindGameObjectWithTag("Player");
    if (bike != null) Console.WriteLine("  bike at " + bike.transform.position);
}
