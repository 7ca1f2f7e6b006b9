/*
 * Builds one button per colour data entry under this object, each showing its cached texture and
 * name. Clicking a button puts that texture on the three bar materials, and DoClickInTexture does
 * the same with one of three built-in textures. Each button's index is kept in its GameObject name
 * and parsed back on click.
 */
using Assets.Scripts.Comm;
using UnityEngine;
using UnityEngine.UI;
using Utility.Utility;

/// <summary>
/// 色系处理
/// </summary>
public class ColorSetMgr : MonoBehaviour
{
    private Object _colorPrefab;
    public string ColorCachePath
    {
        get { return VirtualCCHelper.LocalDBFolderPath + "ColorCache/"; }
    }
    public Texture InTexture0;
    public Texture InTexture1;
    public Texture InTexture2;

    // Use this for initialization
    void Start()
    {
        // The prefab must be loaded before LoadColorImage, which instantiates it for every entry;
        // the path is relative to a Resources folder.
        _colorPrefab = Resources.Load("Prefab/UI/ColorSetItem", typeof(GameObject));
        LoadColorImage();
    }

    private void LoadColorImage()
    {
        // With no colour data, no buttons are built.
        if (VirtualCCHelper.CurrentERPColorData != null)
        {
            for (int i = 0; i < VirtualCCHelper.CurrentERPColorData.dataList.Count; i++)
            {
                GameObject item = Instantiate(_colorPrefab) as GameObject;
                item.transform.SetParent(transform);
                item.transform.localScale = Vector3.one;
                // The name carries the entry index; DoClickBtn parses it back, so it must stay a
                // plain integer.
                item.name = i.ToString();
                Button _button = item.GetComponent<Button>();
                // _button is declared inside the loop, so each listener captures its own button.
                _button.onClick.AddListener(delegate ()
                {
                    DoClickBtn(_button.gameObject);
                });

                RawImage image = item.GetComponentInChildren<RawImage>();
                // A texture is expected for every entry index i.
                image.texture = VirtualCCHelper.TextureDicDB[i];
                Text name = item.GetComponentInChildren<Text>();
                name.text = VirtualCCHelper.CurrentERPColorData.dataList[i].name;
            }
        }
    }

    private void DoClickBtn(GameObject obj)
    {
        int index = int.Parse(obj.name);
        // Ignores clicks whose index is beyond the current entry count.
        if(index >= VirtualCCHelper.CurrentERPColorData.dataList.Count)
        {
            return;
        }
        if (VirtualCCHelper.TextureDicDB.ContainsKey(index))
        {
            var tex = VirtualCCHelper.TextureDicDB[index];
            // Repeat wrapping makes the texture tile where bar UVs run beyond 0 to 1.
            tex.wrapMode = TextureWrapMode.Repeat;
            VirtualCCHelper.Mat_BarProfile.mainTexture = tex;
            VirtualCCHelper.Mat_BarTwo.mainTexture = tex;
            VirtualCCHelper.Mat_BarThree.mainTexture = tex;
        }
    }

    public void DoClickInTexture(int index)
    {
        // Only indices 0 to 2 are accepted; any other index leaves the materials unchanged.
        if (index < 0 || index > 2)
            return;
        Texture tex = null;
        if (index == 0)
        {
            tex = InTexture0;
        }
        else if (index == 1)
        {
            tex = InTexture1;
        }
        else if (index == 2)
        {
            tex = InTexture2;
        }
        VirtualCCHelper.Mat_BarProfile.mainTexture = tex;
        VirtualCCHelper.Mat_BarTwo.mainTexture = tex;
        VirtualCCHelper.Mat_BarThree.mainTexture = tex;
    }

}
