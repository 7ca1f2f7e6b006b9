/*
 * When the T key is pressed, loads the same fixed local image file into both an Image and a
 * RawImage through AsyncLoadImageSingleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestAsyncLoadImageExample : MonoBehaviour
{
    public Image image;
    public RawImage rawImage;
    void Start()
    {

    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            AsyncLoadImageSingleton.Instance.LoadImage(image, @"C:\1.png");
            AsyncLoadImageSingleton.Instance.LoadRawImage(rawImage, @"C:\1.png");
        }
    }
}
