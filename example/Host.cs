/*
 * Builds the scene, then drives the game one command at a time by setting the Engine's input
 * fields (pointer position, button, any-key, scroll) and running frames so the game reads them.
 * Most commands are followed by SettleFrames frames so the game can react before the next line.
 * Show and the button and setting commands find controls by walking the active hierarchy under
 * Root, so a control that is hidden is neither listed nor usable. Show renders the state, buttons,
 * texts, images and whichever board is up as plain text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: runs the engine's frames and plays the pointer, the keyboard and the screen
/// from typed commands.
/// </summary>
public class Host
{
    /// <summary>
    /// Frames run after each command so the game can react (the screens look at their state every
    /// 0.2 s).
    /// </summary>
    public const int SettleFrames = 30;

    /// <summary>
    /// Active walks from here, so objects outside this hierarchy are never listed, clicked or set.
    /// </summary>
    public readonly GameObject Root;

    public Host()
    {
        // Build returns with the scene already activated; the settle frames that follow let the
        // first screens run before the first command is read.
        Root = Scene.Build();
        Frames(SettleFrames);
    }

    public void Frames(int _count)
    {
        // Stops early once the game asks to quit, so no frames run after a quit.
        for (int i = 0; i < _count && !Engine.QuitRequested; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Runs one command line and returns what it prints.
    /// </summary>
    public string Run(string _line)
    {
        // Repeated spaces give no empty words, so "click  3 4" reads the same as "click 3 4".
        string[] words = _line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        // Every word is parsed and any non-integer becomes 0, so arguments sit at their word
        // positions: "drag 1 2 5 6" gives n = {0,1,2,5,6}. A missing argument is not padded.
        int[] n = Array.ConvertAll(words, w => int.TryParse(w, out int v) ? v : 0);
        // Cases that return skip the shared settle at the end; cases that break run their own
        // frames and then SettleFrames more.
        switch (words[0])
        {
            case "show":
                return Show();
            case "wait":
                Frames(n[1]);
                return "";
            case "key":
                // The key is held for one frame and then released, so the game sees a single
                // press.
                Engine.AnyKey = true;
                Frames(1);
                Engine.AnyKey = false;
                break;
            case "hover":
                Point(n[1], n[2]);
                break;
            case "click":
                // Each step takes its own frame, so the game sees the pointer arrive, the button
                // go down, then go up.
                Point(n[1], n[2]);
                Press(true);
                Press(false);
                break;
            case "drag":
                // The button goes down on the first tile, the pointer moves while held, and the
                // button is released over the second tile.
                Point(n[1], n[2]);
                Press(true);
                Point(n[3], n[4]);
                Press(false);
                break;
            case "scroll":
                // The amount is vertical only and lasts one frame: "scroll -3" gives (0, -3).
                Engine.ScrollDelta = new Vector2(0, n[1]);
                Frames(1);
                Engine.ScrollDelta = Vector2.zero;
                break;
            case "clipboard":
                // Skips the 10 characters of "clipboard " and keeps the rest as typed, inner
                // spaces included.
                GUIUtility.systemCopyBuffer = _line.Trim().Length > 10 ? _line.Trim().Substring(10) : "";
                return "";
            case "button":
                // A third word joins the name with a space, matching buttons Scene names after a
                // handler and its argument, such as "BtnPromote 2".
                return Button(words[1], words.Length > 2 ? words[2] : null);
            case "set":
                return Set(words[1], words[2]);
            default:
                return "Unknown command: " + words[0] + "\n";
        }
        Frames(SettleFrames);
        return "";
    }

    /// <summary>
    /// The pointer over tile X,Y of the board on screen, put there through the main camera.
    /// </summary>
    public void Point(int _x, int _y)
    {
        Transform tile = null;
        // The editor board is used when it is shown and loaded; otherwise the game board is used
        // if it has tiles. Coordinates are not range-checked here.
        if (GridManagerLevelEditor.Ini && GridManagerLevelEditor.Ini.gameObject.activeInHierarchy && GridManagerLevelEditor.GridLoaded)
        {
            tile = GridManagerLevelEditor.Ini.GridTiles[_x, _y].transform;
        }
        else if (GridManager.Ini && GridManager.Ini.GridTiles != null)
        {
            tile = GridManager.Ini.GridTiles[_x, _y].transform;
        }
        // With no board up the pointer keeps its last position, but a frame still runs.
        if (tile != null)
        {
            // Camera.main resolves to the camera that Scene tags MainCamera.
            Engine.MousePosition = Camera.main.WorldToScreenPoint(tile.position);
        }
        Frames(1);
    }

    void Press(bool _down)
    {
        Engine.MouseButton = _down;
        Frames(1);
    }

    // Every active object's components, parents first.
    public IEnumerable<Component> Active<T>()
    {
        // Depth-first walk. Children are pushed last-to-first so they pop in sibling order, giving
        // parents before children. An inactive object is skipped together with its whole subtree.
        // The walk is lazy and runs again on each enumeration, so it reflects the hierarchy at
        // that moment.
        Stack<Transform> open = new Stack<Transform>();
        open.Push(Root.transform);
        while (open.Count > 0)
        {
            Transform t = open.Pop();
            if (!t.gameObject.activeInHierarchy) continue;
            foreach (Component c in t.gameObject.GetComponents<Component>())
            {
                if (c is T) yield return c;
            }
            for (int i = t.childCount - 1; i >= 0; i--) open.Push(t.GetChild(i));
        }
    }

    /// <summary>
    /// The control of that name on screen and enabled, or null with the reason why not.
    /// </summary>
    T Control<T>(string _name, out string _refusal) where T : Selectable
    {
        // Several objects may share a name. The first enabled one is chosen, and "isn't enabled"
        // is reported only when every match is disabled.
        T[] controls = Active<T>().Cast<T>().Where(c => c.name == _name).ToArray();
        T control = controls.FirstOrDefault(c => c.interactable);
        _refusal = control ? "" : _name + (controls.Length > 0 ? " isn't enabled\n" : " isn't on screen\n");
        return control;
    }

    /// <summary>
    /// Clicks the button named NAME, or NAME and its handler's argument, through its onClick.
    /// </summary>
    string Button(string _name, string _arg)
    {
        // A button without an argument is looked up by its bare name, e.g. "BtnAdvance".
        Button button = Control<Button>(_arg == null ? _name : _name + " " + _arg, out string refusal);
        if (!button) return refusal;
        try
        {
            // Invoking onClick directly runs every listener without going through the pointer.
            button.onClick.Invoke();
        }
        catch (Exception e)
        {
            // A throwing handler is recorded in Engine.Errors and echoed to standard error; the
            // command itself still returns no output.
            Engine.Errors.Add(e);
            Console.Error.WriteLine(e);
        }
        // The settle runs even after a failure, so the next command sees the game after it has
        // reacted.
        Frames(SettleFrames);
        return "";
    }

    /// <summary>
    /// Sets the slider, toggle or dropdown named NAME; the control calls its listeners.
    /// </summary>
    string Set(string _name, string _value)
    {
        Selectable control = Control<Selectable>(_name, out string refusal);
        // Assigning value or isOn through the property fires onValueChanged, which is how Scene's
        // listeners run. Slider values parse with the invariant culture, so "3.5" is accepted
        // whatever the system locale is.
        if (control is Slider slider) slider.value = float.Parse(_value, CultureInfo.InvariantCulture);
        if (control is Toggle toggle) toggle.isOn = bool.Parse(_value);
        if (control is Dropdown dropdown) dropdown.value = int.Parse(_value);
        // Frames run only when a control was found; the refusal is empty in that case.
        if (control) Frames(SettleFrames);
        return refusal;
    }

    /// <summary>
    /// The screen as text: the front state, the buttons, the active texts, the images that carry
    /// information and the board.
    /// </summary>
    public string Show()
    {
        StringBuilder sb = new StringBuilder();
        // The front of the state queue is shown as the current state.
        sb.AppendLine("State: " + GameStateManager.StateQueue.Peek());
        // Disabled buttons are still listed, marked "(disabled)".
        sb.AppendLine("Buttons: " + string.Join(", ", Active<Button>().Select(b => b.name + (((Button)b).interactable ? "" : " (disabled)"))));
        foreach (Component c in Active<Graphic>())
        {
            if (c is Text text && text.text != "")
            {
                // Multi-line texts are kept on one output line, with " | " marking each break.
                sb.AppendLine(c.name + ": " + text.text.Replace("\n", " | "));
            }
            // Images that carry a LevelSelectPieces component are left out of the listing.
            if (c is Image image && image.sprite != null && !c.GetComponent<LevelSelectPieces>())
            {
                sb.AppendLine(c.name + ": [" + (image.sprite.name == "" ? "thumbnail" : image.sprite.name) + "]");
            }
        }
        // The editor board takes precedence; the game board is drawn only while the state is
        // Gameplay.
        if (GridManagerLevelEditor.Ini.gameObject.activeInHierarchy && GridManagerLevelEditor.GridLoaded)
        {
            GridTileLevelEditor[,] tiles = GridManagerLevelEditor.Ini.GridTiles;
            Board(sb, tiles.GetLength(0), tiles.GetLength(1), (x, y) => tiles[x, y].Effect == GridTileLevelEditor.GridTileEditorEffect.Empty ? "." : tiles[x, y].Effect.ToString());
        }
        else if (GridManager.Ini.GridTiles != null && GameStateManager.StateQueue.Peek() == GameStateManager.GameStates.Gameplay)
        {
            // Collects the position of every object two levels under each active
            // TileWarningManager (its pools, then the warnings inside them), for Cell to match
            // against tile positions.
            List<Vector3> warnings = new List<Vector3>();
            foreach (Component manager in Active<TileWarningManager>())
            {
                foreach (Transform pool in manager.transform)
                {
                    foreach (Transform warning in pool) warnings.Add(warning.position);
                }
            }
            GridTile[,] tiles = GridManager.Ini.GridTiles;
            Board(sb, tiles.GetLength(0), tiles.GetLength(1), (x, y) => Cell(tiles[x, y], warnings));
            sb.AppendLine("Legend: w/b side, P N B R Q K piece and health; # locked, X blocked, ! warning, + pickup,");
            sb.AppendLine("        s/S spikes down/up, C>^<v conveyor, P portal, L laser");
        }
        return sb.ToString();
    }

    static void Board(StringBuilder _sb, int _width, int _height, Func<int, int, string> _cell)
    {
        // Rows print from the highest y down, so y = 0 is the bottom row, and the column numbers
        // follow last. An 8 by 8 board prints rows 7 through 0, then columns 0 through 7.
        for (int y = _height - 1; y >= 0; y--)
        {
            _sb.Append(y.ToString().PadLeft(2) + " |");
            // Each cell is padded to 7 characters; a longer cell pushes later columns to the
            // right.
            for (int x = 0; x < _width; x++) _sb.Append(" " + _cell(x, y).PadRight(7));
            _sb.AppendLine();
        }
        _sb.Append("    ");
        for (int x = 0; x < _width; x++) _sb.Append(" " + x.ToString().PadRight(7));
        _sb.AppendLine();
    }

    static string Cell(GridTile _tile, List<Vector3> _warnings)
    {
        string cell = "";
        GridObject piece = _tile.ChildObj;
        // Side letter, then the piece's enum value used as an index into "PNBRQK", then its
        // health: a white piece of value 0 with health 3 prints "wP3".
        if (piece) cell += (piece.IsBlack ? "b" : "w") + "PNBRQK"[(int)piece.Piece] + piece.Health;
        if (_tile.Locked) cell += "#";
        if (_tile.Blocked) cell += "X";
        if (_tile.OverlaySprite.gameObject.activeSelf && _tile.OverlaySprite.sprite != null)
        {
            string overlay = _tile.OverlaySprite.sprite.name;
            Quaternion turn = _tile.OverlaySprite.transform.rotation;
            if (overlay.StartsWith("EffectSpikes")) cell += overlay.EndsWith("Up") ? "S" : "s";
            // Atan2(z, w) of a rotation about z is half the angle, so 4·half/π is the angle in
            // quarter turns. 0° gives index 0 '>', 90° gives 1 '^', 180° gives 2 '<', and -90°
            // gives -1+4 = 3 'v'. Adding 4 before % 4 keeps negative results in range.
            if (overlay.StartsWith("EffectConveyer")) cell += "C" + ">^<v"[((int)Math.Round(4 * Math.Atan2(turn.z, turn.w) / Math.PI) + 4) % 4];
            if (overlay.StartsWith("EffectPortal")) cell += "P";
        }
        if (_tile.PickupSprite.gameObject.activeSelf && _tile.PickupSprite.sprite != null) cell += "+";
        foreach (Transform child in _tile.transform)
        {
            if (child.GetComponent<LaserController>()) cell += "L";
        }
        // Matches a warning by x and y within 0.01; z is ignored.
        if (_warnings.Exists(w => Math.Abs(w.x - _tile.transform.position.x) < 0.01f && Math.Abs(w.y - _tile.transform.position.y) < 0.01f)) cell += "!";
        // An empty tile prints as "." so every column keeps its place.
        return cell == "" ? "." : cell;
    }
}
