// The start: does the engine host's part (first scene, frame loop) and turns input lines into taps, waits and spawns.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        // Register must come first: it gives Engine every scene builder and prefab factory that
        // LoadScene and the spawn command below name by string.
        Scenes.Register();
        SceneManager.LoadScene(Scenes.First);
        Engine.Frame();
        Console.WriteLine("Scene " + Engine.Scene + ". Input: tap OBJECT METHOD [INT] | rate | wait SECONDS | show | spawn PREFAB X Y [CASTER]");
        string line;
        // Each later line of standard input is one command; the loop ends when ReadLine returns
        // null at end of input.
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Run(string line)
    {
        // Empty entries are dropped, so runs of spaces act as one and a blank line yields no words
        // and is ignored.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
        {
            return;
        }
        // Fewer than three words, such as "tap Menu", fall through to Unknown input; words after
        // the fourth are ignored.
        if (w[0] == "tap" && w.Length >= 3)
        {
            // OBJECT#N taps the N-th active object of that name (0-based), e.g. Stage(Clone)#3.
            string[] at = w[1].Split('#');
            // With Stage(Clone)#3, Skip(3) passes the first three matches and takes the fourth; a
            // non-numeric N makes int.Parse throw, and Run does not catch it.
            GameObject go = Engine.Objects.Where(o => o.name == at[0] && o.activeInHierarchy).Skip(at.Length > 1 ? int.Parse(at[1]) : 0).FirstOrDefault();
            // As a touch, a tap reaches no object whose collider is off.
            Collider collider = go?.GetComponent<Collider>();
            Collider2D collider2D = go?.GetComponent<Collider2D>();
            // An object with neither kind of collider can be tapped; the optional fourth word
            // reaches the method as a boxed int, otherwise the message carries null.
            if (go == null)
                Console.WriteLine("No active object " + w[1]);
            else if (collider != null && !collider.enabled || collider2D != null && !collider2D.enabled)
                Console.WriteLine(w[1] + " can't be tapped: its collider is off");
            else
                go.SendMessage(w[2], w.Length > 3 ? (object)int.Parse(w[3]) : null);
        }
        else if (w[0] == "rate")
        {
            UniRate.Instance.UserChoosesRate();
        }
        else if (w[0] == "wait" && w.Length == 2)
        {
            // Parsed with the invariant culture, so "0.5" reads the same on any locale; the scene
            // is printed again because a wait or an earlier tap can load another one, as
            // OnclickStage does.
            Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
            Console.WriteLine("Scene " + Engine.Scene);
        }
        else if (w[0] == "show")
        {
            foreach (GameObject go in Engine.Objects.Where(o => o.transform.parent == null && o.activeSelf).ToList())
                Show(go.transform, "");
        }
        else if (w[0] == "spawn" && (w.Length == 4 || w.Length == 5))
        {
            UnityEngine.Object prefab = Resources.Load(w[1]);
            // GameObject.Find matches by name among active objects only, hence the "No active
            // object" reply.
            GameObject caster = w.Length == 5 ? GameObject.Find(w[4]) : null;
            if (prefab == null)
                Console.WriteLine("No prefab " + w[1]);
            else if (w.Length == 5 && caster == null)
                Console.WriteLine("No active object " + w[4]);
            else
            {
                float x = float.Parse(w[2], CultureInfo.InvariantCulture);
                GameObject copy = (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, float.Parse(w[3], CultureInfo.InvariantCulture), 0), Quaternion.identity);
                // The skill's caster, facing from it toward X.
                CompleteAnim skill = copy.GetComponent<CompleteAnim>();
                if (caster != null && skill != null)
                {
                    skill._parent = caster;
                    // For a caster at x 1 and X 3, isR is true; a spawn at or left of the caster
                    // gets false, and a prefab without CompleteAnim ignores the caster.
                    skill.isR = x > caster.transform.position.x;
                }
            }
        }
        else
        {
            Console.WriteLine("Unknown input: " + line);
        }
    }

    /// <summary>
    /// One line per object, indented two spaces per level; it recurses only into children whose own
    /// active flag is set, so an inactive child hides its whole subtree, and only roots show a
    /// position, cast to Vector2 to drop z.
    /// </summary>
    static void Show(Transform t, string indent)
    {
        string info = "";
        tk2dTextMesh text = t.GetComponent<tk2dTextMesh>();
        if (text != null) info += " text=\"" + text.text + "\"";
        TMPro.TextMeshPro tmp = t.GetComponent<TMPro.TextMeshPro>();
        if (tmp != null) info += " text=\"" + tmp.text + "\"";
        tk2dSprite sprite = t.GetComponent<tk2dSprite>();
        if (sprite != null && sprite.spriteName != null) info += " sprite=" + sprite.spriteName;
        if (sprite is tk2dClippedSprite clip) info += " clip=" + clip.ClipRect;
        AudioSource audio = t.GetComponent<AudioSource>();
        if (audio != null) info += (audio.isPlaying ? " playing" : " stopped") + (audio.mute ? " muted" : "");
        if (t.parent == null) info += " at " + (Vector2)t.position;
        Console.WriteLine(indent + t.name + info);
        foreach (Transform child in t)
            if (child.gameObject.activeSelf) Show(child, indent + "  ");
    }
}
