/*
 * Handles quitting the app: the dummy handler disallows the quit dialog and does nothing, while
 * the PC handler allows it and calls Application.Quit.
 */
using UnityEngine;

public interface IExitHandler
{
    bool CanShowQuitDialog { get; }

    void OnQuitApp();
}

public class DummyExitHandler : IExitHandler
{
    public bool CanShowQuitDialog => false;
    public void OnQuitApp() { }
}

public class PCExitHandler : IExitHandler
{
    public bool CanShowQuitDialog => true;

    public void OnQuitApp()
    {
        Application.Quit();
    }
}
