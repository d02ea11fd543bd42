// The host's part, which Unity plays in the real program: loads the element data, builds the scene in
// code as a scene file would, calls Start, then runs one frame per typed command and prints what is shown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Expects the element data file as the first argument. Start is broadcast once, after the
    /// whole scene is wired, and then each typed line runs as one command and one frame until
    /// standard input ends.
    /// </summary>
    public static void Main(string[] args)
    {
        GameObject scene = BuildScene(LoadElements(args[0]));
        // BroadcastMessage walks only the active tree under the canvas, so the Tile, Ring and
        // Electron objects, which have no parent, never get Start or Update and are never matched
        // by Find or printed by show.
        scene.BroadcastMessage("Start");
        string line;
        while ((line = Console.ReadLine()) != null) Run(scene, line, Console.Out);
    }

    // One ElementData per line of JSON.
    public static List<ElementData> LoadElements(string path) =>
        File.ReadLines(path).Where(line => line.Trim() != "").Select(line =>
        {
            // Each non-blank line gives a new ElementData; FromJsonOverwrite fills only the public
            // or [SerializeField] fields that the line names and leaves the others at their
            // initial values.
            var data = ScriptableObject.CreateInstance<ElementData>();
            JsonUtility.FromJsonOverwrite(line, data);
            return data;
        }).ToList();

    // Canvas > Table, DetailWindow, FullScreen. The prefabs (Tile, Ring, Electron) stay outside it.
    public static GameObject BuildScene(List<ElementData> elements)
    {
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;

        // The tile original has an Image for the tile colour, the hover scaler, and three text
        // children, each named after the ElementUI field it fills, so symbolText and the others
        // can be found by name under any copy.
        var tile = new GameObject("Tile");
        tile.AddComponent<Image>();
        var tileUI = tile.AddComponent<ElementUI>();
        tile.AddComponent<UIHoverScaler>();
        foreach (string field in new[] { "atomicNumberText", "symbolText", "nameText" }) Set(tileUI, field, Text(field, tile));

        // tableParent is the Table's own transform, so TableGenerator.Start puts each tile copy
        // directly under Table, where Find reaches it by its symbol.
        var table = Child("Table", canvas).AddComponent<TableGenerator>();
        Set(table, "elements", elements);
        Set(table, "tilePrefab", tile);
        Set(table, "tableParent", table.transform);

        var window = Child("DetailWindow", canvas);
        var detail = window.AddComponent<DetailWindow>();
        Set(table, "detailWindow", detail);
        // Every private TextMeshProUGUI field of DetailWindow gets a child text of the same name,
        // such as categoryVal or stateVal, so a new field of that type needs no change here.
        foreach (FieldInfo field in Fields(detail).Where(f => f.FieldType == typeof(TextMeshProUGUI))) field.SetValue(detail, Text(field.Name, window));
        Set(detail, "photoImage", Child("Photo", window).AddComponent<Image>());

        var diagram = Child("ElectronDiagram", window).AddComponent<ElectronDiagram>();
        var ring = new GameObject("Ring");
        ring.AddComponent<Image>();
        var electron = new GameObject("Electron");
        electron.AddComponent<Image>();
        Set(diagram, "ringPrefab", ring);
        Set(diagram, "electronPrefab", electron);
        Set(diagram, "centerSymbolText", Text("CenterSymbol", Child("Nucleus", diagram.gameObject)));
        Set(diagram, "shellInfoText", Text("ShellInfo", diagram.gameObject));
        Set(detail, "electronDiagram", diagram);

        var orbitals = Child("Orbitals", window).AddComponent<OrbitalManager>();
        Set(orbitals, "dropdown", Child("Dropdown", orbitals.gameObject).AddComponent<TMP_Dropdown>());
        Set(detail, "orbitalManager", orbitals);
        var stage = Child("OrbitalStage", window);
        var controller = stage.AddComponent<OrbitalModelController>();
        // A blank placeholder model per orbital of OrbitalManager's table: their art is missing.
        var orbitalNames = ((Dictionary<string, int>)Fields(orbitals).First(f => f.Name == "orbitalUnlockTable").GetValue(orbitals)).Keys;
        Set(controller, "orbitalModels", orbitalNames.Select(name => Child(name, stage)).ToList());
        Set(orbitals, "modelController", controller);
        // The drag and scroll commands always go to the object named OrbitalView, whatever words
        // follow them, so it must keep that name.
        Set(Child("OrbitalView", window).AddComponent<OrbitalInputHandler>(), "targetController", controller);

        Child("FullScreen", canvas).AddComponent<FullScreenToggle>();
        return canvas;
    }

    // Runs one command, then one frame.
    public static void Run(GameObject scene, string line, TextWriter output)
    {
        // Empty entries are dropped, so a blank line or one of spaces only returns before any
        // frame runs.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        GameObject target = words.Length > 1 ? Find(scene, words[1]) : null;
        switch (words[0])
        {
            // This case must stay ahead of the four below, since switch cases are tried in order.
            // A missing or unmatched name prints a message, "no object named " with nothing after
            // it when the word is absent, and no frame runs.
            case "click" or "enter" or "exit" or "show" when target == null:
                output.WriteLine($"no object named {words.ElementAtOrDefault(1)}");
                return;
            // Each pointer event carries a new PointerEventData with default fields; only handlers
            // on the named object itself receive it.
            case "click": Send<IPointerClickHandler>(target, h => h.OnPointerClick(new PointerEventData())); break;
            case "enter": Send<IPointerEnterHandler>(target, h => h.OnPointerEnter(new PointerEventData())); break;
            case "exit": Send<IPointerExitHandler>(target, h => h.OnPointerExit(new PointerEventData())); break;
            case "show": Show(target.transform, 0, output); break;
            // Only the position is stored; nothing reacts to it until the frame that runs at the
            // end of this method.
            case "mouse": Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0f); break;
            case "drag": Send<IDragHandler>(Find(scene, "OrbitalView"), h => h.OnDrag(new PointerEventData { delta = new Vector2(float.Parse(words[1]), float.Parse(words[2])) })); break;
            case "scroll": Send<IScrollHandler>(Find(scene, "OrbitalView"), h => h.OnScroll(new PointerEventData { scrollDelta = new Vector2(0f, float.Parse(words[1])) })); break;
            // The first touch stays at the origin and the second ends at (to, 0) after moving by
            // to - from, so their distance goes from the first number to the second: pinch 200 220
            // ends at 220 after a move of 20. The touches are cleared once the frame has run, so a
            // pinch lasts one Update.
            case "pinch":
                float from = float.Parse(words[1]), to = float.Parse(words[2]);
                Input.touches = new[] { new Touch(), new Touch { position = new Vector2(to, 0f), deltaPosition = new Vector2(to - from, 0f) } };
                break;
            // Setting value fires onValueChanged only when the index differs from the current one,
            // so selecting the option already chosen changes nothing.
            case "select": Find(scene, "Dropdown").GetComponent<TMP_Dropdown>().value = int.Parse(words[1]); break;
            // The tiles are redrawn inside SetMode itself; the frame that follows only runs
            // Update.
            case "mode": Find(scene, "Table").GetComponent<TableGenerator>().SetMode(int.Parse(words[1])); break;
            case "mono": Find(scene, "Table").GetComponent<TableGenerator>().ToggleMonochrome(); break;
            case "fullscreen":
                Find(scene, "FullScreen").GetComponent<FullScreenToggle>().ToggleFullScreen();
                // Prints the static Screen.fullScreen as it stands after the toggle.
                output.WriteLine($"fullScreen: {Screen.fullScreen}");
                break;
            case "close": Find(scene, "DetailWindow").GetComponent<DetailWindow>().Close(); break;
            // Like a missing target, an unknown command returns before the frame, so no Update
            // runs for it.
            default:
                output.WriteLine($"unknown command: {words[0]}");
                return;
        }
        // Every handled command ends with one frame of 0.1 s: Update goes to the behaviours of the
        // active tree, then the touches are cleared so that the next frame does not see them
        // again.
        Time.deltaTime = 0.1f;
        scene.BroadcastMessage("Update");
        Input.touches = new Touch[0];
    }

    /// <summary>
    /// The search is depth-first from the root itself, includes inactive objects and checks each
    /// object before its children. The first name match wins, and null comes back when there is
    /// none.
    /// </summary>
    public static GameObject Find(GameObject root, string name) =>
        root.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == name)?.gameObject;

    // As Unity's event system does: only to the enabled handlers of an active target.
    private static void Send<T>(GameObject target, Action<T> call)
    {
        // With includeInactive false, an inactive target yields nothing, and the gameObject test
        // drops handlers found on its children, so a disabled UIHoverScaler on a placeholder tile
        // gets no enter event.
        foreach (var behaviour in target.GetComponentsInChildren<Behaviour>(false))
        {
            if (behaviour.gameObject == target && behaviour.enabled && behaviour is T handler) call(handler);
        }
    }

    private static void Show(Transform t, int depth, TextWriter output)
    {
        // An inactive object and its whole subtree are left out. Each level is indented by two
        // spaces, and the fields of one object are joined by two spaces.
        if (!t.gameObject.activeSelf) return;
        var parts = new List<string> { new string(' ', depth * 2) + t.name };
        if (t.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text) parts.Add($"\"{text.text}\"");
        if (t.GetComponent<Graphic>() is Graphic graphic) parts.Add($"colour {graphic.color}");
        if (t.GetComponent<CanvasGroup>() is CanvasGroup group) parts.Add($"alpha {group.alpha:0.##}");
        // Every GameObject here is created with a RectTransform, so the cast holds. Position zero,
        // unit scale and zero rotation are left out, so only changed values show.
        var position = ((RectTransform)t).anchoredPosition;
        if (position != default) parts.Add($"at {position}");
        if (t.localScale != Vector3.one) parts.Add($"scale {t.localScale}");
        if (t.localEulerAngles != default) parts.Add($"rotation {t.localEulerAngles}");
        if (t.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown)
            parts.Add($"options [{string.Join(", ", dropdown.options.Select(o => o.text))}] selected {dropdown.value}");
        output.WriteLine(string.Join("  ", parts));
        foreach (Transform child in t) Show(child, depth + 1, output);
    }

    private static GameObject Child(string name, GameObject parent)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    private static TextMeshProUGUI Text(string name, GameObject parent) => Child(name, parent).AddComponent<TextMeshProUGUI>();

    /// <summary>
    /// Only non-public instance fields are returned, and private fields of base classes are not
    /// among them. Set takes the first of these by name and throws when none matches, so a misspelt
    /// field fails while the scene is being built.
    /// </summary>
    private static IEnumerable<FieldInfo> Fields(object target) => target.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);

    // Private serialized fields are set by reflection, as Unity's scene loader does.
    private static void Set(object target, string field, object value) => Fields(target).First(f => f.Name == field).SetValue(target, value);
}
