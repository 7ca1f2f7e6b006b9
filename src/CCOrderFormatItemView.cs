/*
 * Shows one order field as a label plus either a text input or a dropdown of choices. Every edit
 * is written straight into the order_format it was given, so the owner reads the values back from
 * those same objects. initItem picks the mode from combox_list, a semicolon-separated list of
 * choices. Awake must have run first so the dropdown exists.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CCOrderFormatItemView : MonoBehaviour
{
    private order_format _orderFormat;

    public GameObject NameTextGameObject;
    public GameObject ValueInputFieldGameObject;
    public GameObject DropDownObjectValue;
    private Dropdown dropdownValue;

    /// <summary>
    /// Maps a dropdown index to its choice text, in the order the choices appear in combox_list.
    /// </summary>
    private Dictionary<int, string> dropDownDic = new Dictionary<int, string>();

    private void OnEnable()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Awake()
    {
        dropdownValue = DropDownObjectValue.GetComponent<Dropdown>();
        dropdownValue.onValueChanged.AddListener(DoDropDownValue);
        ValueInputFieldGameObject.GetComponent<InputField>().onValueChanged.AddListener(OnInputFieldValue);
    }

    /// <summary>
    /// Splitting an empty combox_list still yields one empty string, so its own length is checked
    /// as well. Example: "A;B" gives options A and B and presets value to A. An empty list shows
    /// the text input and leaves value unchanged.
    /// </summary>
    public void initItem(order_format orderFormat)
    {
        _orderFormat = orderFormat;
        NameTextGameObject.GetComponent<Text>().text = _orderFormat.label;

        string[] strings = _orderFormat.combox_list.Split(';');
        if (strings.Length > 0 && _orderFormat.combox_list.Length > 0)
        {
            dropdownValue.options.Clear();
            dropDownDic.Clear();
            ValueInputFieldGameObject.SetActive(false);
            DropDownObjectValue.SetActive(true);
            int key = 0;
            foreach (var item in strings)
            {
                if (key == 0)
                {
                    _orderFormat.value = item;
                }
                Dropdown.OptionData optionData = new Dropdown.OptionData();
                optionData.text = item;
                dropdownValue.options.Add(optionData);
                dropDownDic.Add(key++, item);
            }
            dropdownValue.RefreshShownValue();
        }
        else
        {
            ValueInputFieldGameObject.SetActive(true);
            DropDownObjectValue.SetActive(false);
        }
    }

    private void DoDropDownValue(int arg0)
    {
        if (dropDownDic.ContainsKey(arg0))
        {
            _orderFormat.value = dropDownDic[arg0];
        }
    }

    private void OnInputFieldValue(string value)
    {
        _orderFormat.value = value;
    }
}
