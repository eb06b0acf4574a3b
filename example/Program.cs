// The start: builds the scene, runs frames of 1/60 s and takes a player's commands, one a line,
// from standard input (shared/design.md, "The example").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Host runs the scene from text commands. Every command that changes state ends by stepping the
/// engine one or more frames of Frame seconds, and every answer or printout goes to the writer
/// passed to the constructor, so tests can capture it.
/// </summary>
public sealed class Host
{
    /// <summary>
    /// One frame is 1/60 s, about 0.01667 s. Wait turns seconds into a whole count of these frames.
    /// </summary>
    public const float Frame = 1f / 60;
    readonly TextWriter output;

    public Host(TextWriter output)
    {
        this.output = output;
        // The order matters: the engine is reset, then the screen size is set, then the scene is
        // built. Scene.WorldButton places buttons from Screen.width and Screen.height, so the size
        // must be known before Build runs.
        Engine.Reset();
        Screen.width = 480;
        Screen.height = 854;
        Scene.Build();
        // One step right after building lets the new components run a first frame before any
        // command arrives.
        Engine.Step(Frame);
    }

    public static void Main()
    {
        // Lines are read until standard input ends, and each one is handed to Run.
        Host host = new Host(Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null) host.Run(line);
    }

    /// <summary>Carries out one command line; a bad one is answered with one line.</summary>
    public void Run(string line)
    {
        // Splitting on spaces with empty entries dropped lets words be separated by several
        // spaces. A blank or all-space line gives no words and is ignored.
        string[] word = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0) return;
        string arg = word.Length > 1 ? word[1] : null;
        switch (word[0])
        {
            // Each case's when clause checks the word count and parses any numbers. A line that
            // fails its clause drops out of the switch to the "bad command" answer, e.g. "wait x"
            // or "tap 10".
            case "wait" when word.Length == 2 && Number(arg, out float seconds):
                Wait(seconds);
                return;
            case "tap" when word.Length == 3 && Number(arg, out float x) && Number(word[2], out float y):
                Tap(new Vector2(x, y));
                return;
            case "button" when word.Length == 2:
                // The button is found by its function name, e.g. "PlayMM". It is then tapped at
                // the camera's screen projection of its world position.
                UIObject button = ActiveButton(arg);
                if (button == null) output.WriteLine("no active button " + arg);
                else Tap(Camera.main.WorldToScreenPoint(button.transform.position));
                return;
            case "click" when word.Length >= 2:
                // Substring(6) skips "click" and the space after it, and the final Trim drops any
                // extra spaces. Taking the rest of the line keeps names with spaces whole, so
                // "click Toggle Ice" looks up "Toggle Ice".
                Click(line.Trim().Substring(6).Trim());
                return;
            case "slide" when word.Length == 3 && Number(word[2], out float value):
                Slider slider = Active<Slider>().FirstOrDefault(s => s.name == arg);
                if (slider == null) output.WriteLine("no active slider " + arg);
                else
                {
                    // The value is set directly rather than dragged, and then one frame is stepped
                    // so that scripts reading the slider see the new value.
                    slider.value = value;
                    Engine.Step(Frame);
                }
                return;
            case "focus" when arg == "on" || arg == "off":
                Engine.Focus(arg == "on");
                return;
            case "ad" when word.Length == 2 && Enum.TryParse(arg, true, out ShowResult result):
                // The result name is parsed ignoring case and stored for the next advert. No frame
                // is stepped.
                Advertisement.nextResult = result;
                return;
            case "screen" when word.Length == 1:
                PrintScreen();
                return;
        }
        output.WriteLine("bad command: " + line.Trim());
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same under any locale. NumberStyles.Float
    /// accepts a sign, a decimal point and an exponent.
    /// </summary>
    static bool Number(string text, out float value) =>
        float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    public void Wait(float seconds)
    {
        // The seconds are rounded to the nearest whole number of frames, so "wait 0.5" steps 30
        // frames. A value under half a frame, or a negative one, steps none.
        for (int i = (int)Math.Round(seconds / Frame); i > 0; i--) Engine.Step(Frame);
    }

    /// <summary>A finger down at a screen point for one frame, then up for one frame.</summary>
    public void Tap(Vector2 point)
    {
        // The press and the release each get their own frame, so scripts see the finger down
        // before they see it lifted.
        Input.Press(point);
        Engine.Step(Frame);
        Input.Release();
        Engine.Step(Frame);
    }

