/*
 * Bundles an HttpWebRequest with its response, response stream and a read buffer; BufferRead is
 * not allocated here, so it stays null until assigned.
 */
using System;
using System.Net;
using System.Net.Security;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Comm;
using m = strange.extensions.mediation.impl;
using Assets.Scripts.Signals;

namespace Assets.Scripts.Views
{
    public class RequestState
    {
        //Request Buffer Size
        public const int BUFFER_SIZE = 1024;

        public byte[] BufferRead;

        public HttpWebRequest request;

        public HttpWebResponse response;

        public Stream responseStream;

    }
}
