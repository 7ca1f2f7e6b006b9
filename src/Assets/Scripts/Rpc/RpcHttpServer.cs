/*
 * Turns each GET request into a FrameEvent on the shared queue, which HttpServer's coroutine later
 * raises as AddFrameEvent on the main thread; POST requests do nothing here.
 */
using System.IO;
using UnityEngine;

namespace Assets.Scripts.Rpc {
    public class RpcHttpServer : HttpServer {
        public RpcHttpServer() {
        }
        public override void OnGet(HttpProcessor p) {
            Debug.Log(p.http_url);
            // Takes the text between the first and second '=' and URL-decodes it, so
            // "/frame?data=a%20b" gives "a b"; the URL must contain '='.
            string str = p.http_url.Split("=".ToCharArray())[1];
            str = WWW.UnEscapeURL(str);
            Debug.Log(str);
            p.writeSuccess();
            lock (_events) {
                _events.Enqueue(new FrameEvent(str));
            }
        }

        /// <summary>
        /// Checks path + ".obj" and then path + ".info"; the out value is the first missing file,
        /// or the ".info" path when both exist.
        /// </summary>
        private bool CheckPath(string path, out string notExistsPath) {
            notExistsPath = path + ExtensionFile.OBJ;
            if (!File.Exists(notExistsPath)) {
                return false;
            }
            notExistsPath = path + ExtensionFile.INFO;
            if (!File.Exists(notExistsPath)) {
                return false;
            }
            return true;
        }
        public override void OnPost(HttpProcessor p, StreamReader inputData) {
        }
    }
}
