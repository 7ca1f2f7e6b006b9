// Stands in for FingerGestures (global namespace): the finger read from UnityEngine.Input (the
// first touch, else the left mouse button) and the gesture data its recognizers send.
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
            bool touch = Input.touchCount > 0;
            Vector2 position = touch ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
            PreviousPosition = IsDown ? Position : position;
            Position = position;
            IsDown = touch || Input.GetMouseButton(0);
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
