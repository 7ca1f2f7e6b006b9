// Stands in for FingerGestures' recognizer components: DragRecognizer turns the finger's moves into
// OnDrag(DragGesture) messages to its own GameObject and to the object under the finger where the
// drag began; PinchRecognizer and TBOrbit are the switches the camera carries (nothing here
// receives pinches or orbits).
using UnityEngine;

public class DragRecognizer : MonoBehaviour
{
    /// <summary>
    /// Pixels a pressed finger must move before a drag starts.
    /// </summary>
    const float MoveTolerance = 5f;

    bool pressed;
    Vector2 startPosition;
    DragGesture gesture;
    GameObject selection;

    void Update()
    {
        var finger = FingerGestures.FirstFinger;
        if (gesture == null)
        {
            if (!finger.IsDown)
                pressed = false;
            else if (!pressed)
            {
                pressed = true;
                startPosition = finger.Position;
            }
            else if (Vector2.Distance(finger.Position, startPosition) >= MoveTolerance)
            {
                gesture = new DragGesture(finger);
                RaycastHit hit;
                Camera camera = Camera.main;
                selection = camera != null && Physics.Raycast(camera.ScreenPointToRay(startPosition), out hit) ? hit.transform.gameObject : null;
                Raise(ContinuousGesturePhase.Started, finger);
            }
        }
        else if (!finger.IsDown)
        {
            Raise(ContinuousGesturePhase.Ended, finger);
            gesture = null;
            pressed = false;
        }
        else if (finger.Position != finger.PreviousPosition)
        {
            Raise(ContinuousGesturePhase.Updated, finger);
        }
    }

    void Raise(ContinuousGesturePhase phase, FingerGestures.Finger finger)
    {
        gesture.Phase = phase;
        gesture.Position = finger.Position;
        gameObject.SendMessage("OnDrag", gesture);
        if (selection != null && selection != gameObject)
            selection.SendMessage("OnDrag", gesture);
    }
}

public class PinchRecognizer : MonoBehaviour { }

public class TBOrbit : MonoBehaviour { }
