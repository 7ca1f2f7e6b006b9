// Stands in for FingerGestures (global namespace): the finger read from UnityEngine.Input (the left
// mouse button; there is no touch screen) and the gesture data its recognizers send.
using System.Collections.Generic;
using UnityEngine;

public class FingerGestures
{
    public class Finger
    {
        int frame = -1;

        public Vector2 Position { get; private set; }

        /// <summary>
        /// Where the finger was on the previous frame (its position when it went down).
        /// </summary>
        public Vector2 PreviousPosition { get; private set; }
        internal bool IsDown { get; private set; }

        internal void Refresh()
        {
            if (frame == Time.frameCount)
                return;
            frame = Time.frameCount;
            Vector2 position = Input.mousePosition;
            PreviousPosition = IsDown ? Position : position;
            Position = position;
            IsDown = Input.GetMouseButton(0);
        }
    }

    static readonly Finger first = new Finger();

    /// <summary>
    /// The first finger, read once a frame.
    /// </summary>
    internal static Finger FirstFinger
    {
        get
        {
            first.Refresh();
            return first;
        }
    }
}

public enum ContinuousGesturePhase { Started, Updated, Ended }

public class DragGesture
{
    internal DragGesture(FingerGestures.Finger finger)
    {
        Fingers = new List<FingerGestures.Finger> { finger };
    }

    public ContinuousGesturePhase Phase { get; internal set; }
    public Vector2 Position { get; internal set; }
    public List<FingerGestures.Finger> Fingers { get; }
}

public class FingerDownEvent
{
    public Vector2 Position;
}
