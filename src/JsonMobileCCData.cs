/*
 * Serializable root that pairs the frame list with the join bar list; the constructor keeps both
 * references as given, so a null stays null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class JsonMobileCCData
{
    [SerializeField]
    public List<JsonFrameStruct> FrameList;
    [SerializeField]
    public List<JsonJoinBar> JoinBarList;


    public JsonMobileCCData(List<JsonFrameStruct> frameList, List<JsonJoinBar> _joinBarList)
    {

        FrameList = frameList;
        JoinBarList = _joinBarList;
        
    }

}
