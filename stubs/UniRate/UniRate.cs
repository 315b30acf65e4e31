// Stand-in for UniRate (rating prompt): prints the prompt; UserChoosesRate() stands for the user choosing to rate.
using System;
using UnityEngine;

public class UniRate
{
    public delegate void OnUserAttemptToRateDelegate();

    private static UniRate instance;

    public event OnUserAttemptToRateDelegate OnUserAttemptToRate;

    static UniRate()
    {
        Engine.Cleared += delegate { instance = null; };
    }

    public static UniRate Instance
    {
        get { return instance ?? (instance = new UniRate()); }
    }

    public void PromptIfNetworkAvailable()
    {
        Console.WriteLine("Rate prompt: Enjoying the game? Please rate it! [Rate It Now] [Remind Me Later] [No, Thanks]");
    }

    // Stand-in only: the user taps "Rate It Now".
    public void UserChoosesRate()
    {
        OnUserAttemptToRate?.Invoke();
    }
}
