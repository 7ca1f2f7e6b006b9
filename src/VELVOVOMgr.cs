/*
 * Picks the start-screen background. Awake shows the logo and the default sprite; Start then
 * switches to the alternate sprite and hides the logo when the stored server preferences name one
 * particular client.
 */
using UnityEngine;
using UnityEngine.UI;

public class VELVOVOMgr : MonoBehaviour
{
    public Image background;
    public Sprite bgZALVOVAN;
    public Sprite bgVELVOVO;
    public GameObject logoGameObject;
    // Use this for initialization
    private void Awake()
    {
        logoGameObject.SetActive(true);
        background.sprite = bgZALVOVAN;
    }
    void Start()
    {
        var ip = PlayerPrefs.GetString("ServerIP", string.Empty);
        var name = PlayerPrefs.GetString("ServerName", string.Empty);
        // Both preferences must be non-empty and the name must match exactly, case included;
        // otherwise the Awake setup stays.
        if (ip.Length > 0 && name.Length > 0 && name == "Wincc_exampleclient")
        {
            logoGameObject.SetActive(false);
            background.sprite = bgVELVOVO;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
