/*
 * Gives an immediate-mode debug GUI over a WebData socket wrapper. Start copies WebData's address,
 * message and text into local fields. OnGUI lets the user edit the address, open the socket, send
 * the stored message or close it. Update logs one queued message per frame as JSON, and OnDestroy
 * closes the socket if one exists.
 */
using Assets.Scripts.Comm;
using NativeWebSocket;
using UnityEngine;

public class WebSocketSimple : MonoBehaviour
{
    private string _address;
    private string _msgToSend;
    private string _text;
    private Vector2 _scrollPos;

    private WebData _wabData;

    // Start is called before the first frame update
    void Start()
    {
        _wabData = new WebData();
        _address = _wabData.Address;
        _msgToSend = _wabData.MsgToSend;
        _text = _wabData.Text;
    }


    // Update is called once per frame
    void Update()
    {
        // Only one message is taken per frame, so a burst is logged over several frames.
        if (_wabData.MsgQueue.Count > 0)
        {
            var per = _wabData.MsgQueue.Dequeue();
            string jsonStr = JsonUtility.ToJson(per);
            Debug.Log(jsonStr);
        }
    }

    void OnDestroy()
    {
        if (_wabData.WebSocket != null)
            _wabData.WebSocket.Close();
    }

    void OnGUI()
    {
        _address = GUILayout.TextField(_address);

        if (_wabData.WebSocket == null)
        {
            if (GUILayout.Button("Open Web Socket"))
            {
                // The edited address is pushed into WebData before OpenWebSocket is called.
                _wabData.Address = _address;
                _wabData.OpenWebSocket();
                _text += "Opening Web Socket...\n";
            }
        }

        // Send and Close appear only while the socket reports itself open.
        if (_wabData.WebSocket != null)
        {
            if (_wabData.WebSocket.IsOpen)
            {
                
                if (GUILayout.Button("Send", GUILayout.MaxWidth(70)))
                {
                    _text += "Sending message...\n";
                    _wabData.WebSocket.Send(_msgToSend);
                }

                if (GUILayout.Button("Close"))
                {
                    // 1000 is the WebSocket normal-closure status code.
                    _wabData.WebSocket.Close(1000, "Bye!");
                }
            }
        }
    }
}
