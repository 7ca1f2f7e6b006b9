/*
 * Lets the user drag a UI element across the canvas and toggle it between screen size and a
 * smaller inset size with a double click. Pointer-down records the offset between the element's
 * anchored position and the pointer's canvas-local point; each drag event places the element at
 * the pointer plus that offset, so the grabbed point stays under the pointer. Releasing or ending
 * a drag resets the offset.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIImageMgr : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler, IEndDragHandler, IPointerClickHandler
{
    Vector2 firstTouch = Vector3.zero;
    Vector2 secondTouch = Vector3.zero;
    Vector2 offset = new Vector3();
    float lastDistance = 0;

    Vector3 imgReduceScale = new Vector3(0.8f, 0.8f, 1);
    Vector3 imgNormalScale = new Vector3(1, 1, 1);
    bool isTwoTouch = false;

    float twoTouchDistance = 0;//缩放
    public RectTransform image;
    public RectTransform canvas;
    RectTransform imgRect;

    public int type = 0;
    //双击
    float t1;
    float t2;
    bool fullScreen = false;
    // Use this for initialization
    void Start()
    {
        imgRect = this.GetComponent<RectTransform>();
        UpdateSize();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        //开启按下之前要点击的点与image的中心点的偏移量
        Vector2 localPointerPos;

        // Converts the screen position into canvas-local coordinates; if the conversion fails the
        // offset keeps its previous value.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas,
        eventData.position, eventData.enterEventCamera, out localPointerPos))
        {
            // E.g. anchored position (100, 50) and pointer (120, 60) give offset (-20, -10).
            offset = imgRect.anchoredPosition - localPointerPos;
        }
    }


    public void OnDrag(PointerEventData eventData)
    {
        //得到UGUI当中的坐标
        Vector2 localPointerPos;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas,
            eventData.position, eventData.enterEventCamera, out localPointerPos))
        {
            // With offset (-20, -10), dragging to (200, 100) places the element at (180, 90).
            imgRect.anchoredPosition = offset + localPointerPos;
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        offset = Vector2.zero;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        offset = Vector2.zero;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        t2 = Time.realtimeSinceStartup;
        // Two clicks less than 0.2 s apart in real time toggle the size; t1 starts at 0, so a
        // click within 0.2 s of startup also counts.
        if (t2 - t1 < 0.2f)
        {
            fullScreen = !fullScreen;
            UpdateSize();
        }
        // t1 moves on every click, so three quick clicks toggle twice.
        t1 = t2;
    }

    private void UpdateSize()
    {
        if (fullScreen)
        {
            this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        }
        else
        {
            // E.g. a 1920x1080 screen gives an inset size of 1520x780.
            this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width - 400, Screen.height - 300);
        }
    }
}
