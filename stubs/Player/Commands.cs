// The start: does the Unity player's part. Turns typed commands into mouse, key and UI input, runs
// frames, and prints the scene's state on "show". X and Y are world coordinates.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public partial class Game
    {
        public const string Usage = "usage: click NAME | hover NAME | move X Y | lclick X Y | rclick X Y | ldrag X1 Y1 X2 Y2"
            + " | mdrag X1 Y1 X2 Y2 | scroll N | key Escape|R | wait S | set NAME V | type digit|phone TEXT | show";

        /// <summary>Runs one command, at least one frame; a bad one prints the usage line.</summary>
        public void Run(string line)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return;
            try
            {
                if (!Dispatch(w)) Console.WriteLine(Usage);
            }
            catch (FormatException)
            {
                Console.WriteLine(Usage);
            }
        }

        private bool Dispatch(string[] w)
        {
            bool mouse = Camera.main != null;
            switch (w[0])
            {
                case "click" when w.Length == 2:
                    Click(w[1]);
                    return true;
                case "hover" when w.Length == 2:
                    Hover(w[1]);
                    return true;
                case "move" when w.Length == 3 && mouse:
                    // Unity's Input.mousePosition is read-only and follows the real pointer. Here
                    // the host writes it, and the value stays until the next write.
                    Input.mousePosition = Screen(w[1], w[2]);
                    PlayerLoop.RunFrame();
                    return true;
                case "lclick" or "rclick" when w.Length == 3 && mouse:
                    Press(w[0] == "lclick" ? 0 : 1, Screen(w[1], w[2]), Screen(w[1], w[2]), 0);
                    return true;
                case "ldrag" or "mdrag" when w.Length == 5 && mouse:
                    Press(w[0] == "ldrag" ? 0 : 2, Screen(w[1], w[2]), Screen(w[3], w[4]), 10);
                    return true;
                case "scroll" when w.Length == 2:
                    Input.SetAxis("Mouse ScrollWheel", Number(w[1]) * 0.1f);
                    PlayerLoop.RunFrame();
                    return true;
                case "key" when w.Length == 2 && Enum.TryParse(w[1], out KeyCode key) && key != KeyCode.None:
                    Input.PressKey(key);
                    PlayerLoop.RunFrame();
                    return true;
                case "wait" when w.Length == 2:
                    // Time moves here only in frames of the fixed 0.02 s step, not by the clock.
                    // So "wait 1" runs 50 frames, and "wait 0" still runs one.
                    for (int frames = Math.Max(1, (int)Math.Round(Number(w[1]) / Time.deltaTime)); frames > 0; frames--)
                        PlayerLoop.RunFrame();
                    return true;
                case "set" when w.Length == 3 && Find(w[1])?.GetComponent<TMP_Dropdown>() != null:
                    Find(w[1]).GetComponent<TMP_Dropdown>().value = int.Parse(w[2], CultureInfo.InvariantCulture);
                    PlayerLoop.RunFrame();
                    return true;
                case "type" when w.Length == 3 && (w[1] == "digit" || w[1] == "phone"):
                    TMP_InputValidator validator = w[1] == "digit" ? new TMP_DigitValidator() : new TMP_PhoneNumberValidator();
                    string text = "";
                    int caret = 0;
                    foreach (char ch in w[2]) validator.Validate(ref text, ref caret, ch);
                    Console.WriteLine($"text: {text} caret: {caret}");
                    PlayerLoop.RunFrame();
                    return true;
                case "show" when w.Length == 1:
                    Show();
                    PlayerLoop.RunFrame();
                    return true;
                default:
                    return false;
            }
        }

        private static float Number(string text) => float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);

        // Where the world point X, Y is on the screen.
        private static Vector3 Screen(string x, string y)
        {
            Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(Number(x), Number(y), 0));
            return new Vector3(screen.x, screen.y, 0);
        }

        // Down at from; held while the mouse moves to the other end over that many frames; up there.
        private static void Press(int button, Vector3 from, Vector3 to, int moves)
        {
            Input.mousePosition = from;
            Input.SetMouseButton(button, true);
            PlayerLoop.RunFrame();
            for (int k = 1; k <= moves; k++)
            {
                Input.mousePosition = from + (to - from) * (k / (float)moves);
                PlayerLoop.RunFrame();
            }
            Input.SetMouseButton(button, false);
            PlayerLoop.RunFrame();
        }

        private void Click(string name)
        {
            Button button = Find(name)?.GetComponent<Button>();
            if (button == null)
                Console.WriteLine($"click: there is no button {name}");
            else if (!button.gameObject.activeInHierarchy)
                Console.WriteLine($"click: {name} is not shown");
            else if (!button.enabled)
                Console.WriteLine($"click: {name} is disabled");
            else
            {
                // The listener is invoked directly. Unlike a real click through Unity's
                // EventSystem, no pointer-down, pointer-up or click events reach other components.
                // The only checks are that the object is active and the Button enabled.
                OverUI(() => button.onClick.Invoke());
                return;
            }
            PlayerLoop.RunFrame();
        }

        private void Hover(string name)
        {
            GameObject target = Find(name);
            if (target == null || !target.activeInHierarchy)
            {
                Console.WriteLine($"hover: {name} is not shown");
                PlayerLoop.RunFrame();
                return;
            }
            // Only the first IPointerEnterHandler on the object is called, whereas Unity's event
            // system calls every handler component on the target.
            OverUI(() => target.GetComponent<IPointerEnterHandler>()?.OnPointerEnter(new PointerEventData(EventSystem.current)));
        }

        // The pointer is over UI for one frame, in which the action runs.
        private static void OverUI(Action action)
        {
            // Being over UI is a flag set for one frame. It is not a raycast against the UI under
            // the mouse position, as it is in Unity.
            EventSystem.current.pointerOverUI = true;
            action();
            PlayerLoop.RunFrame();
            EventSystem.current.pointerOverUI = false;
        }

        private void Show()
        {
            string[] panels = { "GameLoaderPanel", "GamePanel", "InfoPanel" };
            if (Find("GamePanel") != null)
            {
                Console.WriteLine("panels: " + string.Join(" ", panels.Select(p => p + "=" + (Find(p).activeSelf ? "on" : "off"))));
                var outlined = Find("GamePanel").transform.GetComponentsInChildren<Outline>().Where(o => o.enabled).Select(o => o.name).ToList();
                Console.WriteLine("outlined: " + (outlined.Count == 0 ? "none" : string.Join(" ", outlined)));
                InputManager input = Find("InputManager").GetComponent<InputManager>();
                Console.WriteLine("LMouseDn: " + Methods(input.LMouseDn));
                Console.WriteLine("LMouseHd: " + Methods(input.LMouseHd));
                Console.WriteLine("LMouseUp: " + Methods(input.LMouseUp));
                GameObject pointer = Find("Pointer");
                Console.WriteLine($"pointer: {Place(pointer.transform.position)} {(pointer.GetComponent<SpriteRenderer>().enabled ? "shown" : "hidden")} text={Find("PointerText").GetComponent<Text>().text}");
                Camera camera = Camera.main;
                Vector3 eye = camera.transform.position;
                Console.WriteLine($"camera: ({N(eye.x)}, {N(eye.y)}, {N(eye.z)}) size={N(camera.orthographicSize)}");
            }
            foreach (string holder in new[] { "Buckets", "Mixers", "Transporters", "Storages", "TempObjects", "Pigments" })
            {
                if (Find(holder) == null) continue;
                foreach (Transform piece in Enumerable.Range(0, Find(holder).transform.childCount).Select(Find(holder).transform.GetChild))
                {
                    if (holder == "Pigments")
                    {
                        Color color = piece.GetComponentInChildren<SpriteRenderer>().color;
                        Console.WriteLine($"{holder}/{piece.name} at {Place(piece.position)} #{ColorUtility.ToHtmlStringRGB(color)}");
                        continue;
                    }
                    string line = $"{holder}/{piece.name} at {Place(piece.position)} z={N(piece.eulerAngles.z)}";
                    if (piece.childCount > 0)
                    {
                        Transform child = piece.GetChild(0);
                        line += $" | {child.name} at {Place(child.position)} z={N(child.eulerAngles.z)}";
                    }
                    Console.WriteLine(line);
                }
            }
            if (Find("ProgressPanel") != null)
            {
                foreach (Image cell in Find("ProgressPanel").transform.GetComponentsInChildren<Image>().Where(i => i.color != Color.white))
                    Console.WriteLine($"palette {cell.name} = #{ColorUtility.ToHtmlStringRGB(cell.color)}");
                Console.WriteLine("VersionText: " + Find("VersionText").GetComponent<Text>().text);
                Console.WriteLine("SelectionText: " + Find("SelectionText").GetComponent<TextMeshProUGUI>().text.Replace("\n", "\\n"));
            }
        }

        private static string Methods(Delegate handlers)
            => handlers == null ? "none" : string.Join(" ", handlers.GetInvocationList().Select(h => h.Method.DeclaringType.Name + "." + h.Method.Name));

        private static string Place(Vector3 position) => $"({N(position.x)}, {N(position.y)})";

        private static string N(float value)
        {
            string text = Math.Round(value, 2).ToString("0.##", CultureInfo.InvariantCulture);
            return text == "-0" ? "0" : text;
        }
    }
}
