/*
 * Shows one design attribute as a label and a non-interactable input field, and writes any change
 * to the field's text back into the attribute's value.
 */
using UnityEngine;

using UnityEngine.UI;



public class OrderPriceItem : MonoBehaviour

{

    private cc_customer_design_attr _orderFormat;



    public GameObject NameTextGameObject;

    public GameObject ValueInputFieldGameObject;



    void OnEnable()

    {

    }



    void Update()

    {

    }



    void Awake()

    {

        // Registered in Awake, before initItem, so setting the text in initItem can fire
        // OnInputFieldValue and write the same value back.
        ValueInputFieldGameObject.GetComponent<InputField>().onValueChanged.AddListener(OnInputFieldValue);

    }



    public void initItem(cc_customer_design_attr orderFormat)

    {

        _orderFormat = orderFormat;



        NameTextGameObject.GetComponent<Text>().text = orderFormat.label;

        ValueInputFieldGameObject.GetComponent<InputField>().text = orderFormat.value;

        ValueInputFieldGameObject.SetActive(true);

        ValueInputFieldGameObject.GetComponent<InputField>().interactable = false;

    }



    void OnInputFieldValue(string value)

    {

        _orderFormat.value = value;

    }

}
