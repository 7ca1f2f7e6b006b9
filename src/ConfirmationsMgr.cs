/*
 * Pages through a list of contract image paths, showing the current page in ContractImage with a
 * "current/total" label, and overlays a signature image when the shared downloader reports one for
 * `name`. The page index wraps around at both ends. The class also drives the shared panels held
 * by VirtualCCHelper: DoSignature hides this panel and the main one in favour of the signature
 * panel, InitConfirm resets to page one and brings back the main and confirm panels, and
 * CloseConfirm destroys this panel and clears the shared reference.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

public class ConfirmationsMgr : MonoBehaviour
{
    //页码显示格式
    private string stepInfo = "{0}/{1}";

    //合同图片
    public Image ContractImage;

    //签名图片
    public Image NameImage;
    public GameObject NameGameObject;

    public Text stepInfoText;

    public string name = string.Empty;

    //合同图片集合
    public List<string> pathList = new List<string>();

    /// <summary>
    /// Zero-based index into pathList; the page label shows it plus one.
    /// </summary>
    private int currentStep = 0;

    //图片下载
    private AsyncImageDownload asyncImageDownload = null;

    //得到当前的图片の地址
    public string GetCurrentPath()
    {
        // Returns empty for a null list or an out-of-range index, and addConfirmation treats an
        // empty path as nothing to show.
        if (pathList == null)
        {
            return string.Empty;
        }

        if (currentStep >= 0 && currentStep < pathList.Count)
        {
            return pathList[currentStep];
        }

        return string.Empty;
    }

    //打开提交确认界面
    public void OnEnable()
    {
        // The downloader is fetched here before addConfirmation can use it.
        if (asyncImageDownload == null)
        {
            asyncImageDownload = AsyncImageDownload.GetInstance();
        }

        addConfirmation(GetCurrentPath());
    }

    //关闭提交确认界面
    public void CloseConfirm()
    {
        // Clearing the shared reference means VirtualCCHelper.ConfirmGUI no longer points at the
        // object destroyed on the next line.
        Assets.Scripts.Comm.VirtualCCHelper.ConfirmGUI = null;
        Destroy(gameObject);
    }

    //打开签名界面
    public void DoSignature()
    {
        Assets.Scripts.Comm.VirtualCCHelper.SignatureGUI.SetActive(true);
        Assets.Scripts.Comm.VirtualCCHelper.MainGUI.SetActive(false);
        Assets.Scripts.Comm.VirtualCCHelper.ConfirmGUI.SetActive(false);
    }

    public void InitConfirm()
    {
        //如果路径集合为空，则不初始化
        if (pathList.Count <= 0) return;

        currentStep = 0;
        addConfirmation(pathList.FirstOrDefault());
        Assets.Scripts.Comm.VirtualCCHelper.SignatureGUI.SetActive(false);
        Assets.Scripts.Comm.VirtualCCHelper.MainGUI.SetActive(true);
        Assets.Scripts.Comm.VirtualCCHelper.ConfirmGUI.SetActive(true);
    }

    /// <summary>
    /// 点击"上一页"时，查看上一页的合同
    /// </summary>
    public void OnPreConfirm()
    {
        currentStep--;
        if (currentStep < 0)
        {
            // Wraps to the last page, e.g. with 3 paths step 0 becomes -1 and then 2; with an
            // empty list it stays -1 and GetCurrentPath returns empty.
            currentStep = pathList.Count - 1;
        }

        addConfirmation(GetCurrentPath());
    }

    /// <summary>
    /// 点击"下一页"时，查看下一页的合同
    /// </summary>
    public void OnNextConfirm()
    {
        currentStep++;
        // Wraps to the first page, e.g. with 3 paths step 2 becomes 3 and then 0.
        if (currentStep > (pathList.Count - 1))
        {
            currentStep = 0;
        }

        addConfirmation(GetCurrentPath());
    }

    private void addConfirmation(string path)
    {
        // Hidden first so a signature shown for an earlier page does not remain when this call
        // shows none.
        NameGameObject.SetActive(false);
        // An empty path leaves the page label and contract image as they were.
        if (path == string.Empty) return;

        stepInfoText.text = string.Format(stepInfo, (currentStep + 1), pathList.Count);

        //显示合同
        asyncImageDownload.SetAsyncImage(path, ContractImage);

        //显示签名图片
        if (name != string.Empty && asyncImageDownload.CheckImage(name))
        {
            NameGameObject.SetActive(true);
            asyncImageDownload.SetAsyncImage(name, NameImage);
        }
    }
}
