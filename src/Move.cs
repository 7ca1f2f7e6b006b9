/*
 * Drags the object with the left mouse button and shows or hides its mesh through one static flag
 * that all instances share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Move : MonoBehaviour
{
    public MeshRenderer Meshs;

    void Start()
    {
        if (Meshs == null)
        {
            Meshs = GetComponent<MeshRenderer>();
        }
    }
    public static bool isSo = true;
    private void Update()
    {
        Meshs.enabled = isSo;
    }
    IEnumerator OnMouseDown()
    {
        // Unity runs an IEnumerator OnMouseDown as a coroutine and needs a collider; the offset
        // keeps the grab point under the cursor at the clicked depth.
        Vector3 ScreenSpace = Camera.main.WorldToScreenPoint(transform.position);
        Vector3 offset = transform.position - Camera.main.ScreenToWorldPoint(
            new Vector3(
                Input.mousePosition.x,
                Input.mousePosition.y,
                ScreenSpace.z));

        while (Input.GetMouseButton(0))
        {
            Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, ScreenSpace.z);
            Vector3 CurPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
            transform.position = CurPosition;
            yield return new WaitForFixedUpdate();
        }
        // Reached once the left button is released; if the right button is held then, the object
        // is destroyed.
        while (Input.GetMouseButton(1))
        {
            Destroy(transform.gameObject);
            yield return new WaitForFixedUpdate();
        }
    }
    private void OnMouseOver()
    {

    }
}
