namespace Zentanex.Unity.Communication.Client
{
    using System;
    using UnityEngine;

    //
    // 摘要:
    //     Entry point of the client. Sockets and requests queue what they receive and hand it out
    //     when SceneUpdate is raised, so whoever calls Update decides the thread replies run on.
    public class CommunicationManager
    {
        private static CommunicationManager instance;

        public static event EventHandler SceneUpdate;

        public static CommunicationManager CreateInstance()
        {
            if (instance == null)
            {
                instance = new CommunicationManager();
            }

            return instance;
        }

        public HttpClient GetHttpClient()
        {
            return HttpClient.CreateInstance();
        }

        //
        // 摘要:
        //     Raises SceneUpdate, delivering everything received since the last call.
        public void Update()
        {
            if (SceneUpdate != null)
            {
                SceneUpdate(this, EventArgs.Empty);
            }
        }
    }

    //
    // 摘要:
    //     Unity side of the client: a component that lives across scenes and runs
    //     CommunicationManager.Update every frame, so replies reach callers on the main thread.
    public class UnityCommunicationManager : MonoBehaviour
    {
        private static UnityCommunicationManager instance;

        public static UnityCommunicationManager CreateInstance()
        {
            if (instance == null)
            {
                GameObject go = new GameObject("UnityCommunicationManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<UnityCommunicationManager>();
            }

            return instance;
        }

        public HttpClient GetHttpClient()
        {
            return CommunicationManager.CreateInstance().GetHttpClient();
        }

        void Update()
        {
            CommunicationManager.CreateInstance().Update();
        }
    }
}
