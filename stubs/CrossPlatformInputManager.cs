// A plain stand-in for the on-screen buttons of CrossPlatformInputManager: the host presses and
// releases them by name.
using System.Collections.Generic;

public static class CrossPlatformInputManager
{
    private static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();

    public static bool ButtonExists(string name) => buttons.ContainsKey(name);
    public static bool GetButton(string name) => buttons.TryGetValue(name, out bool held) && held;
    public static void SetButtonDown(string name) => buttons[name] = true;
    public static void SetButtonUp(string name) => buttons[name] = false;
}
