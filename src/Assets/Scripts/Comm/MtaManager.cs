using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// Usage statistics (MTA). The statistics service is outside the app, so the events are only
    /// logged.
    /// </summary>
    public class MtaManager
    {
        private static MtaManager instance;

        public static MtaManager GetInstance()
        {
            if (instance == null)
            {
                instance = new MtaManager();
            }
            return instance;
        }

        public void SendSceneMsg(CCSceneEnum scene)
        {
            Debug.Log("MTA scene:" + scene);
        }

        public void MtaSendSaveInfo()
        {
            Debug.Log("MTA save:" + VirtualCCHelper.JsonFileName);
        }
    }
}
