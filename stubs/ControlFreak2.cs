// Stand-in for Control Freak 2's touch input (ControlFreak2.CF2Input): each on-screen button sends a
// key, so a button press reads like Input.GetKeyDown.
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static bool GetKeyDown(KeyCode key) => Input.GetKeyDown(key);
    }
}
