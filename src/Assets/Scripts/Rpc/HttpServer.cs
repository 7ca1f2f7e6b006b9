/*
 * Runs a small HTTP endpoint inside a Unity scene and passes its requests back to the main thread.
 * Awake binds a TcpListener on the loopback address and starts a background thread that accepts
 * connections. Each connection gets its own thread running an HttpProcessor, which reaches the
 * subclass's OnGet or OnPost through handleGETRequest or handlePOSTRequest. Those handlers run off
 * the main thread, so they push BaseEvent items into the locked _events queue. The Timer coroutine
 * drains that queue on the main thread and raises AddFrameEvent.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Rpc {
    public abstract class HttpServer : SingletonBehaviour<HttpServer> {

        #region Property
        protected int port;
        private TcpListener listener;
        private Thread _thread;
        /// <summary>
        /// Read by the accept loop on its own thread and cleared on quit; the loop only sees the
        /// change after the pending accept returns.
        /// </summary>
        private bool is_active = true;

        public static class ExtensionFile {
            public static string FBX = ".fbx";
            public static string OBJ = ".obj";
            public static string INFO = ".info";
        }
        #endregion

        #region Reponse
        /// <summary>
        /// Values are numbered from zero in order: SUC is 0, NonExistentPath 1, FrameData 2.
        /// </summary>
        public enum RetCode {
            SUC = 0,
            NonExistentPath,
            FrameData,
        }

        /// <summary>
        /// 添加事件
        /// </summary>
        /// <param name="param"></param>
        public delegate void EventHandler(string param);
        public event EventHandler AddFrameEvent;
        #endregion

        /// <summary>
        /// Request threads enqueue and the main-thread coroutine dequeues, so every access goes
        /// through lock (_events).
        /// </summary>
        protected Queue<BaseEvent> _events;

        public abstract void OnGet(HttpProcessor p);
        public abstract void OnPost(HttpProcessor p,StreamReader inputData);

        public void listen() {
            while (is_active) {
                TcpClient socket;
                // listener.Stop() in OnApplicationQuit ends the wait with a SocketException.
                try { socket = listener.AcceptTcpClient(); } catch (SocketException) { return; }
                HttpProcessor processor = new HttpProcessor(socket,this);
                Thread thread = new Thread(new ThreadStart(processor.process));
                thread.Start();
                Thread.Sleep(1);
            }
        }
        public void handleGETRequest(HttpProcessor p) {
            this.OnGet(p);
        }
        public void handlePOSTRequest(HttpProcessor p,StreamReader inputData) {
            this.OnPost(p,inputData);
        }

        /// <summary>
        /// 回调处理协程
        /// </summary>
        /// <returns></returns>
        IEnumerator Timer() {
            // Takes at most one event per 0.02 s tick, so a burst of ten queued events takes about
            // 0.2 s to deliver.
            while (true) {
                yield return new WaitForSeconds(0.02f);
                // AddFrameEvent handlers run while the lock is held, so request threads trying to
                // enqueue wait until they return.
                lock (_events) {
                    if (_events.Count > 0) {
                        var @event = _events.Dequeue();
                        Debug.Log("Event:" + @event);
                        if (@event.type == "FrameEvent") {
                            var frameEvent = @event as FrameEvent;
                            if (frameEvent != null) {
                                Debug.Log("data:" + frameEvent.data);
                                AddFrameEvent?.Invoke(frameEvent.data);
                            }
                        }
                    }
                }
            }
        }

        protected override void Awake() {
            base.Awake();
            // The queue must exist before Timer starts and before the listener can accept a
            // request that enqueues into it.
            _events = new Queue<BaseEvent>();
            StartCoroutine(Timer());
            port = 15730;
            Debug.Log(IPAddress.Loopback);
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            _thread = new Thread(new ThreadStart(listen));
            _thread.Start();
        }
        /// <summary>
        /// Order matters: clearing the flag and stopping the listener let the blocked accept loop
        /// exit, and only then can Join return.
        /// </summary>
        void OnApplicationQuit() {
            Debug.Log("stop httpserver");
            is_active = false;
            listener.Stop();
            _thread.Join();
        }
    }
}
