// Host example: does the host's part for the engine stand-in. It starts the game (GameStart.Boot), runs the
// frame loop and turns typed commands into input: tap [X Z], swipe left|right|up|down [SECONDS], hold SECONDS,
// click NAME, type NAME TEXT, key KEYCODE[+KEYCODE], wait SECONDS, look, quit.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the host's part for the scripts: each typed command becomes touches, UI calls or key
/// presses, and the frame loop is stepped until their effects have run.
/// </summary>
public static class Program
{
    /// <summary>
    /// The middle of the screen in pixels; taps given no coordinates, and every swipe and hold,
    /// start here.
    /// </summary>
    static Vector2 Center { get { return new Vector2(Screen.width / 2f, Screen.height / 2f); } }

    static void Main()
    {
        GameStart.Boot();
        EngineLoop.Run(2f);
        Console.WriteLine("> tap [X Z] | swipe left|right|up|down [SECONDS] | hold SECONDS | click NAME | type NAME TEXT | key KEYCODE | wait SECONDS | look | quit");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            if (w[0] == "quit") break;
            // A bad number, a missing argument or an unknown key code throws here; the error is
            // printed and the loop reads the next line.
            try { Do(w); }
            catch (Exception e) { Console.WriteLine("! " + e.Message); }
        }
        EngineLoop.Focus(false); // the app is left: the engine tells the scripts they lost focus
    }

    static void Touch(TouchPhase phase, Vector2 delta, Vector2 at)
    {
        // One touch sample, at point plus delta, followed by exactly one frame, so each phase is
        // seen by its own frame.
        Input.SetTouch(phase, at + delta, delta);
        EngineLoop.Step();
    }

    static void Touch(TouchPhase phase, Vector2 delta) { Touch(phase, delta, Center); }

    static T Active<T>(string name) where T : Component
    {
        // Finds the first active component of type T whose name matches exactly, ignoring inactive
        // copies; it returns null when none is found.
        return Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy && c.name == name);
    }

    public static void Do(params string[] w)
    {
        switch (w[0])
        {
            case "tap": // on the player's side of the screen, or on the grid case X Z
                // Grid X and Z use the player's current grid height, then go from grid to world
                // and on to screen pixels.
                Vector2 at = w.Length < 3 ? Center : (Vector2)Camera.main.WorldToScreenPoint(GridElement.GetRealWorldPositionFromGridCase(
                    new Vector3(int.Parse(w[1]), PlayerControl.CachedGridCase.y, int.Parse(w[2].Split(' ')[0]))));
                Touch(TouchPhase.Began, Vector2.zero, at);
                Touch(TouchPhase.Ended, Vector2.zero, at);
                EngineLoop.Run(0.5f);
                break;
            case "swipe":
                // Any word other than left, right or up becomes down, so "swipe foo" swipes down
                // by 80 pixels.
                Vector2 d = w[1] == "left" ? new Vector2(-80, 0) : w[1] == "right" ? new Vector2(80, 0) : w[1] == "up" ? new Vector2(0, 80) : new Vector2(0, -80);
                Touch(TouchPhase.Began, Vector2.zero);
                // With SECONDS given, the move doubles to 160 pixels before the touch is held.
                Touch(TouchPhase.Moved, w.Length > 2 ? d * 2 : d); // kept down: runs
                // One stationary frame per FrameTime until SECONDS is reached; SECONDS is parsed
                // again on each pass.
                for (float t = 0; w.Length > 2 && t < float.Parse(w[2]); t += EngineLoop.FrameTime) Touch(TouchPhase.Stationary, Vector2.zero);
                Touch(TouchPhase.Ended, Vector2.zero);
                EngineLoop.Run(0.5f);
                break;
            case "hold":
                Touch(TouchPhase.Began, Vector2.zero);
                // A hold of 0 sends Began, then Ended on the next frame, with no stationary frame
                // between.
                for (float t = 0; t < float.Parse(w[1]); t += EngineLoop.FrameTime) Touch(TouchPhase.Stationary, Vector2.zero);
                Touch(TouchPhase.Ended, Vector2.zero);
                EngineLoop.Run(0.5f);
                break;
            case "click":
                Button b = Active<Button>(w[1]);
                if (b == null) { Console.WriteLine("! no active button " + w[1]); return; }
                // Runs the listeners directly, with no pointer event and no check that the button
                // is interactable.
                b.onClick.Invoke();
                EngineLoop.Run(1.5f);
                break;
            case "type":
                InputField f = Active<InputField>(w[1]);
                if (f == null) { Console.WriteLine("! no active field " + w[1]); return; }
                // Without TEXT the field is set empty; onEndEdit then fires as if the user had
                // finished typing.
                f.text = w.Length > 2 ? w[2] : "";
                f.onEndEdit.Invoke(f.text);
                EngineLoop.Run(1.5f);
                break;
            case "key":
                // Each key is parsed ignoring case, and all are pressed before the single Step, so
                // they land in the same frame.
                foreach (string k in w[1].Split('+')) Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), k, true)); // e.g. LeftShift+UpArrow
                EngineLoop.Step();
                EngineLoop.Run(0.5f);
                break;
            case "wait":
                EngineLoop.Run(float.Parse(w[1]));
                break;
            case "look":
                Look();
                break;
            default:
                Console.WriteLine("! unknown command " + w[0]);
                break;
        }
    }

    static void Look()
    {
        UIGameplayController ui = UIGameplayController.Instance;
        Component root = null;
        // The bounds check lets an unknown screen index fall back to searching the whole scene.
        if (ui != null && ui.CurrentlyDisplayedScreen >= 0 && ui.CurrentlyDisplayedScreen < ui.m_Screens.Count)
        {
            root = ui.m_Screens[ui.CurrentlyDisplayedScreen];
            Console.WriteLine("screen: " + (PanelName)ui.CurrentlyDisplayedScreen);
        }
        // Lists the texts under the shown screen only, or every text in the scene when no screen
        // is known; empty or inactive ones are skipped.
        foreach (Text t in root != null ? root.GetComponentsInChildren<Text>() : Object.FindObjectsOfType<Text>())
            if (t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text)) Console.WriteLine("  " + t.name + ": " + t.text);
        if (TutoManager.Instance != null && TutoManager.Instance.gameObject.activeInHierarchy)
            Console.WriteLine("  hint: " + TutoManager.Instance.feedbackText.text);
        // The active button names, in brackets, are the names that click accepts.
        foreach (Button b in Object.FindObjectsOfType<Button>())
            if (b.gameObject.activeInHierarchy) Console.Write("[" + b.name + "] ");
        Console.WriteLine();
        // A missing manager or collection is printed as 0.
        Console.WriteLine("scene: " + Application.loadedLevelName + "  case: " + PlayerControl.CachedGridCase
            + "  score: " + (GameManager.Instance != null ? GameManager.Instance.CurrentScore : 0)
            + "  money: " + (UserCollection.Instance != null ? UserCollection.Instance.CurrentMoney : 0));
    }
}
