// Stand-in for Easy Save 2 web (ES2Web): the save server ES2.php is a folder on this machine (SAVE_SERVER_DIR).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class ES2Web
{
    // Stand-in only: the server folder (SAVE_SERVER_DIR, default <temp>/es2-server) and the local one.
    public static string ServerDir
    {
        get { return Environment.GetEnvironmentVariable("SAVE_SERVER_DIR") is string d && d != "" ? d : Path.Combine(Path.GetTempPath(), "es2-server"); }
    }

    public static readonly string LocalDir = Path.Combine(Path.GetTempPath(), "es2-local");

    private readonly string fileName = "";
    private readonly string tag;
    private Dictionary<string, string> downloaded = new Dictionary<string, string>();
    private string[] filenames = new string[0];
    public bool isError;
    public string error;

    public ES2Web(string url)
    {
        foreach (string pair in url.Substring(url.IndexOf('?') + 1).Split('&'))
        {
            string[] kv = pair.Split(new[] { '=' }, 2);
            string value = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : "";
            if (kv[0] == "webfilename")
            {
                fileName = Path.GetFileName(value);
            }
            else if (kv[0] == "tag")
            {
                tag = value;
            }
        }
    }

    /// <summary>
    /// Reads the server folder directly and finishes on its first step, whereas the Easy Save web
    /// class sends a request to ES2.php and yields while it waits; a missing file or tag only sets
    /// isError and error.
    /// </summary>
    public IEnumerator Download()
    {
        Dictionary<string, string> file = ReadTags(Path.Combine(ServerDir, fileName));
        if (file == null || (tag != null && !file.ContainsKey(tag)))
        {
            isError = true;
            error = "file or tag missing";
            yield break;
        }
        downloaded = tag == null ? file : new Dictionary<string, string> { { tag, file[tag] } };
    }

    public IEnumerator DownloadFilenames()
    {
        if (Unreachable())
        {
            yield break;
        }
        filenames = Directory.Exists(ServerDir) ? Directory.GetFiles(ServerDir).Select(Path.GetFileName).ToArray() : new string[0];
        yield break;
    }

    // Arrays are stored comma-separated.
    public IEnumerator Upload(object value)
    {
        if (Unreachable())
        {
            yield break;
        }
        IEnumerable list = value as IEnumerable;
        WriteTag(ServerDir, fileName, tag, value is string || list == null ? Convert.ToString(value) : string.Join(",", list.Cast<object>()));
        yield break;
    }

    public T Load<T>(string tag)
    {
        return (T)Convert.ChangeType(downloaded[tag], typeof(T));
    }

    public T[] LoadArray<T>(string tag)
    {
        return downloaded[tag].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => (T)Convert.ChangeType(s, typeof(T))).ToArray();
    }

    public string[] GetFilenames()
    {
        return filenames;
    }

    /// <summary>
    /// Writes plain tag=value lines under LocalDir, using only the file-name part of name, rather
    /// than an Easy Save file.
    /// </summary>
    public void SaveToFile(string name)
    {
        foreach (KeyValuePair<string, string> t in downloaded)
        {
            WriteTag(LocalDir, Path.GetFileName(name), t.Key, t.Value);
        }
    }

    // A SAVE_SERVER_DIR that names a file, not a folder, stands for a server that can't be reached.
    private bool Unreachable()
    {
        isError = File.Exists(ServerDir);
        error = isError ? "server unreachable" : null;
        return isError;
    }

    // One "tag=value" a line; null when the file is missing.
    private static Dictionary<string, string> ReadTags(string path)
    {
        if (!File.Exists(path))
        {
            return null;
        }
        return File.ReadAllLines(path).Where(l => l.IndexOf('=') > 0).Select(l => l.Split(new[] { '=' }, 2))
            .GroupBy(kv => kv[0]).ToDictionary(g => g.Key, g => g.Last()[1]);
    }

    private static void WriteTag(string dir, string name, string tag, string value)
    {
        Directory.CreateDirectory(dir);
        string path = Path.Combine(dir, name);
        Dictionary<string, string> tags = ReadTags(path) ?? new Dictionary<string, string>();
        tags[tag] = value.Replace('\n', ' ').Replace('\r', ' ');
        File.WriteAllLines(path, tags.Select(t => t.Key + "=" + t.Value));
    }
}
