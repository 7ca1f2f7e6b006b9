/*
 * A dialog for choosing a bar direction (horizontal or vertical) and a count. Awake colours the
 * default choice and wires the dropdown and buttons, which it finds by child path under
 * SelfObject. OK raises OnGlassDetermined with the current direction and count, then hides the
 * dialog. OK and Cancel both also hide the shared background panel that OnEnable fetched and
 * showed.
 */
using Assets.Scripts.Comm;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class SHGUIUniformGlassCreate : MonoBehaviour
{
    public GameObject SelfObject;

    private GameObject backGround;
    public Dropdown uniformCountDropDown;

    public Image HImage, VImage;
    /// <summary>
    /// These defaults match the highlight Awake sets, so pressing OK at once reports Horizental
    /// with a count of 2.
    /// </summary>
    private LineBarType barArrowType = LineBarType.Horizental;
    private int uniformCount = 2;
    private Color selected = new Color(1f, 1f, 0f, 1);
    private Color unSelected = new Color(1f, 1f, 1f, 1);

    public event System.Action<LineBarType, int> OnGlassDetermined;
    // Use this for initialization
    private void Awake()
    {
        HImage.color = selected;
        VImage.color = unSelected;

        if (uniformCountDropDown != null)
        {
            uniformCountDropDown.onValueChanged.AddListener(DoUniformCount);
        }

        // Each button is looked up by path, so a missing child makes GetComponent run on null and
        // throw during Awake.
        SelfObject.transform.Find("Center/H").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
        {
            DoArrow(0);
        });
        SelfObject.transform.Find("Center/V").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
        {
            DoArrow(1);
        });

        SelfObject.transform.Find("Bottom/OK").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
        {
            OnButtonOk();
        });
        SelfObject.transform.Find("Bottom/Cancel").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
        {
            OnButtonCancel();
        });
    }

    /// <summary>
    /// 0 selects horizontal; any other value selects vertical, and the two images swap highlight
    /// colours to match.
    /// </summary>
    private void DoArrow(int value)
    {
        if (value == 0)
        {
            barArrowType = LineBarType.Horizental;

            HImage.color = selected;
            VImage.color = unSelected;
        }
        else
        {
            barArrowType = LineBarType.Vertical;
            HImage.color = unSelected;
            VImage.color = selected;
        }
    }

    private void OnButtonCancel()
    {
        var _canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
        if (_canvasGroup != null)
        {
            // With a CanvasGroup, the dialog and background are hidden only after the half-second
            // fade completes; without one, they are hidden at once.
            _canvasGroup.DOFade(0, 0.5f).OnComplete(() =>
            {
                backGround.SetActive(false);
                this.gameObject.SetActive(false);
            });
        }
        else
        {
            this.backGround.SetActive(false);
            this.gameObject.SetActive(false);
        }
    }

    private void OnButtonOk()
    {
        if (OnGlassDetermined != null)
        {
            // Listeners get the values before the dialog starts to hide; with no subscribers, OK
            // only closes the dialog.
            OnGlassDetermined(barArrowType, uniformCount);
        }

        var _canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
        if (_canvasGroup != null)
        {
            _canvasGroup.DOFade(0, 0.5f).OnComplete(() =>
            {
                backGround.SetActive(false);
                this.gameObject.SetActive(false);
            });
        }
        else
        {
            this.backGround.SetActive(false);
            this.gameObject.SetActive(false);
        }
    }

    private void DoUniformCount(int value)
    {
        // The dropdown index is offset by two, so index 0 gives 2 and index 3 gives 5.
        uniformCount = 2 + value;
    }

    private void OnEnable(){
        // The background is fetched again on every enable, so it is set before OK or Cancel can
        // hide it.
        backGround = VirtualSunHouseHelper.BackgroundPanel;
        backGround.SetActive(true);
    }
}
