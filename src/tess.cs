using System.Collections.Generic;
using UnityEngine;
using LibTessDotNet;
using MyBoolPair = System.Collections.Generic.KeyValuePair<int, bool>;
using System.Security.Cryptography;

/// <summary>
/// Start and Update are empty; attaching this component does nothing.
/// </summary>
public class tess : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