    /// <summary>The event system selects the active Button or Toggle called name, a Toggle flips, its listeners run.</summary>
    void Click(string name)
    {
        // Only active, enabled Buttons and Toggles are searched, and the first one with the exact
        // name is used.
        Behaviour control = Active<Behaviour>().FirstOrDefault(c => (c is Button || c is Toggle) && c.name == name);
        if (control == null)
        {
            output.WriteLine("no active button or toggle " + name);
            return;
        }
        // The control is selected before its listeners run, so a handler that reads the event
        // system's selection sees this control.
        EventSystem.current.SetSelectedGameObject(control.gameObject);
        try
        {
            if (control is Toggle toggle)
            {
                // The toggle's value is flipped, and its listeners are called with the new value.
                toggle.isOn = !toggle.isOn;
                toggle.onValueChanged.Invoke(toggle.isOn);
            }
            else ((Button)control).onClick.Invoke();
        }
        catch (Exception e)
        {
            // An exception thrown by a listener becomes one output line. The frame below is still
            // stepped afterwards.
            output.WriteLine("Exception in " + name + ": " + e.GetType().Name + ": " + e.Message);
        }
        Engine.Step(Frame);
    }

    /// <summary>
    /// A component counts as active only if it is not destroyed and its object is active in the
    /// hierarchy. Behaviours must also be enabled; other components pass on the first two tests
    /// alone.
    /// </summary>
    static IEnumerable<T> Active<T>() where T : Component =>
        Engine.components.OfType<T>().Where(c => !c.destroyed && c.gameObjectRaw.activeInHierarchy && (!(c is Behaviour b) || b.enabled));

    /// <summary>
    /// fcn.ToString() is the enum member's name, so "button PlayMM" matches Function.PlayMM. A
    /// button whose collider is disabled is skipped, even though it is still listed by PrintScreen.
    /// </summary>
    static UIObject ActiveButton(string function) =>
        Active<UIObject>().FirstOrDefault(b => b.fcn.ToString() == function && b.GetComponent<Collider>().enabled);

    /// <summary>The objects in play: the children of the lanes' holders and of the tutorial's parent.</summary>
    public static GameObject[] InPlay()
    {
        Lanes lanes = UnityEngine.Object.FindObjectOfType<Lanes>();
        // The three holders are read from the Lanes object and its LaneObjectsScript. Null holders
        // are skipped, and only their direct children are gathered.
        GameObject[] holders = { lanes.holder, lanes.GetComponent<LaneObjectsScript>().alienHolder, lanes.parent };
        return holders.Where(h => h != null).SelectMany(h => h.transform.children).Select(t => t.gameObject).ToArray();
    }

    /// <summary>Prints what is on screen, one line each.</summary>
    public void PrintScreen()
    {
        // Sections print in a fixed order: screens, texts, images, sprites, controls, buttons,
        // objects in play, and sounds. Fully transparent texts, images and sprites are left out.
        foreach (GameObject screen in Engine.objects.Where(go => Scene.Screens.Contains(go.name) && go.activeInHierarchy))
            output.WriteLine("screen " + screen.name);
        foreach (Text text in Active<Text>().Where(t => t.color.a > 0))
            output.WriteLine("text " + text.name + ": \"" + text.text.Replace("\n", "\\n") + "\"");
        foreach (Image image in Active<Image>().Where(i => i.color.a > 0))
            output.WriteLine("image " + image.name + (image.fillAmount < 1 ? string.Format(CultureInfo.InvariantCulture, " fill {0:0.00}", image.fillAmount) : ""));
        foreach (SpriteRenderer sprite in Active<SpriteRenderer>().Where(r => r.GetComponent<RectTransform>() != null && r.color.a > 0))
            output.WriteLine(string.Format("sprite {0} #{1:X2}{2:X2}{3:X2}", sprite.name, (int)Math.Round(sprite.color.r * 255), (int)Math.Round(sprite.color.g * 255), (int)Math.Round(sprite.color.b * 255)));
        foreach (Behaviour control in Active<Behaviour>().Where(c => c is Button || c is Toggle || c is Slider))
            output.WriteLine(control is Toggle t ? "toggle " + t.name + (t.isOn ? " on" : " off")
                : control is Slider s ? "slider " + s.name + " " + s.value.ToString(CultureInfo.InvariantCulture) : "control " + control.name);
        foreach (UIObject button in Active<UIObject>())
        {
            Vector3 p = Camera.main.WorldToScreenPoint(button.transform.position);
            // Screen positions are rounded to whole pixels, so the printed numbers can be passed
            // straight back to "tap".
            output.WriteLine("button " + button.fcn + " at (" + Math.Round(p.x) + ", " + Math.Round(p.y) + ")");
        }
        foreach (GameObject thing in InPlay())
        {
            // Anything carrying a Bullet component is printed as "cannonball" whatever its object
            // name is.
            string name = thing.GetComponent<Bullet>() != null ? "cannonball" : thing.name;
            Vector3 p = thing.transform.position;
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "object {0} at ({1:0.00}, {2:0.00})", name, p.x, p.y));
        }
        foreach (AudioSource source in Active<AudioSource>().Where(s => s.isPlaying))
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "sound {0} volume {1:0.00}", source.clip.name, source.volume));
    }
}
