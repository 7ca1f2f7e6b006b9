/*
 * Fetches a JSON list of design records from the mobile design URL and writes one QR image per
 * record url through the shared QRGenerate. The work is a coroutine that the caller must start.
 * Start and Update are empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using BestHTTP;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class QRExample : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    internal IEnumerator LoadServerData()
    {
        var request = new HTTPRequest(new Uri(VirtualCCHelper.CCGetDesignMobileURL));
        request.Timeout = TimeSpan.FromSeconds(3);
        request.Send();
        // Yielding on the request suspends until a response arrives or the three-second timeout
        // ends. On failure or timeout nothing is generated or logged.
        yield return StartCoroutine(request);
        if (request.Response != null && request.Response.IsSuccess)
        {
            var map_content = request.Response.DataAsText;
            var map_data_list = JsonConvert.DeserializeObject<List<cc_design_mobile>>(map_content);
            var data_list = map_data_list.Select(item => item.url).ToList();
            var qrgenerate = QRGenerate.GetInstance();
            qrgenerate.Generate(data_list);
            Debug.Log("Generate QR Success");
        }
    }
}
