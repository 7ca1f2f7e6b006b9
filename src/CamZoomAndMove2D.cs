/*
 * Pans this object while the right mouse button is held and zooms Camera.main's orthographic size
 * with the scroll wheel, once per LateUpdate.
 */
using UnityEngine;

public class CamZoomAndMove2D : MonoBehaviour {

	// Use this for initialization
	public CamZoomAndMove2D () {
		
	}

    private void Mouse()
    {
        if (Input.GetMouseButton(1))
        {
            // Moves opposite to the mouse at 10 units per axis unit and pins z at -100.
            this.transform.position = new Vector3(transform.position.x - Input.GetAxis("Mouse X") * 10,transform.position.y - Input.GetAxis("Mouse Y") * 10, -100);
        }
        float size = Camera.main.orthographicSize - Input.GetAxis("Mouse ScrollWheel") * 10;
        // Sizes of zero or less are rejected, so the zoom stops instead of flipping.
        if (size > 0)
            Camera.main.orthographicSize = size;
    }

	// Update is called once per frame
	void LateUpdate () {
        Mouse();
	}
}
