// Stand-in for the native popup plug-in (MNPopup): Show prints the title and message; no one can press its buttons.
using System;

public class MNPopup
{
    private readonly string title;
    private readonly string message;

    public MNPopup(string title, string message)
    {
        this.title = title;
        this.message = message;
    }

    public MNPopup AddAction(string title, Action action)
    {
        return this;
    }

    public MNPopup AddDismissListener(Action listener)
    {
        return this;
    }

    public void Show()
    {
        Console.WriteLine("Popup: " + title + " - " + message);
    }
}
