// A small working replacement for Rewired: the host sets each frame's actions per player.
using System.Collections.Generic;

namespace Rewired;

public static class ReInput
{
    public static PlayerHelper players = new();
}

public class PlayerHelper
{
    Dictionary<int, Player> all = new();
    public Player GetPlayer(int id) => all.TryGetValue(id, out var p) ? p : all[id] = new();
}

public class Player
{
    Dictionary<string, float> now = new(), before = new();

    // A held button is 1, an axis -1 to 1.
    public void SetActions(Dictionary<string, float> held)
    {
        before = now;
        now = held;
    }

    static bool Held(Dictionary<string, float> values, string action) => values.GetValueOrDefault(action) != 0;
    public float GetAxisRaw(string action) => now.GetValueOrDefault(action);
    public bool GetButtonSinglePressHold(string action) => Held(now, action);
    public bool GetButtonDown(string action) => Held(now, action) && !Held(before, action);
    public bool GetButtonUp(string action) => !Held(now, action) && Held(before, action);
}
