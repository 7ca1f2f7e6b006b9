/*
 * Rebuilds the order list each time the panel is enabled, with one row for each entry in
 * VirtualCCHelper.MainOrderDB. The back button only hides mainOrderObject, and the next enable
 * builds the rows again.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Comm;
using Zentanex.Unity.Communication.Client;

namespace Assets.Scripts.Views
{
    public class CCMainOrderListView : strange.extensions.mediation.impl.View
    {
        public GameObject mainOrderObject;
        public GameObject TargetGroup; //显示空间
        public strange.extensions.signal.impl.Signal ProjectDataChangedSignal = new strange.extensions.signal.impl.Signal();
        private HttpClient httpClient;

        private UnityEngine.Object _itemPrefab = null;

        void Awake()
        {
            _itemPrefab = Resources.Load("Prefab/UI/MainOrderItem", typeof(GameObject));
            httpClient = UnityCommunicationManager.CreateInstance().GetHttpClient();
        }

        private void InitMainOrder()
        {
            // If no order database is loaded, the existing rows are left as they are.
            if (VirtualCCHelper.MainOrderDB == null) { return; }

            // 停止所有异步操作
            StopAllCoroutines();

            // 清除现在列表中的内容
            for (int childIndex = TargetGroup.transform.childCount - 1; childIndex >= 0; childIndex--)
            {
                // Destroy takes effect at the end of the frame, so old and new rows exist side by
                // side until then.
                Destroy( TargetGroup.transform.GetChild(childIndex).gameObject);
            }
            
            // 清除资源
            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            // 读取配置文件中的内容，并填充到列表中
            int index = 1;
            // Walks the list backwards so the last entry is shown first as number 1: for three
            // orders the rows are Item-2, Item-1 and Item-0, numbered 1, 2 and 3.
            for (int i = VirtualCCHelper.MainOrderDB.LocalMainOrderList.Count - 1; i >= 0; i--)
            {
                GALSARENMainOrderItem item = VirtualCCHelper.MainOrderDB.LocalMainOrderList[i];

                GameObject orderItemObject = (GameObject) Instantiate (_itemPrefab);
                orderItemObject.name = "Item-" + i;
                orderItemObject.transform.SetParent (TargetGroup.transform);
                // SetParent keeps the world transform, so the scale is reset to one after
                // parenting.
                orderItemObject.transform.localScale = Vector3.one;

                CCMainOrderListItem ccMainOrderListItem = orderItemObject.GetComponent<CCMainOrderListItem> ();
                ccMainOrderListItem.initItem (index++, item);
            }
        }

        public void onBackButtonClicked()
        {
            mainOrderObject.SetActive(false);
        }

        void OnEnable()
        {
            InitMainOrder();
        }
    }
}
