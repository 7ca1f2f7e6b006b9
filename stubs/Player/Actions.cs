// The user's input, which Unity takes from the screen, pointer and keyboard: the player reads actions
// one a line, plays each before the next frame, and shows the screen as text (nothing is drawn).
// PATH names an active object by its names from a scene root, e.g. Scene_Login/loginButton.
//   click PATH           a click on the object (handlers of the object or its nearest parent that has any);
//                        PATH#N is the N-th object of that path (as show lists them)
//   hold PATH            a long press: pointer down, the frames of its long-press trigger, pointer up
//   type PATH TEXT       an InputField's text        pick PATH N      a Dropdown's or Slider's value
//   key NAME             a KeyCode, pressed for one frame
//   mouse X Y [down|up]  the pointer at screen pixel X Y, the left button pressed or released there
//   wait N               N frames (any other line is followed by one)
//   show [PATH]          each active object under PATH (all without), its path and what it shows
//   camera [FILE]        the image file held before the device's camera from then on (none without FILE)
//   file [PATH]          the path the next file dialog (open or save) or gallery pick answers (cancels without)
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;

public static class Actions
{
    /// <summary>A line the player can't play: one error line, and the run goes on.</summary>
    class Unreadable : Exception
    {
        public Unreadable(string message) : base(message) { }
    }

    /// <summary>
    /// Plays each line of the input until it ends or the program quits. The scene loads in the first
    /// frame and starts in the second, so those run before the first line is played.
    /// </summary>
    public static void Play(TextReader input)
    {
        string line = input.ReadLine();
        if (line != null) Program.Run(2);
        for (; line != null && !Host.QuitRequested; line = input.ReadLine())
        {
            int frames = 1;
            try
            {
                frames = Do(line.Split(' ', StringSplitOptions.RemoveEmptyEntries), line);
            }
            catch (Unreadable e)
            {
                Console.Error.WriteLine("Can't play \"" + line + "\": " + e.Message);
            }
            catch (Exception e)
            {
                // As in Unity, the program's exception is logged and the frames go on.
                Debug.LogException(e);
            }
            Program.Run(frames);
        }
    }

    /// <summary>Plays one action; returns the frames to run after it.</summary>
    static int Do(string[] words, string line)
    {
        switch (Word(words, 0))
        {
            case "click":
                Send<IPointerClickHandler>(Find(Word(words, 1)), (h, data) => h.OnPointerClick(data));
                return 1;
            case "hold":
                var held = Find(Word(words, 1));
                Send<IPointerDownHandler>(held, (h, data) => h.OnPointerDown(data));
                float seconds = held.GetComponents<ObservableLongPointerDownTrigger>().Select(t => t.IntervalSecond).DefaultIfEmpty(1f).Max();
                Program.Run((int)Math.Ceiling(seconds / Program.FrameTime) + 1);
                Send<IPointerUpHandler>(held, (h, data) => h.OnPointerUp(data));
                return 1;
            case "type":
                var field = Get<InputField>(Word(words, 1));
                field.text = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries).ElementAtOrDefault(2) ?? "";
                return 1;
            case "pick":
                var picked = Find(Word(words, 1));
                float value = Number(Word(words, 2));
                if (picked.GetComponents<Dropdown>().FirstOrDefault() is Dropdown dropdown) dropdown.value = (int)value;
                else Get<Slider>(words[1]).value = value;
                return 1;
            case "key":
                if (!Enum.TryParse(Word(words, 1), true, out KeyCode key) || !Enum.IsDefined(key)) throw new Unreadable("no key " + words[1]);
                Host.SetKey(key, true);
                Program.Run(1);
                Host.SetKey(key, false);
                return 1;
            case "mouse":
                Host.MousePosition = new Vector3(Number(Word(words, 1)), Number(Word(words, 2)));
                if (words.Length > 3 && words[3] != "down" && words[3] != "up") throw new Unreadable("down or up, not " + words[3]);
                if (words.Length > 3) Host.SetMouseButton(0, words[3] == "down");
                return 1;
            case "wait":
                return (int)Number(Word(words, 1));
            case "show":
                Show(words.ElementAtOrDefault(1));
                return 1;
            case "camera":
                string image = Rest(line);
                Host.CameraPicture = image == null ? null : Picture(image);
                return 1;
            case "file":
                string answer = Rest(line);
                Host.FileAnswer = answer == null ? null : Path.GetFullPath(answer);
                return 1;
            default:
                throw new Unreadable("no such action");
        }
    }

    // The line after its action's word, which may hold spaces (a file's path); null when nothing follows.
    static string Rest(string line) => line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries).ElementAtOrDefault(1)?.Trim();

    static Texture2D Picture(string file)
    {
        var picture = new Texture2D(2, 2);
        if (!File.Exists(file) || !picture.LoadImage(File.ReadAllBytes(file))) throw new Unreadable("no image " + file);
        return picture;
    }

    static string Word(string[] words, int i) => i < words.Length ? words[i] : throw new Unreadable("too short");

    static float Number(string word) =>
        float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : throw new Unreadable("not a number: " + word);

    // PATH#N is the N-th active object of that path, in the order show lists them.
    static GameObject Find(string path)
    {
        int at = path.LastIndexOf('#');
        if (at > 0 && int.TryParse(path.Substring(at + 1), out int n)) path = path.Substring(0, at);
        else n = 1;
        return Host.Objects().Where(o => o.path == path).Skip(n - 1).FirstOrDefault().go ?? throw new Unreadable("no active object " + path);
    }

    static T Get<T>(string path) where T : Component =>
        Find(path).GetComponent<T>() ?? throw new Unreadable("no " + typeof(T).Name + " on " + path);

    /// <summary>
    /// Sends a pointer event as Unity's event system does: to the enabled handlers of the object
    /// under the pointer, or else of its nearest parent that has any; a handler's exception is logged.
    /// </summary>
    static void Send<T>(GameObject target, Action<T, PointerEventData> handler)
    {
        var data = new PointerEventData(null) { position = Host.MousePosition, pressPosition = Host.MousePosition, pointerEnter = target };
        for (var t = target.transform; t != null; t = t.parent)
        {
            var handlers = t.gameObject.GetComponents<T>().Where(h => ((Behaviour)(object)h).isActiveAndEnabled).ToArray();
            foreach (var h in handlers)
            {
                try
                {
                    handler(h, data);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            if (handlers.Length > 0) return;
        }
    }

    /// <summary>Prints each active object under the path (every one without a path) and what it shows.</summary>
    static void Show(string path)
    {
        var shown = Host.Objects().Where(o => path == null || o.path == path || o.path.StartsWith(path + "/")).ToList();
        if (shown.Count == 0) throw new Unreadable("no active object " + path);
        foreach (var (objectPath, go) in shown)
            Console.WriteLine(objectPath + string.Concat(go.GetComponents<Component>().Select(Shows)));
    }

    static string Shows(Component c) => c switch
    {
        Text text => " Text=" + JsonConvert.ToString(text.text),
        TextMesh mesh => " Text=" + JsonConvert.ToString(mesh.text),
        InputField field => " InputField=" + JsonConvert.ToString(field.text),
        Toggle toggle => " Toggle=" + (toggle.isOn ? "on" : "off"),
        Slider slider => " Slider=" + slider.value.ToString(CultureInfo.InvariantCulture),
        Dropdown list => " Dropdown=" + list.value + (list.value < list.options.Count ? " " + JsonConvert.ToString(list.options[list.value].text) : ""),
        Image image when image.sprite != null => " Image=" + image.sprite.name,
        Button button when !button.interactable => " Button=not interactable",
        _ => "",
    };
}
