// Stand-in for Lean Touch (Lean.Touch), an outside package that can't be had here: one finger
// for each finger down on the engine stand-in's input.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public Vector2 ScreenPosition;
    }

    public class LeanTouch : MonoBehaviour
    {
        public static List<LeanFinger> Fingers => Engine.Fingers.Select(p => new LeanFinger { ScreenPosition = p }).ToList();
    }
}
