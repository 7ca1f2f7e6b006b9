/*
 * Holds the app's shared state as static members and builds the HTTP requests it sends, alongside
 * file, texture, geometry, rounding and scene-registry helpers. Every Request_ method creates a
 * BestHTTP HTTPRequest with its headers, fields or body and returns it without sending, so the
 * caller sends it and its callback handles the reply. Tokens and ids such as Access_token,
 * AdminAccess_token, PHPAccessToken, DomainID and ucenter_id are read when a request is built, so
 * they must be stored from earlier replies first. The CC URL properties are rebuilt on each read
 * from ServerURL and ServerPath, which UpdateFactoryData copies from the FactoryInfo whose
 * domain_id equals CurrentFactoryID, and the isTest flag switches several hosts. Drawn objects are
 * tracked in ObjectScript (GameObject to CCBase) and ReleationMap (id to CCBase), DrawTree records
 * which ids hang under which, and the lookup and traversal helpers join these three.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using Assets.Scripts.Interface;
using BestHTTP;
using Assets.Scripts.Models;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine.EventSystems;
using Assets.Scripts.Views;
using UnityEngine.UI;
using Assets.Scripts.Configs;

namespace Assets.Scripts.Comm
{
    public static class VirtualCCHelper
    {
        #region 视窗地址协议
        //获取OSS更新地址
        public static string GetVersionServerURL = "http://files.example/CX/Version/Update_CX.json";
        /// <summary>
        /// Host for every CC endpoint property below: each one joins ServerURL, the fixed port and
        /// ServerPath on every read, so the value held when a request is built decides where it
        /// goes. UpdateFactoryData sets it from the current factory's wincc_url; while it is still
        /// empty, the built URL has no host between the scheme and the port.
        /// </summary>
        public static string ServerURL = string.Empty;
        /// <summary>
        /// Path segment placed after the port in every CC endpoint; UpdateFactoryData sets it
        /// together with ServerURL from wincc_path. Left empty, the URL gets a double slash before
        /// api, e.g. ':8089//api/product/getproductlist'.
        /// </summary>
        public static string ServerPath = string.Empty;
        /// <summary>
        /// Recomputed from UCenterApiWeb on each read, so reassigning that field redirects later
        /// token requests. Request_AccessToken (user account) and Request_AdminAccessToken (admin
        /// account) both post to this same endpoint and differ only in the client and account
        /// fields they send.
        /// </summary>
        public static string GetAccessToken
        {
            get
            {
                return UCenterApiWeb + "/api/oauth/accessToken";
            }
        }
        /// <summary>
        /// One placeholder: Request_DomainID fills {0} with Access_token, so the token must already
        /// be stored when that request is built.
        /// </summary>
        public static string GetDomainID
        {
            get
            {
                return UCenterApiWeb + "/api/user/domain?access_token={0}";
            }

        }
        /// <summary>
        /// Three positional placeholders filled by Request_GetColor in the order Access_token,
        /// AppID, DomainID; reordering them here without changing that string.Format call sends
        /// each value under another query key.
        /// </summary>
        public static string GetColor
        {
            get
            {
                return ErpApiWeb + "/api/sunroom/colorcard?access_token={0}&app_id={1}&domain_id={2}";
            }
        }
        /// <summary>
        /// Timeout in seconds for most builders below, turned into a TimeSpan at build time, so a
        /// change applies only to requests built after it. Request_AccessToken, Request_DomainID,
        /// Request_GetColor and the three order posts set a fixed 3 seconds and Request sets 5, so
        /// this field does not reach them.
        /// </summary>
        public static float TimeOut = 5;
        /// <summary>
        /// Sent as the register_id form field by Request_PostGALSARENDesignMapData; no member of
        /// this class assigns it, so it starts as null.
        /// </summary>
        public static string RegisterID;
        //获取ucenter的key
        public static string UCenterApiWeb = "https://ucenter.example";
        //获取erp使用的apiwed
        public static string ErpApiWeb = "http://erp.example";
        //ucenter跟platform
        public static string AccessToken_ID = "YOUR_CLIENT_ID";
        public static string AccessToken_Secret = "YOUR_CLIENT_SECRET";
        /// <summary>
        /// Bearer token for the ucenter and erp calls: Request_DomainID and Request_GetColor format
        /// it into the query string and Request sends it as 'Bearer ' plus the value. While it is
        /// empty these requests go out with an empty access_token parameter and a bare 'Bearer '
        /// header.
        /// </summary>
        public static string Access_token = string.Empty;

        public static string AppID = "YOUR_APP_ID";
        /// <summary>
        /// Used three ways: third placeholder of GetColor, the domain_id form field of
        /// Request_PostGALSARENDesignMapData, and an unquoted literal spliced into the query text
        /// of Request_Space. Because of that last use the value has to be something the query
        /// syntax accepts unquoted, such as a plain number; an empty value leaves 'domain_id:,' in
        /// the query.
        /// </summary>
        public static string DomainID = string.Empty;
        /// <summary>
        /// Builds a password-grant token POST to GetAccessToken with this app's client fields and
        /// the given user credentials. Nothing here reads the reply: the callback has to copy the
        /// token into Access_token before Request_DomainID, Request_GetColor or Request are built,
        /// since each of them reads that field at build time.
        /// </summary>
        public static BestHTTP.HTTPRequest Request_AccessToken(string _username, string _password, OnRequestFinishedDelegate OnRequestFinish, HTTPMethods methods)
        {
            HTTPRequest request = new HTTPRequest(new Uri(GetAccessToken), HTTPMethods.Post, OnRequestFinish);
            request.SetHeader("Content-Type", "application/json; charset=UTF-8");

            request.AddField("client_id", AccessToken_ID);
            request.AddField("client_secret", AccessToken_Secret);
            request.AddField("grant_type", "password");
            request.AddField("username", _username);
            request.AddField("password", _password);
            request.Timeout = TimeSpan.FromSeconds(3);
            return request;
        }
        //DomainID
        public static BestHTTP.HTTPRequest Request_DomainID(OnRequestFinishedDelegate OnRequestFinish, HTTPMethods methods)
        {
            // The token is formatted in now, so a later change to Access_token does not affect a
            // request that was already built.
            string str = string.Format(GetDomainID, Access_token);
            HTTPRequest request = new HTTPRequest(new Uri(str), HTTPMethods.Get, OnRequestFinish);
            request.Timeout = TimeSpan.FromSeconds(3);
            return request;
        }
        //Color
        public static BestHTTP.HTTPRequest Request_GetColor(OnRequestFinishedDelegate OnRequestFinish)
        {
            // Uses the two-argument HTTPRequest constructor, which BestHTTP treats as a GET. AppID
            // and DomainID are read here together with Access_token; any of them still empty is
            // sent as an empty query value.
            string str = string.Format(GetColor, Access_token, AppID, DomainID);
            HTTPRequest request = new HTTPRequest(new Uri(str), OnRequestFinish);
            request.Timeout = TimeSpan.FromSeconds(3);
            return request;
        }

        #region 视窗cc协议CC协议
        //按当前设置使用CC服务器 Windows CC服务器

        //CC登录URL
        public static string LoginToCC
        {
            // {0}, {1} and {2} are filled by the caller with the name, password and cmcode;
            // string.Format inserts them as given, with no URL escaping.
            get { return "http://" + ServerURL + ":8089/" + ServerPath + "/api/Users/AuthenticateUserForMobileCC?name={0}&password={1}&cmcode={2}"; }
        }
        /// <summary>
        /// Same query shape as LoginToCC, but on the AuthenticateUser action.
        /// </summary>
        public static string LoginToCCold
        {
            get { return "http://" + ServerURL + ":8089/" + ServerPath + "/api/Users/AuthenticateUser?name={0}&password={1}&cmcode={2}"; }
        }
        //CC产品URL
        public static string CCGetProductURL
        {
            get
            {
                // Factory users get the full product list; anyone else gets the list for
                // CurrentAgencyId. With IsFactoryUser false and CurrentAgencyId 12 the path ends
                // in '/api/product/byagent/12'. CurrentAgencyId stays 0 until UpdateFactoryData
                // parses the factory's agencyId, so a read before that asks for agent 0.
                if (IsFactoryUser)
                {
                    return "http://" + ServerURL + ":8089/" + ServerPath + "/api/product/getproductlist";
                }
                return "http://" + ServerURL + ":8089/" + ServerPath + "/api/product/byagent/" + CurrentAgencyId;
            }
        }

        //CC获取cccolor URL后面接的是获取所有颜色，而不是与厂家合作颜色
        public static string CCGetCCColorURL
        {
            get { return "http://" + ServerURL + ":8089/" + ServerPath + "/api/CCColor/GetColors"; }
        }

        //CC获取CC Design Mobile URL
        public static string CCGetDesignMobileURL
        {
            get { return "http://" + ServerURL + ":8089/" + ServerPath + "/api/CCDesignMobile/GetDesignMobile"; }
        }
        //CC上传Design Mobile URL 
        public static string CCPostDesignMobileURL
        {
            get { return "http://" + ServerURL + ":8089/" + ServerPath + "/api/CCDesignMobile/Postcc_design_mobile"; }
        }
        //CC删除Design Mobile URL
        public static string CCDelDesignMobileURL
        {
            // {0} takes the design id: Request_DelCCDesignMobile formats it into the query string,
            // and CCPutDesignMobileURL below is filled the same way by Request_PutCCDesignMobile.
            get { return "http://" + ServerURL + ":8089/" + ServerPath + "/api/CCDesignMobile/Deletecc_design_mobile?id={0}"; }
        }
        //CC更新Design Mobile URL
        public static string CCPutDesignMobileURL
        {
            get { return "http://" + ServerURL + ":8089/" + ServerPath + "/api/CCDesignMobile/Putcc_design_mobile?id={0}"; }
        }
        //CC获取Design Mobile Map URL
        public static string CCGetDesignlistURL
        {
            get { return "http://" + ServerURL + ":8089/" + ServerPath + "/api/designlibrary/getdesignlist"; }
        }
        //CC获取Design Mobile Catelog URL
        public static string CCGetDesignCateLogURL
        {
            get { return "http://" + ServerURL + ":8089/" + ServerPath + "/api/designlibrary/getdesigncatelog"; }
        }


        //获取GTs
        public static string CCGetGTsDataURL
        {
            // Ends with an empty searchText value, so both GT builders send no search term; text
            // appended to this string would become the searchText value.
            get { return "http://" + ServerURL + ":8089/" + ServerPath + "/api/Strips/GetStripData?searchText="; }
        }

        //获取CC设计图 无厂家信息
        public static BestHTTP.HTTPRequest Request_GetCCDesignMobile(OnRequestFinishedDelegate OnRequestFinish)
        {
            // Reads CCGetDesignMobileURL, so ServerURL and ServerPath must already be set; the
            // overload below takes the server from a RegisterAgencyData instead and leaves the
            // shared context untouched.
            Debug.Log("Request_GetDesignMobile path:" + CCGetDesignMobileURL);
            HTTPRequest request = new HTTPRequest(new Uri(CCGetDesignMobileURL), HTTPMethods.Get, OnRequestFinish);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        //获取CC设计图 厂家信息
        public static BestHTTP.HTTPRequest Request_GetCCDesignMobile(RegisterAgencyData registerData, OnRequestFinishedDelegate OnRequestFinish)
        {
            // Builds the same path from the given registration's wincc_url and wincc_path, so the
            // designs of a factory can be fetched without first making it current through
            // UpdateFactoryData.
            string url = "http://" + registerData.wincc_url + ":8089/" + registerData.wincc_path + "/api/CCDesignMobile/GetDesignMobile";
            Debug.Log("Request_GetDesignMobile path:" + url);
            HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Get, OnRequestFinish);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        //添加CC 设计图
        public static BestHTTP.HTTPRequest Request_AddCCDesignMobile(cc_design_mobile ccDesignData, OnRequestFinishedDelegate OnRequestFinish)
        {
            // The body is the Newtonsoft JSON of the design, UTF-8 encoded into RawData; no
            // Content-Type header is set on this request.
            HTTPRequest request = new HTTPRequest(new Uri(CCPostDesignMobileURL), HTTPMethods.Post, OnRequestFinish);
            string text = JsonConvert.SerializeObject(ccDesignData);
            request.RawData = Encoding.UTF8.GetBytes(text);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }
        //更新CC 设计图
        public static BestHTTP.HTTPRequest Request_PutCCDesignMobile(int id, cc_design_mobile ccDesignData, OnRequestFinishedDelegate OnRequestFinish)
        {
            // The id goes into the query string while the full design is serialized into the body
            // the same way as Request_AddCCDesignMobile.
            string url = string.Format(CCPutDesignMobileURL, id);

            HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Put, OnRequestFinish);
            string text = JsonConvert.SerializeObject(ccDesignData);
            request.RawData = Encoding.UTF8.GetBytes(text);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        //删除CC 设计图
        public static BestHTTP.HTTPRequest Request_DelCCDesignMobile(int id, OnRequestFinishedDelegate OnRequestFinish)
        {
            // Only the id is sent, in the query string; the request has no body.
            string url = string.Format(CCDelDesignMobileURL, id);
            HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Delete, OnRequestFinish);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        //发送Map给所选代理商Post
        public static BestHTTP.HTTPRequest Request_PostOrderToAgent(CustomerOrderMapper customerOrderMapper, OnRequestFinishedDelegate OnRequestFinish)
        {
            // Serializes with Unity's JsonUtility, which writes serializable fields (public or
            // marked [SerializeField]) and skips properties, whereas
            // Request_PostOrderToCCDesignVersion serializes the same CustomerOrderMapper type with
            // Newtonsoft. A member present in one payload may therefore be absent from the other.
            HTTPRequest request = new HTTPRequest(new Uri(CCOrderToAgentServerURL), HTTPMethods.Post, OnRequestFinish);
            string text = JsonUtility.ToJson(customerOrderMapper);
            request.RawData = Encoding.UTF8.GetBytes(text);
            request.Timeout = TimeSpan.FromSeconds(3);
            return request;
        }

        //CC发送map 代理商给厂家的Post
        public static BestHTTP.HTTPRequest Request_PostOrderToFactory(CustomerOrderMapper customerOrderMapper, OnRequestFinishedDelegate OnRequestFinish)
        {
            // Same JsonUtility body as Request_PostOrderToAgent, sent to the scan endpoint of the
            // current CC server.
            HTTPRequest request = new HTTPRequest(new Uri(CCOrderToFactoryServerURL), HTTPMethods.Post, OnRequestFinish);
            string text = JsonUtility.ToJson(customerOrderMapper);
            request.RawData = Encoding.UTF8.GetBytes(text);
            request.Timeout = TimeSpan.FromSeconds(3);
            return request;
        }
        //CC发送map 代理商给厂家的Post
        public static BestHTTP.HTTPRequest Request_PostOrderToCCDesignVersion(CustomerOrderMapper customerOrderMapper, OnRequestFinishedDelegate OnRequestFinish)
        {
            // Posts the Newtonsoft JSON of the order as one multipart form field named data, to a
            // host chosen by isTest rather than the current CC server; the JSON is also written to
            // the Unity log.
            HTTPRequest request = new HTTPRequest(new Uri(CCOrderToCCDesignVersionServerURL), HTTPMethods.Post, OnRequestFinish);
            request.SetHeader("Content-Type", "multipart/form-data");
            string text = JsonConvert.SerializeObject(customerOrderMapper);
            Debug.Log(text);
            request.AddField("data", text);
            request.Timeout = TimeSpan.FromSeconds(3);
            return request;
        }

        //分析视窗数据
        public static BestHTTP.HTTPRequest Request_AnalysisData(OnRequestFinishedDelegate OnRequestFinish)
        {

            // Fixed host and path: not affected by ServerURL, ServerPath or isTest.
            string url = "http://api-host.example:8089/windowccprofile/api/AnalysisTotal/GetAnalysisTotal";
            HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Get, OnRequestFinish);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        //获取ccid
        public static BestHTTP.HTTPRequest Request_GetUser(string uid, string ucenterphone, OnRequestFinishedDelegate OnRequestFinish)
        {
            // uid and ucenterphone are formatted into the query without escaping; isTest swaps the
            // port for the second one, with the same path and query.
            string url = string.Format("http://api-host.example:8001/api/services/Register/User/GetUser?UCenterId={0}&UcenterPhone={1}", uid, ucenterphone);
            if (isTest)
            {
                url = string.Format("http://api-host.example:8002/api/services/Register/User/GetUser?UCenterId={0}&UcenterPhone={1}", uid, ucenterphone);
            }
            Debug.Log("获取ccid= " + url);

            HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Get, OnRequestFinish);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        //请求CC 产品列表
        public static BestHTTP.HTTPRequest Request_GetProducts(OnRequestFinishedDelegate OnRequestFinish)
        {
            // CCGetProductURL is evaluated here, so the factory-or-agent branch is decided by
            // IsFactoryUser and CurrentAgencyId at build time.
            Debug.Log("Request_GetProductsURL path:" + CCGetProductURL);

            HTTPRequest request = new HTTPRequest(new Uri(CCGetProductURL), HTTPMethods.Get, OnRequestFinish);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }
        //请求CC GTs数据
        public static BestHTTP.HTTPRequest Request_GetGTDatas(OnRequestFinishedDelegate OnRequestFinish)
        {
            // Both the log line and the Uri come from CCGetGTsDataURL, built from the current
            // ServerURL and ServerPath.
            Debug.Log("Request_GetGTs path:" + CCGetGTsDataURL);

            HTTPRequest request = new HTTPRequest(new Uri(CCGetGTsDataURL), HTTPMethods.Get, OnRequestFinish);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        //请求CC 产品列表
        public static BestHTTP.HTTPRequest Request_GetProducts(RegisterAgencyData registerData, OnRequestFinishedDelegate OnRequestFinish)
        {
            // Unlike CCGetProductURL, this overload takes the byagent path whatever IsFactoryUser
            // holds, with agencyId inserted as the string stored in the registration; an empty
            // agencyId leaves the path ending in 'byagent/'.
            string url = "http://" + registerData.wincc_url + ":8089/" + registerData.wincc_path + "/api/product/byagent/" + registerData.agencyId;
            Debug.Log("Request_GetProductsURL path:" + url);
            HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Get, OnRequestFinish);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        //请求CC GTs数据
        public static BestHTTP.HTTPRequest Request_GetGTDatas(RegisterAgencyData registerData, OnRequestFinishedDelegate OnRequestFinish)
        {
            // Same request as the parameterless Request_GetGTDatas, aimed at the server of the
            // given registration instead of ServerURL.
            string url = "http://" + registerData.wincc_url + ":8089/" + registerData.wincc_path + "/api/Strips/GetStripData?searchText=";


            HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Get, OnRequestFinish);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        //CC图库颜色数据
        //请求CC获取图库颜色数据
        public static BestHTTP.HTTPRequest Request_GetColors(RegisterAgencyData registerData, OnRequestFinishedDelegate OnRequestFinish)
        {
            // Requests the GetColors list from the given registration's server, leaving ServerURL
            // and ServerPath unchanged.
            string url = "http://" + registerData.wincc_url + ":8089/" + registerData.wincc_path + "/api/CCColor/GetColors";

            HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Get, OnRequestFinish);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        #endregion

        #region 视窗PHP协议
        /// <summary>
        /// Read on every access, so flipping isTest switches the login, register, order, friends
        /// and map-upload URLs built after it, since all of them start from this base.
        /// </summary>
        public static string PhpApiWeb
        {
            get
            {
                if (isTest)
                {
                    return "http://op-api-test.example";
                }
                else
                {
                    return "http://op-api.example";
                }
            }
        }

        #region 图库颜色数据

        /// <summary>
        /// Five colour-card URLs share this shape and differ only in cid: 1 here, 2 to 5 in the
        /// next four properties. ucenter_id is concatenated without escaping and pageSize=1000 asks
        /// for one page of up to 1000 cards; with an empty ucenter_id the query carries
        /// 'ucenter_id=&amp;cid=1'.
        /// </summary>
        public static string XingcaiColorCardUrl
        {
            get
            {
                if (isTest)
                {
                    return "http://pdc-test.example/api_test/public/getMyColorCards?ucenter_id=" + ucenter_id + "&cid=1&pageSize=1000";
                }
                else
                {
                    return "http://pdc.example/api/public/getMyColorCards?ucenter_id=" + ucenter_id + "&cid=1&pageSize=1000";
                }
            }
        }
        public static string SuoJuColorCardUrl
        {
            get
            {
                if (isTest)
                {
                    return "http://pdc-test.example/api_test/public/getMyColorCards?ucenter_id=" + ucenter_id + "&cid=2&pageSize=1000";
                }
                else
                {
                    return "http://pdc.example/api/public/getMyColorCards?ucenter_id=" + ucenter_id + "&cid=2&pageSize=1000";
                }
            }
        }
        public static string HeYeColorCardUrl
        {
            get
            {
                if (isTest)
                {
                    return "http://pdc-test.example/api_test/public/getMyColorCards?ucenter_id=" + ucenter_id + "&cid=3&pageSize=1000";
                }
                else
                {
                    return "http://pdc.example/api/public/getMyColorCards?ucenter_id=" + ucenter_id + "&cid=3&pageSize=1000";
                }
            }
        }
        public static string GlassColorCardUrl
        {
            get
            {
                if (isTest)
                {
                    return "http://pdc-test.example/api_test/public/getMyColorCards?ucenter_id=" + ucenter_id + "&cid=4&pageSize=1000";
                }
                else
                {
                    return "http://pdc.example/api/public/getMyColorCards?ucenter_id=" + ucenter_id + "&cid=4&pageSize=1000";
                }
            }
        }
        public static string BackGroundColorCardUrl
        {
            get
            {
                if (isTest)
                {
                    return "http://pdc-test.example/api_test/public/getMyColorCards?ucenter_id=" + ucenter_id + "&cid=5&pageSize=1000";
                }
                else
                {
                    return "http://pdc.example/api/public/getMyColorCards?ucenter_id=" + ucenter_id + "&cid=5&pageSize=1000";
                }
            }
        }

        #endregion

        public static string ChatApiWeb
        {
            get
            {
                if (isTest)
                {
                    return "http://op-mobile-test.example";
                }
                else
                {
                    return "http://op-mobile.example";
                }
            }
        }
        public static string LoginURL
        {
            get { return PhpApiWeb + "/api/account/login"; }
        }

        /// <summary>
        /// Ends with a slash so Request_Register_SendCode can append the phone number directly as
        /// the last path segment.
        /// </summary>
        public static string SendCodeURl
        {
            get { return PhpApiWeb + "/api/verify-code/"; }
        }

        public static string RegisterURL
        {
            get { return PhpApiWeb + "/api/account/register"; }
        }
        /// <summary>
        /// Base for four builders: Request_Order_Add posts to it, Request_Order_Get reads it, and
        /// Request_Order_Del and Request_Order_Update append '/' and the order index, so index 7
        /// gives '/api/account/orders/7'.
        /// </summary>
        public static string Order_Add_URL
        {
            get { return PhpApiWeb + "/api/account/orders"; }
        }
        public static string Render_Add_URL
        {
            get { return PhpApiWeb + "/api/account/temp-window-models"; }
        }
        public static string Get_Friends_URL
        {
            get { return PhpApiWeb + "/api/account/friends"; }
        }
        /// <summary>
        /// Friend orders go to /api/orders, without the account segment that Order_Add_URL has.
        /// </summary>
        public static string Post_FriendsOrder_URL
        {
            get { return PhpApiWeb + "/api/orders"; }
        }


        //发送Map给所选代理商Post
        public static string CCOrderToAgentServerURL
        {
            get { return "http://" + ServerURL + ":8089/" + ServerPath + "/api/OrderFromForKS/PostPendingOrderbyKS"; }
        }
        //CC/KS方式下发订单 扫码发送
        public static string CCOrderToFactoryServerURL
        {
            get { return "http://" + ServerURL + ":8089/" + ServerPath + "/api/OrderFromForKS/PostPendingOrderByScan"; }
        }

        //根据订单获取 n * 160 图地址
        public static string GetOrderGroupImageURL
        {
            // {0} takes the ids string exactly as the caller passes it; GetOrderStatusURL below
            // has the same query shape.
            get { return "http://" + ServerURL + ":8089/" + ServerPath + "/api/OrderFromForKS/GetOrderGroupImage?ids={0}"; }
        }

        //获取当前厂家代理商的货币URL
        public static string GetAgentPriceURL
        {
            // Two placeholders, {0} inside the path before /money/by/ and {1} at the end; both are
            // filled by the caller.
            get { return "http://" + ServerURL + ":8089/" + ServerPath + "/api/consumer/script/{0}/money/by/{1}"; }
        }

        //获取当前厂家代理商的订单状态
        public static string GetOrderStatusURL
        {
            get { return "http://" + ServerURL + ":8089/" + ServerPath + "/api/OrderFromForKS/GetOrderStatus?ids={0}"; }
        }

        //新版本POST
        #region new php Map

        //老视窗上次Map数据 xml方式
        public static string PostGALSARENDesignMapData
        {
            get { return PhpApiWeb + "/api/account/cc-profiles"; }
        }
        //发送一体机订单
        public static string CCOrderToCCDesignVersionServerURL
        {
            // Chosen by isTest on each read; this host does not depend on ServerURL or ServerPath.
            get { return isTest ? "http://fc-test.example/api/sendCcOrders" : "http://fc.example/api/sendCcOrders"; }
        }
        #endregion

        /// <summary>
        /// Registers an uploaded map with the PHP service: besides the map guid it sends
        /// OssFactorFolderPath, the current CC server (ServerURL, ServerPath), DomainID and
        /// RegisterID, all read now, plus the ACCOUNT-API-TOKEN header from PHPAccessToken. Built
        /// before UpdateFactoryData and login, these go out empty or null.
        /// </summary>
        public static BestHTTP.HTTPRequest Request_PostGALSARENDesignMapData(string _fileName, OnRequestFinishedDelegate OnRequestFinish)
        {
            HTTPRequest request = new HTTPRequest(new Uri(PostGALSARENDesignMapData), HTTPMethods.Post, OnRequestFinish);
            request.SetHeader("Content-Type", "multipart/form-data");
            request.SetHeader("ACCOUNT-API-TOKEN", PHPAccessToken);
            request.AddField("map_guid", _fileName);
            request.AddField("oss_path", OssFactorFolderPath);
            request.AddField("server_ip", ServerURL);
            request.AddField("server_name", ServerPath);
            request.AddField("domain_id", DomainID);
            request.AddField("register_id", RegisterID);
            Debug.Log("oss image full path:" + OssFactorFolderPath + _fileName);

            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        /// <summary>
        /// {0} receives the webPath passed to Request_GetGALSARENDesignMapData, placed after
        /// qr-code/.
        /// </summary>
        public static string GetGALSARENDesignMapData
        {
            get { return PhpApiWeb + "/api/cc-profiles/qr-code/{0}"; }
        }
        public static BestHTTP.HTTPRequest Request_GetGALSARENDesignMapData(string webPath, OnRequestFinishedDelegate OnRequestFinish)
        {
            string fullWebPath = string.Format(GetGALSARENDesignMapData, webPath);
            HTTPRequest request = new HTTPRequest(new Uri(fullWebPath), HTTPMethods.Get, OnRequestFinish);
            Debug.Log("Get Request full path:" + fullWebPath);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }
        #region PHP请求函数


        //老视窗登录
        public static BestHTTP.HTTPRequest Request_LoginToPHP(string phone, string pwd, OnRequestFinishedDelegate OnRequestFinish)
        {
            // Logs in with phone and password as multipart form fields and no token header. The
            // token-protected builders below read PHPAccessToken, which nothing in this class
            // assigns, so the token from this reply has to be stored there before they are built.
            HTTPRequest request = new HTTPRequest(new Uri(LoginURL), HTTPMethods.Post, OnRequestFinish);
            request.SetHeader("Content-Type", "multipart/form-data");
            request.AddField("phone", phone);
            request.AddField("password", pwd);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        //发送验证码
        public static BestHTTP.HTTPRequest Request_Register_SendCode(string phone, OnRequestFinishedDelegate OnRequestFinish)
        {
            // The phone is appended without escaping as the last path segment of SendCodeURl.
            string url = VirtualCCHelper.SendCodeURl + phone;
            Debug.Log("SendCode url=" + url);

            HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Get, OnRequestFinish);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        //注册
        public static BestHTTP.HTTPRequest Request_Register(string phone, string pwd, string code, OnRequestFinishedDelegate OnRequestFinish)
        {
            // The phone number is sent as both name and phone. platform_roles_id, open_ways_id and
            // is_stoped are fixed values sent as strings, and verify_code carries the code
            // argument.
            HTTPRequest request = new HTTPRequest(new Uri(RegisterURL), HTTPMethods.Post, OnRequestFinish);
            request.SetHeader("Content-Type", "multipart/form-data");
            request.AddField("name", phone);
            request.AddField("phone", phone);
            request.AddField("password", pwd);
            request.AddField("platform_roles_id", "2");
            request.AddField("open_ways_id", "8");
            request.AddField("is_stoped", "0");
            request.AddField("verify_code", code);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        //当前订单
        public static BestHTTP.HTTPRequest Request_Order_Add(string detail, OnRequestFinishedDelegate OnRequestFinish)
        {
            // Every '#' in the detail becomes '-' before sending, so 'A#1' is sent as 'A-1';
            // Request_Order_Update does the same, while Request_FriendOrder_Add sends the detail
            // unchanged.
            detail = detail.Replace("#", "-");
            Debug.Log("Order_Add_URL ");
            HTTPRequest request = new HTTPRequest(new Uri(VirtualCCHelper.Order_Add_URL), HTTPMethods.Post, OnRequestFinish);
            request.SetHeader("Content-Type", "multipart/form-data");
            request.SetHeader("ACCOUNT-API-TOKEN", PHPAccessToken);
            request.AddField("detail", detail);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }
        //本次订单给朋友
        public static BestHTTP.HTTPRequest Request_FriendOrder_Add(string detail, string account_id, OnRequestFinishedDelegate OnRequestFinish)
        {
            // Posts the detail for the given account_id; unlike Request_Order_Add the text keeps
            // any '#' characters.
            HTTPRequest request = new HTTPRequest(new Uri(VirtualCCHelper.Post_FriendsOrder_URL), HTTPMethods.Post, OnRequestFinish);
            request.SetHeader("Content-Type", "multipart/form-data");
            request.SetHeader("ACCOUNT-API-TOKEN", PHPAccessToken);
            request.AddField("detail", detail);
            request.AddField("account_id", account_id);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        /// <summary>
        /// index is appended to Order_Add_URL as a path segment; the request has a multipart
        /// Content-Type header but no fields.
        /// </summary>
        public static BestHTTP.HTTPRequest Request_Order_Del(int index, OnRequestFinishedDelegate OnRequestFinish)
        {
            string url = VirtualCCHelper.Order_Add_URL + "/" + index;
            Debug.Log("del url=" + url);
            HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Delete, OnRequestFinish);
            request.SetHeader("Content-Type", "multipart/form-data");
            request.SetHeader("ACCOUNT-API-TOKEN", PHPAccessToken);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        /// <summary>
        /// No fields: the only account data sent is the ACCOUNT-API-TOKEN header from
        /// PHPAccessToken.
        /// </summary>
        public static BestHTTP.HTTPRequest Request_Order_Get(OnRequestFinishedDelegate OnRequestFinish)
        {
            HTTPRequest request = new HTTPRequest(new Uri(VirtualCCHelper.Order_Add_URL), HTTPMethods.Get, OnRequestFinish);
            request.SetHeader("Content-Type", "multipart/form-data");
            request.SetHeader("ACCOUNT-API-TOKEN", PHPAccessToken);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        public static BestHTTP.HTTPRequest Request_Friends_Get(OnRequestFinishedDelegate OnRequestFinish)
        {
            HTTPRequest request = new HTTPRequest(new Uri(VirtualCCHelper.Get_Friends_URL), HTTPMethods.Get, OnRequestFinish);
            request.SetHeader("Content-Type", "multipart/form-data");
            request.SetHeader("ACCOUNT-API-TOKEN", PHPAccessToken);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        //颜色卡Url代替
        public static BestHTTP.HTTPRequest Request_GetColorCard(OnRequestFinishedDelegate OnRequestFinish, string ColorCardUrl)
        {
            // Generic form of the five colour-card builders below: the caller passes one of the
            // colour-card URL properties, and the same token headers are attached. The callback
            // comes first and the URL second in the argument list.
            HTTPRequest request = new HTTPRequest(new Uri(ColorCardUrl), HTTPMethods.Get, OnRequestFinish);
            request.SetHeader("Content-Type", "multipart/form-data");
            request.SetHeader("ACCOUNT-API-TOKEN", PHPAccessToken);
            request.Timeout = TimeSpan.FromSeconds(TimeOut);
            return request;
        }

        /// <summary>
        /// This and the next four builders are Request_GetColorCard with the URL fixed to the
        /// matching property; that property is read at build time, so ucenter_id and isTest must
        /// already hold their final values.
        /// </summary>
        public static BestHTTP.HTTPRequest Request_XingcaiColorCard_Get(OnRequestFinishedDelegate OnRequestFinish)
        {
            HTTPRequest request = new HTTPRequest(new Uri(VirtualCCHelper.XingcaiColorCardUrl), HTTPMethods.Get, OnRequestFinish);
            request.SetHeader("Content-Type", "multipart/form-data");
            request.SetHeader("ACCOUNT-API-TOKEN", PHPAccessToken);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        public static BestHTTP.HTTPRequest Request_SuoJuColorCard_Get(OnRequestFinishedDelegate OnRequestFinish)
        {
            HTTPRequest request = new HTTPRequest(new Uri(VirtualCCHelper.SuoJuColorCardUrl), HTTPMethods.Get, OnRequestFinish);
            request.SetHeader("Content-Type", "multipart/form-data");
            request.SetHeader("ACCOUNT-API-TOKEN", PHPAccessToken);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        public static BestHTTP.HTTPRequest Request_HeYeColorCard_Get(OnRequestFinishedDelegate OnRequestFinish)
        {
            HTTPRequest request = new HTTPRequest(new Uri(VirtualCCHelper.HeYeColorCardUrl), HTTPMethods.Get, OnRequestFinish);
            request.SetHeader("Content-Type", "multipart/form-data");
            request.SetHeader("ACCOUNT-API-TOKEN", PHPAccessToken);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }
        public static BestHTTP.HTTPRequest Request_GlassColorCard_Get(OnRequestFinishedDelegate OnRequestFinish)
        {
            HTTPRequest request = new HTTPRequest(new Uri(VirtualCCHelper.GlassColorCardUrl), HTTPMethods.Get, OnRequestFinish);
            request.SetHeader("Content-Type", "multipart/form-data");
            request.SetHeader("ACCOUNT-API-TOKEN", PHPAccessToken);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        public static BestHTTP.HTTPRequest Request_BackGroundColorCard_Get(OnRequestFinishedDelegate OnRequestFinish)
        {
            HTTPRequest request = new HTTPRequest(new Uri(VirtualCCHelper.BackGroundColorCardUrl), HTTPMethods.Get, OnRequestFinish);
            request.SetHeader("Content-Type", "multipart/form-data");
            request.SetHeader("ACCOUNT-API-TOKEN", PHPAccessToken);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        public static BestHTTP.HTTPRequest Request_Order_Update(int index, string detail, OnRequestFinishedDelegate OnRequestFinish)
        {

            detail = detail.Replace("#", "-");  //和更新给pm不一样

            // The detail travels in the query string of a PATCH rather than in a form field,
            // escaped with Uri.EscapeDataString: 'a b/1' becomes 'a%20b%2F1', and after the '#'
            // replacement above no %23 appears.
            string url = VirtualCCHelper.Order_Add_URL + "/" + index + "?detail=" + Uri.EscapeDataString(detail);
            Debug.Log("Order_Update_URL url:" + url);
            HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Patch, OnRequestFinish);
            request.SetHeader("Content-Type", "multipart/form-data");
            request.SetHeader("ACCOUNT-API-TOKEN", PHPAccessToken);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        //老视窗上次Map数据
        public static BestHTTP.HTTPRequest Request_Render_Add(string detail, OnRequestFinishedDelegate OnRequestFinish)
        {
            // Same shape as Request_Order_Add but without the '#' replacement, posting the detail
            // to the temp-window-models endpoint.
            HTTPRequest request = new HTTPRequest(new Uri(VirtualCCHelper.Render_Add_URL), HTTPMethods.Post, OnRequestFinish);
            Debug.Log("Web:" + Render_Add_URL);
            request.SetHeader("ACCOUNT-API-TOKEN", PHPAccessToken);
            request.SetHeader("Content-Type", "multipart/form-data");
            request.AddField("detail", detail);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }
        #endregion
        #endregion

        #endregion

        #region 视窗8888space协议
        /// <summary>
        /// RalmeRelUrl ends with a slash, so this path is appended without one; {0} is filled by
        /// the caller.
        /// </summary>
        public static string GetRegisterDataURL
        {
            get { return RalmeRelUrl + "api/platform-service/public/api/register/{0}/register"; }
        }

        //PHP相关协议
        public static string PHPAccessToken = string.Empty;
        /// <summary>
        /// Concatenated into each colour-card URL when that property is read, so it must be stored
        /// before a colour-card request is built; empty, the query carries 'ucenter_id=' with
        /// nothing after it.
        /// </summary>
        public static string ucenter_id = string.Empty;

        //获取厂家space的URl
        public static string SpaceURL
        {
            // {0} is AdminAccess_token, formatted in by Request_Space and Request_AllSpaceInfo.
            get { return "http://graphql-api.example/graphql?access_token={0}"; }
        }
        //space相关协议
        public static string Client_id = "YOUR_SPACE_CLIENT_ID";
        public static string Client_secret = "YOUR_SPACE_CLIENT_SECRET";
        public static string AdminUserName = "YOUR_ADMIN_USERNAME";
        public static string AdminPasswd = "YOUR_ADMIN_PASSWORD";
        /// <summary>
        /// No member here assigns it; the space queries put it into the URL, so an empty value
        /// sends 'access_token=' with nothing after it.
        /// </summary>
        public static string AdminAccess_token = string.Empty;

        public static string RalmeRelUrl = "http://dc.example/";
        /// <summary>
        /// Same token endpoint and password grant as Request_AccessToken, but with the space client
        /// fields and the admin account, and with the configurable TimeOut instead of 3 seconds.
        /// </summary>
        public static BestHTTP.HTTPRequest Request_AdminAccessToken(OnRequestFinishedDelegate OnRequestFinish, HTTPMethods methods)
        {
            HTTPRequest request = new HTTPRequest(new Uri(VirtualCCHelper.GetAccessToken), HTTPMethods.Post, OnRequestFinish);
            request.SetHeader("Content-Type", "application/json; charset=UTF-8");
            request.AddField("client_id", Client_id);
            request.AddField("client_secret", Client_secret);
            request.AddField("grant_type", "password");
            request.AddField("username", AdminUserName);
            request.AddField("password", AdminPasswd);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        public static BestHTTP.HTTPRequest Request_Space(OnRequestFinishedDelegate OnRequestFinish, HTTPMethods methods)
        {
            // The query's field list is built by reflection from the public property names of
            // RegisterData, joined by spaces, so adding a property there adds a field the server
            // has to know. With properties id and company and DomainID 5 the query reads 'query
            // fetchRegister {  register(domain_id:5,register_type:2) { id company}}'.
            IEnumerable<string> list = typeof(RegisterData).GetProperties().Select(x => x.Name);
            string query = "query fetchRegister {  register(domain_id:" + DomainID + ",register_type:" + 2 + ") { " + string.Join(" ", list.ToList().ToArray()) + "}}";

            string url = string.Format(SpaceURL, AdminAccess_token);
            HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Post, OnRequestFinish);
            request.SetHeader("Content-Type", "application/json; charset=UTF-8");
            request.AddField("query", query);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }

        public static BestHTTP.HTTPRequest Request_AllSpaceInfo(string domainIDs, OnRequestFinishedDelegate OnRequestFinish, HTTPMethods methods)
        {
            IEnumerable<string> list = typeof(RegisterData).GetProperties().Select(x => x.Name);
            // domainIDs is spliced in unquoted, so it must already be written in the query's
            // literal syntax. The same RegisterData field list sits inside data { } next to
            // pagination{total}, and the whole query is logged before it goes out as the query
            // form field.
            string query = "query fetchRegister {  registers (domain_ids:" + domainIDs + ") { pagination{total} data {" + string.Join(" ", list.ToList().ToArray()) + "}}}";
            Debug.Log("query:" + query);
            string url = string.Format(SpaceURL, AdminAccess_token);
            HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Post, OnRequestFinish);
            request.SetHeader("Content-Type", "application/json; charset=UTF-8");
            request.AddField("query", query);
            request.Timeout = TimeSpan.FromSeconds(VirtualCCHelper.TimeOut);
            return request;
        }
        #endregion
        /// <summary>
        /// {0} and {1} are filled by the caller with the company and sn values.
        /// </summary>
        public static string SpaceRegisterURL
        {
            get { return "http://register-portal.example/appindex/?r=register/confirm&company={0}&sn={1}"; }
        }

        /// <summary>
        /// Checks a remote file with a synchronous HEAD request limited to one second, and only a
        /// 200 reply counts. HttpWebRequest throws for error statuses such as 404, and a timeout or
        /// malformed URL also throws, so each of those lands in the catch and gives false. The
        /// calling thread waits for the answer.
        /// </summary>
        public static bool JudgeFileExist(string url)
        {
            try
            {
                // 设置参数
                System.Net.HttpWebRequest request = System.Net.WebRequest.CreateDefault(new Uri(url)) as System.Net.HttpWebRequest;
                request.Method = "HEAD";
                //发送请求，获取响应  
                request.Timeout = 1 * 1000;//设置超时时间  
                using (System.Net.HttpWebResponse response = request.GetResponse() as System.Net.HttpWebResponse)
                {
                    return response.StatusCode == System.Net.HttpStatusCode.OK;
                }
            }
            catch
            {
                return false;
            }

        }
        //判断本地是否有文件
        public static bool JudgeFileExist_Local(string fullPath)
        {
            try
            {
                // A missing file or a null or empty path yields false; File.Exists reports no
                // error for these.
                return File.Exists(fullPath);
            }
            catch
            {
                return false;
            }
        }
        //获取url中的文件名
        public static string GetURLFileName(string _url)
        {
            // Unescapes the whole URL, splits on '/' and keeps the last piece, so
            // 'dir/sub/my%20map.png' gives 'my map.png'. A URL ending in '/' yields an empty
            // string, and a query string stays attached to the name.
            string[] strs = WWW.UnEscapeURL(_url).Split('/');//用WWW.UnEscapeURL函数转化下url如果包含中文啥的
            string s = strs[strs.Length - 1];
            return s;
        }
        /// <summary>
        /// Object key prefix of the map folder: OssFactorFolderPath puts it after the file host,
        /// and AddDownFile uses it to build the key of each zip whose existence it checks.
        /// </summary>
        public static string OssFactorFolderKey = "CX/Maps/xge";
        /// <summary>
        /// Ends with '/' so a file name can be appended directly, as the log line in
        /// Request_PostGALSARENDesignMapData does.
        /// </summary>
        public static string OssFactorFolderPath
        {
            get
            {
                return "http://files.example/" + VirtualCCHelper.OssFactorFolderKey + "/";
            }
        }
        /// <summary>
        /// Returns the whole text of the file, read as UTF-8 by File.OpenText, or the string
        /// "error" when it does not exist, so callers test for that sentinel rather than for null.
        /// </summary>
        public static string LoadFile(string fullPath)
        {
            FileInfo fileInfo = new FileInfo(fullPath);
            if (!fileInfo.Exists)
            {
                return "error";
            }
            StreamReader sr = null;
            sr = File.OpenText(fullPath);
            string line = sr.ReadToEnd();
            sr.Close();
            sr.Dispose();
            return line;
        }
        /// <summary>
        /// Joins path and name with '//' and returns only the first line, since the loop breaks
        /// after one read. A missing file gives "error" and an empty file gives null.
        /// </summary>
        public static string LoadFile(string path, string name)
        {

            FileInfo fi = new FileInfo(path + "//" + name);
            if (!fi.Exists)
            {
                return "error";
            }
            StreamReader sr = null;
            sr = File.OpenText(path + "//" + name);
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                break;
            }
            sr.Close();
            sr.Dispose();
            return line;
        }
        /// <summary>
        /// Directory.CreateDirectory also creates any missing parent folders, so a nested path
        /// works in one call.
        /// </summary>
        public static void CreatePath(string value)
        {
            if (!Directory.Exists(value))
            {
                //创建文件夹  
                Directory.CreateDirectory(value);
            }
        }
        /// <summary>
        /// Empties srcPath but keeps the folder itself: subfolders are deleted with their contents,
        /// files one by one. A missing folder or a file in use throws inside the try, the error is
        /// logged, and entries after the failing one stay in place.
        /// </summary>
        public static void DelectDir(string srcPath)
        {
            try
            {
                DirectoryInfo dir = new DirectoryInfo(srcPath);
                if (dir == null)
                {
                    return;
                }
                FileSystemInfo[] fileinfo = dir.GetFileSystemInfos();  //返回目录中所有文件和子目录
                foreach (FileSystemInfo i in fileinfo)
                {
                    if (i is DirectoryInfo)            //判断是否文件夹
                    {
                        DirectoryInfo subdir = new DirectoryInfo(i.FullName);
                        if (subdir != null)
                        {
                            //删除子目录和文件
                            subdir.Delete(true);
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(i.FullName))
                        {
                            //删除指定文件
                            File.Delete(i.FullName);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("error:" + e.ToString());
            }
        }

        //通用访问request
        public static HTTPRequest Request(string uri, OnRequestFinishedDelegate OnRequestFinish, HTTPMethods methods)
        {
            // Generic JSON request carrying Access_token as a Bearer header plus X-Requested-With;
            // the method comes from the caller and the timeout is a fixed 5 seconds, independent
            // of TimeOut.
            HTTPRequest request = new HTTPRequest(new Uri(uri), methods, OnRequestFinish);
            request.SetHeader("Content-Type", "application/json; charset=UTF-8");
            request.SetHeader("Authorization", "Bearer " + Access_token);
            request.SetHeader("X-Requested-With", "XMLHttpRequest");
            request.Timeout = TimeSpan.FromSeconds(5);
            return request;
        }
        /// <summary>
        /// Looks up the field named by enumItemName.ToString() and returns its [Description] text,
        /// falling back to that name. Works for single named enum values: for a combined flags
        /// value such as 'A, B' or a non-enum type GetField finds nothing, finfo is null, and the
        /// next call dereferences it.
        /// </summary>
        public static string GetDescriptionByName<T>(this T enumItemName)
        {
            FieldInfo finfo = enumItemName.GetType().GetField(enumItemName.ToString());

            DescriptionAttribute[] attris = (DescriptionAttribute[])finfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attris != null && attris.Length > 0)
                return attris[0].Description;
            else
                return enumItemName.ToString();
        }
        //清除空白像素
        public static Texture2D ClipBlank(Texture2D orgin)
        {
            // Finds the box of visible pixels (alpha above 1e-6) with four scans, columns from the
            // left, columns from the right, rows from the bottom and rows from the top, each
            // stopping at its first hit. GetPixel needs a readable texture; any exception, an
            // unreadable texture included, makes the method return null.
            try
            {
                int left = 0;
                int bottom = 0;
                int right = orgin.width;
                int top = orgin.height;
                for (int i = 0; i < orgin.width; i++)
                {
                    // Set to true as soon as this column holds a visible pixel, which ends the
                    // scan at that column.
                    bool isBlankColumn = false;
                    for (int y = 0; y < orgin.height; y++)
                    {
                        if (System.Math.Abs(orgin.GetPixel(i, y).a) > 0.000001f)
                        {
                            isBlankColumn = true;
                            break;
                        }
                    }
                    if (isBlankColumn)
                    {
                        left = i;
                        break;
                    }
                }
                // Scanning from the right: right becomes the index of the last visible column. If
                // every pixel is transparent no scan stops, so right keeps orgin.width, left and
                // bottom keep 0 and top keeps orgin.height, and the copy covers the whole texture.
                for (int i = orgin.width - 1; i >= 0; i--)
                {
                    bool isBlankColumn = false;
                    for (int y = 0; y < orgin.height; y++)
                    {
                        if (System.Math.Abs(orgin.GetPixel(i, y).a) > 0.000001f)
                        {
                            isBlankColumn = true;
                            break;
                        }
                    }
                    if (isBlankColumn)
                    {
                        right = i;
                        break;
                    }
                }

                for (int j = 0; j < orgin.height; j++)
                {
                    bool isBlankRow = false;
                    for (int i = 0; i < orgin.width; i++)
                    {
                        if (System.Math.Abs(orgin.GetPixel(i, j).a) > 0.000001f)
                        {
                            isBlankRow = true;
                            break;
                        }
                    }
                    if (isBlankRow)
                    {
                        bottom = j;
                        break;
                    }
                }
                for (int j = orgin.height - 1; j >= 0; j--)
                {
                    bool isBlankRow = false;
                    for (int i = 0; i < orgin.width; i++)
                    {
                        if (System.Math.Abs(orgin.GetPixel(i, j).a) > 0.000001f)
                        {
                            isBlankRow = true;
                            break;
                        }
                    }
                    if (isBlankRow)
                    {
                        top = j;
                        break;
                    }
                }


                // Only the left and top edges get a 10-pixel margin, clamped to the texture. A
                // 100×50 texture with visible pixels in columns 20–79 and rows 5–44 gives left 10,
                // right 79, bottom 5 and top min(54, 50) = 50, so the clip is 69×45.
                left = System.Math.Max(left - 10, 0);
                top = System.Math.Min(top + 10, orgin.height);

                int width = right - left;
                int height = top - bottom;

                // The copy is ARGB32 without mipmaps; Apply below uploads the copied pixels so the
                // new texture can be drawn.
                Texture2D clip = new Texture2D(width, height, TextureFormat.ARGB32, false);
                Color[] pix = orgin.GetPixels(left, bottom, width, height);

                clip.SetPixels(0, 0, width, height, pix);
                clip.Apply();

                return clip;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Local date only, as four-digit year, month and day joined by dashes; the time of day is
        /// dropped.
        /// </summary>
        public static string GetTimeNow()
        {
            return System.DateTime.Now.ToString("yyyy-MM-dd");
        }

        #region string 转换guid函数
        /// <summary>
        /// 将NET的GUI转成带-的字符串
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static string GetGuidString(System.Guid guid)
        {
            // Default format: 32 hex digits in five hyphen-separated groups, 36 characters in all.
            return guid.ToString();
        }

        /// <summary>
        /// 字符串转GUID
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static System.Guid GetGuid(string value)
        {
            // On any parse failure (null, wrong length, bad characters) the value is logged and a
            // new random Guid is returned instead of an error, so two failed parses of the same
            // string give two different Guids.
            try
            {
                System.Guid g = new System.Guid(value);
                return g;
            }
            catch (Exception ex)
            {
                Debug.LogError("str转Guid错误  string=" + value);
                return System.Guid.NewGuid();
            }
        }
        #endregion

        //点击后清空输入框
        public static void DoMouseClick(PointerEventData value)
        {
            // Clears the InputField on the parent of the object under the pointer; pointerEnter
            // must be set and that parent must hold an InputField, otherwise a null is
            // dereferenced here or on the next line.
            Debug.Log("DoMouseClick " + value.pointerEnter.gameObject.name);
            value.pointerEnter.gameObject.transform.parent.GetComponent<InputField>().text = string.Empty;
        }

        /// <summary>
        /// Per-stream sync progress for products, maps, GTs and colour profiles;
        /// SyncServerLoadingValue averages the four.
        /// </summary>
        public static int SyncServerLoadingProductsValue = 0;
        public static int SyncServerLoadingMapsValue = 0;
        public static int SyncServerLoadingGTsValue = 0;
        public static int SyncServerLoadingColorProfilesValue = 0;

        //两者获取的是厂家信息
        public static Models.RegisterAgencyData RegisterAgencyData { get; set; }
        public static Solutions Solutions = null;
        public static FactoryMaps FactoryMaps;

        public static Registers SpaceRegisters = null;
        public static Order_GetAll RemoteOrderData = null;
        /// <summary>
        /// These DB singletons are fetched by static field initializers, which run when this
        /// class's static fields are initialized, before any of them is first read.
        /// </summary>
        public static MapsDataDB MapsDataDB = MapsDataDB.GetInstance();
        public static MapsInfoDB MapsInfoDB = MapsInfoDB.GetInstance();
        public static DesignDatasDB DesignDatasDB = DesignDatasDB.GetInstance();

        //CC获取的
        public static FriendInfoData FriendData = null;
        //获取CC含有厂家信息 id >= 0保证该厂家ID可用
        public static int CurrentAgencyId = 0;
        /// <summary>
        /// Compared with RegisterAgencyData.domain_id by UpdateFactoryData to pick the current
        /// factory from FactoryInfoList.
        /// </summary>
        public static string CurrentFactoryID;

        //CC各产品信息 获取厂家信息
        public static string RootFolderPath;
        /// <summary>
        /// None of these folder and file path fields is assigned in this class; each starts as
        /// null.
        /// </summary>
        public static string LocalDBFolderPath;
        public static string MapsFolderPath;
        public static string XingCaiColorCardFolderPath;
        public static string SuoJuColorCardFolderPath;
        public static string HeYeColorCardFolderPath;
        public static string GlassColorCardFolderPath;
        public static string BackGroundColorCardFolderPath;
        public static string MainSceneUseSuoLuoTuPath;
        public static string GTFolderPath;
        public static string DXFFolderPath;
        public static string TempFolderName;
        public static string JsonFileName;
        public static string FileRoomName;
        public static string OrderFolderPath;
        public static string ConfigFolderPath;

        //材质
        public static Material Mat_BarProfile;
        public static Material Mat_BarTwo;
        public static Material Mat_BarThree;
        public static Material Mat_Glass;
        public static Material Mat_FlyScreen;
        public static Material Mat_Lock;
        public static Material Mat_Hinger;

        public static RawImage RoomRaw;

        //订单与地图事件
        public static Action OnOrderCreate;
        public static Action OnOrderUpdate;
        public static Action OnMapCreate;
        public static Action OnMapUpdate;

        public static List<CCColorProfileItem> CCColorProfiles;


        public static bool IsCompleteSyncServerData = false;

        static public ProductInfoKS CurrentProductInfoKS = null;

        //两者获取的是当前产品信息
        static public int CurrentProductID = 666666;
        static public ProductInfoData CurrentProductData = null;

        //两者获取的是地图信息
        public static List<Models.cc_design_mobile> CurrentMapData = null;
        //两者获取的是GTs信息 与CurrentMapData同时存在
        public static List<cc_strip> CurrentGTData = null;

        //获取厂家信息
        static public XingCaiColorInfoData XingCaiColorInfoData = null;  //颜色
        static public SuoJuColorInfoData SuoJuColorInfoData = null;
        static public HeYeColorInfoData HeYeColorInfoData = null;
        static public GlassColorInfoData GlassColorInfoData = null;
        static public BackGroundColorInfoData BackGroundColorInfoData = null;

        //厂家信息
        static public List<RegisterAgencyData> RegisterInfoList = null;
        static public List<FactoryInfo> FactoryInfoList = null;

        /// <summary>
        /// Every created scene object mapped to its CCBase. With ReleationMap it links a GameObject
        /// and an id through the shared CCBase instance, and GetIDByCCGameObject and
        /// GetCCGameObjectByID cross between the two by reference comparison.
        /// </summary>
        public static Dictionary<GameObject, CCBase> ObjectScript = new Dictionary<GameObject, CCBase>();//创建的所有对象
        /// <summary>
        /// Id to CCBase for every referenced object. TraverseID keeps only ids present here, and
        /// GetMinMaxXY walks its values to measure the frames.
        /// </summary>
        public static Dictionary<int, CCBase> ReleationMap = new Dictionary<int, CCBase>();//创建的所有对应关系 看谁引用

        public static DrawLoadType SceneDraw_LoadType = DrawLoadType.CreateOrder;
        public static int HomeSceneType = 1;


        /// <summary>
        /// Tree of drawn ids: GetBoTree, TraverseContionID and GetAllReleationID search its Nodes
        /// list by Data.
        /// </summary>
        public static BoTree<int> DrawTree = new BoTree<int>();
        public static int DrawType = 0;
        public static int CurrentSolutionID = -1;
        public static string CurrentMapsDBTypeName = string.Empty;

        public static ShowMode GALSARENShowMode = ShowMode.None;

        public static bool In2DRoomStatus = false;//默认false在3DRoom

        /// <summary>
        /// Average of the four progress counters, truncated to an int: 100, 100, 50 and 0 sum to
        /// 250, a quarter is 62.5, and the cast gives 62.
        /// </summary>
        public static int SyncServerLoadingValue
        {
            get
            {
                float sum = SyncServerLoadingProductsValue + SyncServerLoadingMapsValue + SyncServerLoadingGTsValue + SyncServerLoadingColorProfilesValue;
                int value = (int)((float)0.25 * sum);
                return value;
            }
        }

        /// <summary>
        /// Returns the company of the FactoryInfo whose domain_id matches, or an empty string when
        /// none does; FactoryInfoList must be assigned, since Find is called on it directly.
        /// </summary>
        public static string GetCompanyName(string domainID)
        {
            string str = string.Empty;
            FactoryInfo factoryInfo = FactoryInfoList.Find(item => item.RegisterAgencyData.domain_id == domainID);
            if (factoryInfo != null)
            {
                str = factoryInfo.RegisterAgencyData.company;
            }
            return str;
        }

        /// <summary>
        /// Makes the factory whose domain_id equals CurrentFactoryID current: copies its agency id,
        /// registration, products, maps and GTs into the shared fields, then points ServerURL and
        /// ServerPath at its CC server. If none matches, an error is logged and all previous values
        /// stay as they were, so CurrentFactoryID has to be set before the call.
        /// </summary>
        public static void UpdateFactoryData()
        {
            FactoryInfo factory = FactoryInfoList.Find(item => item.RegisterAgencyData.domain_id == VirtualCCHelper.CurrentFactoryID);
            if (factory == null)
            {
                Debug.LogError("当前厂家数据为空 doaminID:" + VirtualCCHelper.CurrentFactoryID);
                return;
            }

            // An empty agencyId becomes 0; any other value goes through int.Parse, which throws on
            // text that is not an integer such as 'A1', and then none of the later fields are
            // updated.
            VirtualCCHelper.CurrentAgencyId = (string.IsNullOrEmpty(factory.RegisterAgencyData.agencyId)) ? 0 : int.Parse(factory.RegisterAgencyData.agencyId);
            VirtualCCHelper.RegisterAgencyData = factory.RegisterAgencyData;
            VirtualCCHelper.CurrentProductData = factory.ProductInfoData;
            VirtualCCHelper.CurrentMapData = factory.RemoteMapsListData;
            VirtualCCHelper.CurrentGTData = factory.RemoteGTListData;

            // These read the RegisterAgencyData property assigned just above, so that assignment
            // has to stay before them.
            VirtualCCHelper.ServerURL = RegisterAgencyData.wincc_url;
            VirtualCCHelper.ServerPath = RegisterAgencyData.wincc_path;
        }

        #region CC主流程代码
        /// <summary>
        /// Brings an angle into [0, 360) by adding or subtracting 360 until it lands there: -30
        /// gives 330, -400 gives 320, 725 gives 5 and 360 gives 0. NaN fails both comparisons and
        /// is returned unchanged.
        /// </summary>
        public static float CalAngle(float _value)
        {
            if (_value < 0)
            {
                while (true)
                {
                    _value = _value + 360;
                    if (_value >= 0)
                    {
                        break;
                    }
                }
            }
            else if (_value >= 360)
            {
                while (true)
                {
                    _value = _value - 360;
                    if (_value < 360)
                    {
                        break;
                    }
                }
            }
            return _value;
        }


        /// <summary>
        /// Signed angle in degrees from vector1 to vector2, counter-clockwise positive, in (-180,
        /// 180]: Atan2 of the 2D cross product over the dot product. (1,0) to (0,1) gives 90, the
        /// reverse gives -90, and a zero vector gives 0.
        /// </summary>
        public static float AngleBetween(Vector2 vector1, Vector2 vector2)
        {
            double SignT = (double)(vector1.x * vector2.y - vector2.x * vector1.y);
            double cosT = (double)(vector1.x * vector2.x + vector1.y * vector2.y);

            return (float)(Math.Atan2(SignT, cosT) * (180 / Math.PI));
        }

        /// <summary>
        /// π/180 times degrees, so 180 gives about 3.14159; the result is narrowed to float.
        /// </summary>
        public static float ConvertDegreesToRadians(double degrees)
        {
            var radians = (float)((Math.PI / 180) * degrees);
            return (float)(radians);
        }

        public static float ConvertRadiansToDegrees(double Radians)
        {
            var degrees = (float)(Radians / Math.PI * 180.0);
            return (float)(degrees);
        }

        //保留5位小数
        public static Vector3 RoundM(Vector3 _value)
        {
            // Rounds each component to 5 decimals. Converting the float to decimal keeps about 7
            // significant digits, so rounding works on the printed value rather than its binary
            // expansion, and AwayFromZero sends halves outward: 1.234565 becomes 1.23457. A NaN,
            // infinite or out-of-range component makes the decimal conversion throw
            // OverflowException.
            decimal x = Math.Round((decimal)_value.x, 5, MidpointRounding.AwayFromZero);
            decimal y = Math.Round((decimal)_value.y, 5, MidpointRounding.AwayFromZero);
            decimal z = Math.Round((decimal)_value.z, 5, MidpointRounding.AwayFromZero);

            return new Vector3((float)x, (float)y, (float)z);
        }


        //保留2位小数
        public static Vector3 RoundMM(Vector3 _value)
        {
            // Same as RoundM but to 2 decimals: 2.345 becomes 2.35 and -2.345 becomes -2.35, where
            // banker's rounding would give 2.34 and -2.34.
            decimal x = Math.Round((decimal)_value.x, 2, MidpointRounding.AwayFromZero);
            decimal y = Math.Round((decimal)_value.y, 2, MidpointRounding.AwayFromZero);
            decimal z = Math.Round((decimal)_value.z, 2, MidpointRounding.AwayFromZero);

            return new Vector3((float)x, (float)y, (float)z);
        }

        public static Vector2 RoundM(Vector2 _value)
        {
            decimal x = Math.Round((decimal)_value.x, 5, MidpointRounding.AwayFromZero);
            decimal y = Math.Round((decimal)_value.y, 5, MidpointRounding.AwayFromZero);

            return new Vector2((float)x, (float)y);
        }

        //保留2位小数
        public static Vector2 RoundMM(Vector2 _value)
        {
            decimal x = Math.Round((decimal)_value.x, 2, MidpointRounding.AwayFromZero);
            decimal y = Math.Round((decimal)_value.y, 2, MidpointRounding.AwayFromZero);

            return new Vector2((float)x, (float)y);
        }

        public static float RoundM(float _value)
        {
            decimal value = (decimal)_value;
            return (float)Math.Round(value, 5, MidpointRounding.AwayFromZero);
        }

        public static float RoundMM(float _value)
        {
            decimal value = (decimal)_value;
            return (float)Math.Round(value, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Same computation as RoundM(float): 5 decimals, halves away from zero.
        /// </summary>
        public static float KshowRoundM(float _value)
        {
            decimal value = (decimal)_value;
            return (float)Math.Round(value, 5, MidpointRounding.AwayFromZero);
        }



        /// <summary>
        /// Returns text, not a number: exactly two decimals, so 3.14159 gives "3.14", with the
        /// decimal separator of the current culture.
        /// </summary>
        public static string RoundM(double value)
        {
            return (value.ToString("0.00"));
        }

        /// <summary>
        /// Goes from GameObject to id in two steps: the CCBase registered in ObjectScript, then the
        /// first ReleationMap key whose value is that same instance. Returns -1 when the object is
        /// unregistered or its CCBase has no id; a null gameObject makes TryGetValue throw, unlike
        /// GetCCBaseByGameObject, which checks for null first.
        /// </summary>
        public static int GetIDByCCGameObject(GameObject gameObject)
        {
            CCBase baseData = null;
            VirtualCCHelper.ObjectScript.TryGetValue(gameObject, out baseData);
            if (baseData == null)
            {
                return -1;
            }
            foreach (KeyValuePair<int, CCBase> item in VirtualCCHelper.ReleationMap)
            {
                if (item.Value == baseData)
                {
                    return item.Key;
                }
            }

            return -1;
        }

        /// <summary>
        /// Reverse of GetIDByCCGameObject: id to CCBase through ReleationMap, then a linear scan of
        /// ObjectScript for the GameObject holding that instance; null when either step finds
        /// nothing.
        /// </summary>
        public static GameObject GetCCGameObjectByID(int _id)
        {
            CCBase baseData = null;
            VirtualCCHelper.ReleationMap.TryGetValue(_id, out baseData);
            if (baseData == null)
            {
                return null;
            }

            foreach (KeyValuePair<GameObject, CCBase> item in VirtualCCHelper.ObjectScript)
            {
                if (item.Value == baseData)
                {
                    return item.Key;
                }
            }
            return null;
        }

        public static CCBase GetCCBaseByGameObject(GameObject gameObject)
        {
            if (gameObject == null)
            {
                return null;
            }

            CCBase value = null;
            VirtualCCHelper.ObjectScript.TryGetValue(gameObject, out value);
            return value;
        }

        public static CCBase GetCCBaseByID(int _id)
        {
            CCBase value = null;
            VirtualCCHelper.ReleationMap.TryGetValue(_id, out value);
            return value;
        }

        //当前选中对象 选中边框杆件时返回其父对象
        public static GameObject GetCurrentTouch()
        {
            // Selecting one of the four border bars (typeName Left, Right, Top or Bottom) returns
            // the bar's parent instead, so the whole frame counts as selected; any other object,
            // or one without SelfManager, is returned as it is.
            GameObject current = CurrentGameObject;
            if (current == null)
            {
                return null;
            }
            SelfManager selfManager = current.GetComponent<SelfManager>();
            if (selfManager != null)
            {
                if (selfManager.typeName == BarPosition.Left.ToString() ||
                    selfManager.typeName == BarPosition.Right.ToString() ||
                    selfManager.typeName == BarPosition.Top.ToString() ||
                    selfManager.typeName == BarPosition.Bottom.ToString())
                {
                    current = current.transform.parent.gameObject;
                }
            }
            return current;
        }


        static public bool LoadCorner = false;

        /// <summary>
        /// Object currently selected; GetCurrentTouch starts from it.
        /// </summary>
        public static GameObject CurrentGameObject = null;
        public static GameObject RootGroupObject = null;
        public static GameObject EventObject = null;
        public static GameObject GUIMenuObject = null;
        public static GameObject UGUIObject = null;
        public static GameObject BackgroundObject = null;
        public static GameObject VAncillaryLineObject = null;
        public static GameObject HAncillaryLineObject = null;
        public static GameObject Camera2DObject = null;
        public static GameObject Camera3DObject = null;
        public static GameObject CameraCaptureObject = null;
        public static EventSystem EventSystem = null;
        public static GameObject MenuFrameObject = null;
        public static GraphicRaycaster GraphicRaycaster = null;
        public static CCCenterView ccCenterView = null;
        public static CCShowModeView ccShowModeView = null;


        //获取厂家信息 CC路径
        public static GALSARENProductCategoryInfoData ProductCategoryInfoData = null;


        //记得CC厂家同步更新
        public static GALSARENProjectCategoryInfoData ProjectCategoryInfoData = null;

        public static UserDB UserDB = null;
        public static GALSARENOrderDB OrderDB = null;
        public static GALSARENMainOrderDB MainOrderDB = null;
        public static GALSARENMapDB MapDB = null;
        public static GALSARENSettingDB SettingDB = null;

        public static string deviceName;
        public static bool isIphoneX = false;

        static public GALSARENProjectCategoryInfo currentProjectCategory = null;
        static public GALSARENProductCategoryInfo currentProductCategory = null;
        static public JsonERPColor CurrentERPColorData = null;

        static public Color SelectColor = new Color(1f, 0.42f, 0f, 1);
        static public Color UnSelectColor = new Color(0f, 0f, 0f, 1);

        //localsetting
        public static string LocalLanguage = "Chinese";
        public static bool AutoAdsorptive = true;

        public static ParaConfigStruct ParaConfig = new ParaConfigStruct();

        //视窗带进来的数据
        public static bool isTest = false;

        public static string LoadMapName;

        public static string UserName;
        public static string UserPassword;

        //视窗带进来的数据
        public static CustomerOrderData CustomerOrderData;

        static public GameObject MainGUI = null;
        static public GameObject ConfirmGUI = null;
        static public GameObject SignatureGUI = null;

        static public GameObject CurrentJoinBarCorner = null;

        public static bool IsSunHouse = false;
        static public string ExportName;
        static public string ExportPath;
        static public string ExportCCCmdPath;
        #endregion

        //对应的文件名
        public const string MapsFolderName = "MapsFolder";
        public const string GTFolderName = "GTFolder";
        public const string ColorProfileFolderName = "ColorProfileFolder";//新数据方式 点击列表获取图纸  存放的Png图和CCData文件名套GUID

        //U值
        public static float ULength = 0.6f;
        public static float VLength = 0.6f;



        //两位小数保存   不做错误检查存储
        public static string MMAccuracy = "0.##";
        //五位小数保存
        public static string MAccuracy = "#0.00000";
        public static bool IsLoadCCServerMap = false;

        //存储所有GTNote17的Textures
        public static Dictionary<int, Texture> TextureDicDB = new Dictionary<int, Texture>();

        //GT厚度
        public static float width_Glass_LinePress = 0.03f;
        public static float width_Gt_Normal = 0.02f;
        public static float zLength_Glass = 0.02f;
        public static float zLength_Glass_LinePress = 0.04f;
        public static float zLength_GT_Normal = 0.05f;
        public static float zLength_GT_CC = 0.04f;


        public static string ExportPort = "9527";

        #region 阳光房方管

        /// <summary>
        /// M and MM fields come in pairs holding the same length in metres and millimetres: 0.06*2
        /// = 0.12 m and 60*2 = 120 mm. Changing one of a pair without the other puts them out of
        /// step.
        /// </summary>
        public static float SunHouseSquareTubeWidthM = 0.06f * 2;
        public static float SunHouseSquareTubeWidthMM = 60f * 2;

        #endregion

        //导出模式 fbx 固定
        public static string ExportMode = "fbx";

        //cc微调辅助线阈值
        public static float AncillaryThreshold = 30f;

        public static bool DragMode = true;

        public static ArrayList undoList = new ArrayList();
        public static ArrayList redoList = new ArrayList();

        //TBOribit 可用槽  默认是true
        public static bool TBOribitEnable = true;


        #region KJL数据
        public static bool KJLData = false;
        public static string KJLDataPath = string.Empty;
        #endregion

        public static string LocalProduceFileName = "ProduceJson";
        public static string LocalUserFileName = "UserJson";
        public static string LocalOrderInfoFileName = "OrderInfoJson";
        public static string LocalMainOrderInfoFileName = "MainOrderInfoJson";
        public static string LocalMapFileName = "MapJson";
        public static string LocalProductCategoryFileName = "CategoryJson";
        public static string LocalProjectCategoryFileName = "ProjectCategoryJson";
        public static string LocalSettingFileName = "SettingJson";
        public static string LocalFactoryMapsFileName = "FactoryMapsJson";
        public static string LocalERPColorFileName = "ColorJson";
        public static string LocalSolutionName = "SolutionJson";

        public static bool SaveToLocalDB = true;
        public static int orderID = 1;

        public static int ChoiceProduceID = 0;

        public static float LinerWidth = 0.01f;
        /// <summary>
        /// Computed once from LinerWidth during type initialization (0.5 × 0.01 = 0.005); assigning
        /// LinerWidth later does not update it.
        /// </summary>
        public static float HalfLinerWidth = 0.5f * LinerWidth;


        //产品宽度 制作与挤压物体 比设计图中的宽度比例
        public static float _frameWidthM = 41f / 1000;
        /// <summary>
        /// Widths in metres written as millimetres over 1000: 54/1000 = 0.054 here, and 41/1000 =
        /// 0.041 for the frame field above.
        /// </summary>
        public static float _mullionWidthM = 54f / 1000;
        public static float _leafWidthM = 54f / 1000;

        public static float LinePressingWidthM = 20f / 1000;//临时值
        public static float LinePressingWidthMM = 20f;//临时值
        public static float LockHalfWidthM = 18f / 1000;
        public static float LockHalfWidthMM = 18f;

        /// <summary>
        /// Lock and hinge half sizes follow the same metre/millimetre pairing, e.g. 80/1000 = 0.08
        /// m against 80 mm.
        /// </summary>
        public static float LockHalfLengthM = 80f / 1000;
        public static float LockhalfLengthMM = 80f;

        public static float HingeHalfWidthM = 10f / 1000;
        public static float HingeHalfWidthMM = 10f;
        public static float HingeHalfLengthM = 40f / 1000;
        public static float HingehalfLengthMM = 40f;

        public static float JoinBarWidthM = 55f / 1000;
        public static float JoinBarWidthMM = 55f;
        //分模块包角
        public static float AroundCornerHeadWidthM = 100f / 1000;
        public static float AroundCornerHeadWidthMM = 100f;
        public static float AroundCornerSideWidthM = 100f / 1000;
        public static float AroundCornerSideWidthMM = 100f;


        public static float InfoLabelBase = 0.1f;//绿色方块边长
        public static float InfoLabelWidth = 0.1f;
        public static float InfoLabelTextWidth = 0.3f;
        public static float InfoLabelLineWidth = 0.01f; //绿色引出线

        public static int PixelThreshold = 2;


        #region gui data
        public static List<int> filterIds = new List<int>();
        public static string filterStr = string.Empty;
        public static string TargetScheme = "cc://";
        public static int type = 1;
        public static CommandType CmdType = CommandType.None;

        public static int CurrentLoadMapMode = 0;
        /// <summary>
        /// Selects the branch of CCGetProductURL: true asks for the full product list, false for
        /// the list of CurrentAgencyId.
        /// </summary>
        public static bool IsFactoryUser = false;
        public static string DefaultProjectNameFactory = "FactoryMaps";

        #region data2
        public static bool MainItemSelectMode = false;



        #endregion
        #endregion

        //读取单个文件
        public static void LoadFileList(ref List<string> fileList, string fullPath)
        {
            // Clears the list and fills it with seven paths made by appending suffixes to
            // fullPath: for 'm1' they are m1, m1CCData, m1WHData, m1S.png, m1L.png, m1.fbx and
            // m1.animation.
            fileList.Clear();
            fileList.Add(fullPath);
            fileList.Add(fullPath + "CCData");
            fileList.Add(fullPath + "WHData");
            fileList.Add(fullPath + "S.png");
            fileList.Add(fullPath + "L.png");
            fileList.Add(fullPath + ".fbx");
            fileList.Add(fullPath + ".animation");
        }

        /// <summary>
        /// The five Inward open ways listed give -0.003, the five Outward ones +0.003, and any
        /// other value 0.
        /// </summary>
        public static float GetLeafZOffset(LeafOpenWay leafOpenWay)
        {

            if (leafOpenWay == LeafOpenWay.InwardDown ||
                leafOpenWay == LeafOpenWay.InwardLeft ||
                leafOpenWay == LeafOpenWay.InwardLeftDown ||
                leafOpenWay == LeafOpenWay.InwardRight ||
                leafOpenWay == LeafOpenWay.InwardRightDown)
            {
                return -0.003f;
            }
            else if (leafOpenWay == LeafOpenWay.OutwardLeft ||
                     leafOpenWay == LeafOpenWay.OutwardLeftUp ||
                     leafOpenWay == LeafOpenWay.OutwardRight ||
                     leafOpenWay == LeafOpenWay.OutwardRightUp ||
                     leafOpenWay == LeafOpenWay.OutwardUp)
            {
                return 0.003f;
            }
            else
            {
                return 0f;
            }
        }
        //不做实例化处理  直接返回
        public static WWW LoadImageByPath(string path)
        {
            // Returns the same WWW after YieldToStop has run the download enumerator to its end,
            // so isDone is already true when the caller gets it.
            WWW www = new WWW(path);
            YieldToStop(www);
            return www;
        }
        /// <summary>
        /// Drives DownloadEnumerator by calling MoveNext until it ends, which runs its wait loop on
        /// the calling thread instead of as a coroutine.
        /// </summary>
        private static void YieldToStop(WWW www)
        {
            IEnumerator enumerator = DownloadEnumerator(www);
            while (enumerator.MoveNext()) { }
        }

        private static IEnumerator DownloadEnumerator(WWW www)
        {
            while (!www.isDone) { }
            yield return www;
        }

        /// <summary>
        /// Result of GetSpecialValue: IsSpecial says whether the value was snapped, and Value holds
        /// the snapped value, or 0 when it was not.
        /// </summary>
        public class SpecialResultValue
        {
            public SpecialResultValue()
            {
            }

            public bool IsSpecial
            {
                get;
                set;
            }


            public float Value
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Snaps currentValue to the first percentage point of [minValue, maxValue] lying within
        /// 0.15 of it, an absolute distance in the values' own units; percentages are tried in list
        /// order, so an earlier one wins when several are close. On range 1–3 with 50%, 25%, 75%,
        /// 2.1 is 0.1 from 2 and gives IsSpecial true, Value 2; 2.3 is 0.3, 0.8 and 0.2 from 2, 1.5
        /// and 2.5, so nothing matches.
        /// </summary>
        public static SpecialResultValue GetSpecialValue(float currentValue, float minValue, float maxValue, List<float> specialPercentages)
        {
            SpecialResultValue sr = new SpecialResultValue()
            {
                IsSpecial = false,
                Value = 0,
            };

            float valueRange = 0.15f;
            int index = specialPercentages.FindIndex(item => Math.Abs(currentValue - (minValue + item * (maxValue - minValue))) < valueRange);
            if (index < 0)
            {
                return sr;
            }
            else
            {
                sr.IsSpecial = true;
                // The snapped value is recomputed from the percentage and rounded to 5 decimals by
                // RoundM.
                sr.Value = RoundM(minValue + specialPercentages[index] * (maxValue - minValue));
            }
            return sr;
        }

        public static SpecialResultValue GetSpecialValue(float currentValue, float minValue, float maxValue)
        {

            //50% 25% 75%  50% 数值范围
            List<float> specialPercentages = new List<float>();
            // Listing 0.5 first gives the midpoint priority: on range 0–0.2, a value of 0.12 is
            // within 0.15 of 0.1, 0.05 and 0.15, and snaps to 0.1.
            specialPercentages.Add(0.5f);
            specialPercentages.Add(0.25f);
            specialPercentages.Add(0.75f);

            return GetSpecialValue(currentValue, minValue, maxValue, specialPercentages);
        }

        /// <summary>
        /// Shifts _oriPt by _width along the Normal of the line through the two points;
        /// GetLineDownPt shifts the same distance along the negated Normal, so the two results lie
        /// on opposite sides.
        /// </summary>
        public static Vector2 GetLineUpPt(Vector2 _lineStart, Vector2 _lineEnd, Vector2 _oriPt, float _width)
        {
            Line lineF = new Line(_lineStart, _lineEnd);
            UnitPoint upPt = new UnitPoint(_oriPt.x, _oriPt.y);
            UnitPoint up = upPt.Move((lineF.Normal) * _width);
            return new Vector2((float)up.X, (float)up.Y);
        }

        public static Vector2 GetLineDownPt(Vector2 _lineStart, Vector2 _lineEnd, Vector2 _oriPt, float _width)
        {
            Line lineF = new Line(_lineStart, _lineEnd);
            UnitPoint downPt = new UnitPoint(_oriPt.x, _oriPt.y);
            UnitPoint down = downPt.Move((-lineF.Normal) * _width);
            return new Vector2((float)down.X, (float)down.Y);
        }
        //创建弧形Yard的Pt
        public static List<Vector3> GenArcPtList(Vector3 startPt, Vector3 endPt, Vector3 arcCenterPt)
        {
            // Interpolates the offsets from arcCenterPt with Vector3.Slerp and adds the centre
            // back. Slerp interpolates direction by angle and length linearly, so if the two
            // points sit at different distances from the centre the radius changes smoothly along
            // the arc.
            List<Vector3> values = new List<Vector3>();
            Vector3 startDelt = startPt - arcCenterPt;
            Vector3 endDelt = endPt - arcCenterPt;

            // t runs 0, 0.05, …, 1 for 21 points; the 0.001 slack lets the last step reach the end
            // point even though repeated float addition of 0.05 lands slightly off 1.
            for (float t = 0; t <= (1.0f + 0.001f); t += 0.05f)
            {
                values.Add(Vector3.Slerp(startDelt, endDelt, t) + arcCenterPt);
            }

            return values;
        }

        public static Vector2 GetIntersection(Vector2 lineFirstStar, Vector2 lineFirstEnd, Vector2 lineSecondStar, Vector2 lineSecondEnd)
        {
            float k1 = 0;
            float k2 = 0;

            int whole = 0;
            if (lineFirstStar.x != lineFirstEnd.x)
            {//直线1不是垂直的
                k1 = (lineFirstEnd.y - lineFirstStar.y) / (lineFirstEnd.x - lineFirstStar.x);
                whole |= 0x01;
            }

            if (lineSecondStar.x != lineSecondEnd.x)
            {//直线2不是垂直的
                k2 = (lineSecondEnd.y - lineSecondStar.y) / (lineSecondEnd.x - lineSecondStar.x);
                whole |= 0x02;
            }

            switch (whole)
            {
                case 0://直线1和直线2都垂直
                    if (lineFirstStar.x == lineSecondStar.x)
                    {
                        return new Vector2(0f, 0f);
                    }
                    return new Vector2(0f, 0f);
                case 1://直线1垂直
                    float x1 = lineSecondStar.x;
                    float y1 = (lineFirstStar.x - x1) * (-k1) + lineFirstStar.y;

                    return new Vector2(x1, y1);
                case 2://直线2垂直
                    float x2 = lineFirstStar.x;
                    float y2 = (lineSecondStar.x - x2) * (-k2) + lineSecondStar.y;
                    return new Vector2(x2, y2);
                case 3://都不垂直
                    if (k1 == k2)
                    {
                        return new Vector2(0f, 0f);
                    }
                    // Solves k1(x − x1) + y1 = k2(x − x2) + y2 for x. (0,0)-(1,1), slope 1, and
                    // (0,2)-(1,1), slope -1, give x = 2/2 = 1 and y = 1.
                    float x3 = ((k1 * lineFirstStar.x - k2 * lineSecondStar.x) - lineFirstStar.y + lineSecondStar.y) / (k1 - k2);
                    float y3 = k1 * (x3 - lineFirstStar.x) + lineFirstStar.y;
                    return new Vector2(x3, y3);
            }

            return new Vector2(0f, 0f);
        }

        /// <summary>
        /// 两直线交点: the crossing of the two infinite lines, (0,0) when they are parallel.
        /// </summary>
        public static Vector2 GetIntersectionPtLI(Line line1, Line line2)
        {
            return GetIntersection(line1.P1.ToVector2(), line1.P2.ToVector2(), line2.P1.ToVector2(), line2.P2.ToVector2());
        }

        /// <summary>
        /// Centre of the circle through the three points: each chord, left-top and right-top, gives
        /// its midpoint and a second point one unit along the chord's negated Normal, and the
        /// crossing of those two lines is returned. When Normal is perpendicular to its chord these
        /// are the perpendicular bisectors; three collinear points give parallel lines and
        /// therefore (0,0).
        /// </summary>
        public static Vector2 GetArcCenterPt(Vector2 leftPt, Vector2 topPt, Vector2 rightPt)
        {
            //左侧走向
            Vector2 ltMiddle = (leftPt + topPt) * 0.5f;
            Line ltLine = new Line(leftPt, topPt);
            UnitPoint ltUnit = new UnitPoint(ltMiddle);
            UnitPoint ltVerticalUnit = ltUnit.Move((-ltLine.Normal) * 1d);
            Vector2 ltVerticalPt = ltVerticalUnit.ToVector2();

            //右侧走向
            Vector2 rtMiddle = (rightPt + topPt) * 0.5f;
            Line rtLine = new Line(rightPt, topPt);
            UnitPoint rtUnit = new UnitPoint(rtMiddle);
            UnitPoint rtVerticalUnit = rtUnit.Move((-rtLine.Normal) * 1d);
            Vector2 rtVerticalPt = rtVerticalUnit.ToVector2();

            return GetIntersection(ltMiddle, ltVerticalPt, rtMiddle, rtVerticalPt);
        }

        /// <summary>
        /// 判断直线是否和圆相交
        /// </summary>
        /// <param name="ptStart"></param>  射线起始点
        /// <param name="ptEnd"></param>    射线终止点
        /// <param name="ptCenter"></param> 圆心
        /// <param name="Radius2"></param>  半径^2
        /// <param name="ptInter1"></param> 交点1
        /// <param name="ptInter2"></param> 交点2
        /// <returns></returns>
        public static bool LineInterCircle(Vector2 ptStart, Vector2 ptEnd, Vector2 ptCenter, double Radius2, ref Vector2 ptInter1, ref Vector2 ptInter2)
        {//判断直线段与圆有无交点
            // x of both outputs is preset to 65536 and replaced only when a crossing lies on the
            // segment, so a caller compares x with 65536 to see which outputs were filled; y keeps
            // whatever was passed in.
            ptInter1.x = ptInter2.x = 65536;
            ptInter2.x = ptInter2.x = 65536;
            // v is the unit direction from ptStart to ptEnd, so the two points must differ; a zero
            // length would divide by zero.
            float length = (float)Math.Sqrt((ptEnd.x - ptStart.x) * (ptEnd.x - ptStart.x) + (ptEnd.y - ptStart.y) * (ptEnd.y - ptStart.y));
            Vector2 v = Vector2.zero;
            v.x = (ptEnd.x - ptStart.x) / length;
            v.y = (ptEnd.y - ptStart.y) / length;
            Vector2 toPtC = Vector2.zero;
            toPtC.x = ptCenter.x - ptStart.x;
            toPtC.y = ptCenter.y - ptStart.y;
            float dotProduct = toPtC.x * v.x + toPtC.y * v.y;
            float dotProduct2 = dotProduct * dotProduct;
            float vc2 = toPtC.x * toPtC.x + toPtC.y * toPtC.y;
            // Radius2 − vc2 + dot² equals r² minus the squared distance from the centre to the
            // line; below zero the line misses the circle and false is returned. Otherwise true is
            // returned even when both crossings lie outside the segment.
            if (Radius2 - vc2 + dotProduct2 < 0)
            {
                return false;
            }
            // fT is half the chord, so the crossings lie at dot ± fT along v from ptStart, each
            // kept only when 0 ≤ t ≤ length. Segment (0,0)-(10,0), centre (5,0), Radius2 4: dot 5,
            // vc2 25, fT 2, crossings (3,0) and (7,0).
            float fT = (float)Math.Sqrt(Radius2 - vc2 + dotProduct2);
            float fTemp;
            fTemp = dotProduct - fT;
            if ((fTemp > -float.Epsilon) && (fTemp - length) < float.Epsilon)
            {
                ptInter1.x = ptStart.x + fTemp * v.x;
                ptInter1.y = ptStart.y + fTemp * v.y;
            }
            fTemp = dotProduct + fT;
            if ((fTemp > -float.Epsilon) && (fTemp - length) < float.Epsilon)
            {
                ptInter2.x = ptStart.x + fTemp * v.x;
                ptInter2.y = ptStart.y + fTemp * v.y;
            }
            return true;
        }

        /// <summary>
        /// Same test as LineInterCircle run on a stretched segment, so crossings of the line rather
        /// than of the original segment are reported.
        /// </summary>
        public static bool StraightLineInterCircle(Vector2 ptStart, Vector2 ptEnd, Vector2 ptCenter, double Radius2, ref Vector2 ptInter1, ref Vector2 ptInter2)
        {//判断直线与圆有无交点
            //性能问题 设置足够长度再检测
            Vector2 szPtStart = ptStart - 10 * (ptEnd - ptStart);
            // The segment is replaced by one from ptStart − 10·d to ptStart + 10·d, with d = ptEnd
            // − ptStart, so (0,0)-(1,0) becomes (-10,0)-(10,0). Crossings beyond that span are not
            // reported.
            Vector2 szPtEnd = ptStart + 10 * (ptEnd - ptStart);
            ptStart = szPtStart;
            ptEnd = szPtEnd;

            ptInter1.x = ptInter2.x = 65536;
            ptInter2.x = ptInter2.x = 65536;
            float length = (float)Math.Sqrt((ptEnd.x - ptStart.x) * (ptEnd.x - ptStart.x) + (ptEnd.y - ptStart.y) * (ptEnd.y - ptStart.y));
            Vector2 v = Vector2.zero;
            v.x = (ptEnd.x - ptStart.x) / length;
            v.y = (ptEnd.y - ptStart.y) / length;
            Vector2 toPtC = Vector2.zero;
            toPtC.x = ptCenter.x - ptStart.x;
            toPtC.y = ptCenter.y - ptStart.y;
            float dotProduct = toPtC.x * v.x + toPtC.y * v.y;
            float dotProduct2 = dotProduct * dotProduct;
            float vc2 = toPtC.x * toPtC.x + toPtC.y * toPtC.y;
            if (Radius2 - vc2 + dotProduct2 < 0)
            {
                return false;
            }
            float fT = (float)Math.Sqrt(Radius2 - vc2 + dotProduct2);
            float fTemp;
            fTemp = dotProduct - fT;
            if ((fTemp > -float.Epsilon) && (fTemp - length) < float.Epsilon)
            {
                ptInter1.x = ptStart.x + fTemp * v.x;
                ptInter1.y = ptStart.y + fTemp * v.y;
            }
            fTemp = dotProduct + fT;
            if ((fTemp > -float.Epsilon) && (fTemp - length) < float.Epsilon)
            {
                ptInter2.x = ptStart.x + fTemp * v.x;
                ptInter2.y = ptStart.y + fTemp * v.y;
            }
            return true;
        }

        //判断点是否在矩形框中
        public static bool CheckPtIn(Vector3 p1, Vector3 p2, Vector3 touchpt)
        {
            // Strict comparisons: p1 has to be the lower-left corner and p2 the upper-right, a
            // point on the border counts as outside, and z is ignored.
            if (touchpt.x > p1.x && touchpt.x < p2.x && touchpt.y > p1.y && touchpt.y < p2.y)
            {
                return true;
            }
            return false;
        }

        //判断坐标点是否在多边形内
        //checkPoint 要检查的坐标点
        //polygonPoints 多边形对象
        public static bool IsInPolygon(Vector2 checkPoint, List<Vector2> polygonPoints)
        {
            // Even-odd test: a horizontal ray from checkPoint toward +x flips inside at each edge
            // it crosses. In the square (0,0),(2,0),(2,2),(0,2), point (1,1) crosses only the edge
            // x=2 and is inside, while (3,1) crosses none; an empty list gives false.
            bool inside = false;
            int pointCount = polygonPoints.Count;
            Vector2 p1, p2;
            // j trails i, so each pass tests the edge from point j to point i, and the first pass
            // closes the polygon with the edge from the last point back to the first.
            for (int i = 0, j = pointCount - 1; i < pointCount; i++)
            {
                p1 = polygonPoints[i];
                p2 = polygonPoints[j];
                // Edges are split by whether checkPoint lies below p2 or below p1; the
                // cross-product comparison in each branch decides whether the crossing falls on
                // the +x side, with the sign flipped for the two edge directions.
                if (checkPoint.y < p2.y)
                {
                    if (p1.y <= checkPoint.y && (checkPoint.y - p1.y) * (p2.x - p1.x) > (checkPoint.x - p1.x) * (p2.y - p1.y))//增加的点在左射线上
                    {
                        inside = !inside;
                    }
                }
                else if (checkPoint.y < p1.y && (checkPoint.y - p1.y) * (p2.x - p1.x) < (checkPoint.x - p1.x) * (p2.y - p1.y))//减少的点在左射线上
                {
                    inside = !inside;
                }
                j = i;
            }
            return inside;
        }

        /// <summary>
        /// Adds the URLs to download for one map: a single zip when it exists remotely, otherwise
        /// five loose files. _foldPath is joined without a separator, so it must end with '/'; for
        /// name m1 without a zip the list gets m1, m1.png, m1L.png, m1CCData and m1WHData.
        /// </summary>
        public static void AddDownFile(ref List<string> urlList, string _foldPath, string _fileName)
        {
            // On iPhone the check is an HTTP HEAD through JudgeFileExist against FileUrlPrefix,
            // the folder key and the zip name, waiting up to a second; on other platforms
            // OssApi.DoesObjectExist is asked about the key without the prefix.
            bool isZipMapExist = (Application.platform == RuntimePlatform.IPhonePlayer) ? JudgeFileExist(string.Format("{0}{1}/{2}.zip", OssApi.GetInstance().FileUrlPrefix, OssFactorFolderKey, _fileName)) : OssApi.GetInstance().DoesObjectExist(string.Format("{0}/{1}.zip", OssFactorFolderKey, _fileName));
            if (isZipMapExist)
            {
                urlList.Add(_foldPath + _fileName + ".zip");
            }
            else
            {
                Debug.Log("OSS 不存在当前Zip文件 name:" + _fileName);
                string pngPath = _foldPath + _fileName;
                urlList.Add(pngPath);
                urlList.Add(pngPath + ".png");//SL.png
                urlList.Add(pngPath + "L.png");
                urlList.Add(pngPath + "CCData");
                urlList.Add(pngPath + "WHData");
            }
        }

        //尺寸通知文字大小
        public static void UpdateTextSize(TextMesh _textMesh, InfoLabelType _infoLabelType)
        {
            // Levels 1 to 5 map to character sizes 0.5, 0.75, 1, 1.25 and 1.5; any other level
            // gets 1.
            if (_infoLabelType == InfoLabelType.Level1)
            {
                _textMesh.characterSize = 0.5f;
            }
            else if (_infoLabelType == InfoLabelType.Level2)
            {
                _textMesh.characterSize = 0.75f;
            }
            else if (_infoLabelType == InfoLabelType.Level3)
            {
                _textMesh.characterSize = 1f;
            }
            else if (_infoLabelType == InfoLabelType.Level4)
            {
                _textMesh.characterSize = 1.25f;
            }
            else if (_infoLabelType == InfoLabelType.Level5)
            {
                _textMesh.characterSize = 1.5f;
            }
            else
            {
                _textMesh.characterSize = 1f;
            }
        }

        /// <summary>
        /// Sets, not adds to, the local rotation. InwardLeft, InwardLeftDown, OutwardRight and
        /// OutwardRightUp turn +angle about Y; OutwardLeft, OutwardLeftUp, InwardRight and
        /// InwardRightDown turn −angle; InwardDown and OutwardUp both turn −angle about X; any
        /// other open way resets to identity.
        /// </summary>
        public static void SetLeafRotation(GameObject target, LeafOpenWay leafOpenWay, int angle)
        {
            Quaternion q = Quaternion.identity;
            if (leafOpenWay == LeafOpenWay.InwardLeft)
            {
                q = Quaternion.Euler(0, angle, 0);
            }
            else if (leafOpenWay == LeafOpenWay.OutwardLeft)
            {
                q = Quaternion.Euler(0, -angle, 0);
            }
            else if (leafOpenWay == LeafOpenWay.InwardDown)
            {
                q = Quaternion.Euler(-angle, 0, 0);
            }
            else if (leafOpenWay == LeafOpenWay.OutwardUp)
            {
                q = Quaternion.Euler(-angle, 0, 0);
            }
            else if (leafOpenWay == LeafOpenWay.InwardLeftDown)
            {
                q = Quaternion.Euler(0, angle, 0);
            }
            else if (leafOpenWay == LeafOpenWay.OutwardLeftUp)
            {
                q = Quaternion.Euler(0, -angle, 0);
            }
            else if (leafOpenWay == LeafOpenWay.InwardRight)
            {
                q = Quaternion.Euler(0, -angle, 0);
            }
            else if (leafOpenWay == LeafOpenWay.OutwardRight)
            {
                q = Quaternion.Euler(0, angle, 0);
            }
            else if (leafOpenWay == LeafOpenWay.InwardRightDown)
            {
                q = Quaternion.Euler(0, -angle, 0);
            }
            else if (leafOpenWay == LeafOpenWay.OutwardRightUp)
            {
                q = Quaternion.Euler(0, angle, 0);
            }
            target.transform.localRotation = q;
        }

        /// <summary>
        /// MCC开启方式转为CC的开启方式
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int GALSARENToCCLeafOpenWay(int value)
        {
            // Maps the codes 0–13 to CC codes: 0–2 stay the same, 3→6, 4→9, 5→10, 6→3, 7→4, 8→7,
            // 9→15, 10→16, 11→17, 12→18, 13→19, and any other input gives 0.
            // CCToGALSARENLeafOpenWay is the exact inverse, so 3→6→3.
            int ncc_openway = 0;
            //开启方式
            if (value == 0)
            {
                ncc_openway = 0;//固

            }
            else if (value == 1)
            {
                ncc_openway = 1;//右内
            }
            else if (value == 2)
            {
                ncc_openway = 2;//左内
            }
            else if (value == 3)
            {
                ncc_openway = 6;//右外

            }
            else if (value == 4)
            {
                ncc_openway = 9;//左外
            }
            else if (value == 5)
            {
                ncc_openway = 10;//左外上
            }
            else if (value == 6)
            {
                ncc_openway = 3;//下内
            }
            else if (value == 7)
            {
                ncc_openway = 4;//上内
            }
            else if (value == 8)
            {
                ncc_openway = 7;//上外
            }
            else if (value == 9)
            {
                ncc_openway = 15;//下内左
            }
            else if (value == 10)
            {
                ncc_openway = 16;//下内右
            }
            else if (value == 11)
            {
                ncc_openway = 17;//上内左
            }
            else if (value == 12)
            {
                ncc_openway = 18;//上内右
            }
            else if (value == 13)
            {
                ncc_openway = 19;//上外右
            }
            return ncc_openway;
        }

        /// <summary>
        /// CC开启方式转为视窗端的MCC开启方式
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int CCToGALSARENLeafOpenWay(int value)
        {
            // Inverse of GALSARENToCCLeafOpenWay over its outputs; CC codes outside that set, for
            // example 5, 8 or 11–14, map to 0, the same result as input 0.
            int ncc_openway = 0;
            //开启方式
            if (value == 0)
            {
                ncc_openway = 0;//固

            }
            else if (value == 1)
            {
                ncc_openway = 1;//右内
            }
            else if (value == 2)
            {
                ncc_openway = 2;//左内
            }
            else if (value == 6)
            {
                ncc_openway = 3;//右外

            }
            else if (value == 9)
            {
                ncc_openway = 4;//左外
            }
            else if (value == 10)
            {
                ncc_openway = 5;//左外上
            }
            else if (value == 3)
            {
                ncc_openway = 6;//下内
            }
            else if (value == 4)
            {
                ncc_openway = 7;//上内
            }
            else if (value == 7)
            {
                ncc_openway = 8;//上外
            }
            else if (value == 15)
            {
                ncc_openway = 9;//下内左
            }
            else if (value == 16)
            {
                ncc_openway = 10;//下内右
            }
            else if (value == 17)
            {
                ncc_openway = 11;//上内左
            }
            else if (value == 18)
            {
                ncc_openway = 12;//上内右
            }
            else if (value == 19)
            {
                ncc_openway = 13;//上外右
            }
            return ncc_openway;
        }

        /// <summary>
        /// Swaps every '-' for '_', so 'a-b-c' becomes 'a_b_c'; CCToGALSARENSashPathWay reverses
        /// it, and a null value throws.
        /// </summary>
        public static string GALSARENToCCSashPathWay(string value)
        {
            return value.Replace('-', '_');
        }

        public static string CCToGALSARENSashPathWay(string value)
        {
            return value.Replace('_', '-');
        }

        /// <summary>
        /// KJL 的 VerticalAlign：1 上部对齐，2 中部对齐，3 下部对齐，其他为 Null
        /// </summary>
        public static FrameJoinType KJLToUIFrameJoinType(int value)
        {
            switch (value)
            {
                case 1:
                    return FrameJoinType.Up;
                case 2:
                    return FrameJoinType.Middle;
                case 3:
                    return FrameJoinType.Down;
                default:
                    return FrameJoinType.Null;
            }
        }


        /// <summary>
        /// 递归自己的依赖
        /// </summary>
        /// <param name="boTree"></param>
        /// <param name="descending"></param>
        public static List<int> GetAllReleationID(BoTree<int> boTree, bool descending = true)
        {
            // Looks up the DrawTree node with the same Data as boTree, collects it and its
            // descendants with TraverseID, then sorts, which discards the traversal order. boTree
            // must not be null, and if DrawTree has no such node the list is empty.
            List<int> arrlist = new List<int>();
            // GetBoTree returns the last matching node from DrawTree, so the tree walked is the
            // one registered there, not necessarily the instance passed in.
            var currentTree = GetBoTree(boTree.Data);

            TraverseID(currentTree, arrlist);
            if (descending)
            {
                arrlist = arrlist.OrderByDescending(x => x).ToList();
            }
            else
            {
                arrlist = arrlist.OrderBy(x => x).ToList();
            }
            return arrlist;
        }
        /// <summary>
        /// Post-order walk: children are added before their parent. Each id is added once and only
        /// if ReleationMap has it, so ids missing from that map are left out.
        /// </summary>
        private static void TraverseID(BoTree<int> _boTree, List<int> _boTreeList)
        {
            if (_boTree == null)
            {
                return;
            }
            _boTree.ReleationData.ForEach(x =>
            {
                TraverseID(x, _boTreeList);
            });

            //加判断RealData有没有添加
            if (!_boTreeList.Contains(_boTree.Data))
            {
                List<int> allIDS = VirtualCCHelper.ReleationMap.Select(item => item.Key).ToList();
                if (allIDS.Contains(_boTree.Data))
                {
                    _boTreeList.Add(_boTree.Data);
                }
            }
        }

        /// <summary>
        /// 递归寻找 a(b(c,d(e),g(h))) b(c,d(e),g(h)  c d e f g h 的id无序叠加
        /// </summary>
        /// <param name="boTree"></param>
        /// <param name="descending"></param>
        public static List<int> GetContionReleationID(BoTree<int> boTree, bool descending = true)
        {
            // Returns the ids of every DrawTree node that has boTree's id somewhere below it, i.e.
            // its ancestors, sorted. For a(b(c)) and c the result holds b and a; an id that
            // nothing contains gives an empty list, and null input returns null.
            if (boTree == null)
            {
                return null;
            }
            List<int> arrlist = new List<int>();

            TraverseContionID(boTree, arrlist);
            if (descending)
            {
                arrlist = arrlist.OrderByDescending(x => x).ToList();
            }
            else
            {
                arrlist = arrlist.OrderBy(x => x).ToList();
            }
            return arrlist;
        }
        private static void TraverseContionID(BoTree<int> _boTree, List<int> _boTreeList)
        {
            if (_boTree == null)
            {
                return;
            }
            //自上而下 这里用解析法
            List<BoTree<int>> boTrees = DrawTree.Nodes.OrderByDescending(x => x.Data).ToList();
            // Each node of DrawTree.Nodes is searched below for the target id, and the node's own
            // id is added when found and not yet listed.
            boTrees.ForEach(x =>
            {
                bool bContions = false;
                IsContionsKey(_boTree, x, ref bContions);
                if (bContions && !_boTreeList.Contains(x.Data))
                {
                    _boTreeList.Add(x.Data);
                }
            });
        }

        /// <summary>
        /// Sets _bContions when any descendant of _currentBoTree, at any depth, has the target's
        /// Data; the node itself is not compared.
        /// </summary>
        private static void IsContionsKey(BoTree<int> _boTree, BoTree<int> _currentBoTree, ref bool _bContions)
        {
            if (_currentBoTree == null)
            {
                return;
            }
            for (int i = 0; i < _currentBoTree.ReleationData.Count; i++)
            {
                IsContionsKey(_boTree, _currentBoTree.ReleationData[i], ref _bContions);
                if (_currentBoTree.ReleationData[i].Data == _boTree.Data)
                {
                    _bContions = true;
                }
            }
        }

        /// <summary>
        /// Scans all of DrawTree.Nodes without stopping, so with duplicate Data the last match
        /// wins; null when none matches.
        /// </summary>
        public static BoTree<int> GetBoTree(int _id)
        {
            BoTree<int> tree = null;
            DrawTree.Nodes.ForEach(x =>
            {
                if (x.Data == _id)
                {
                    tree = x;
                }
            });
            return tree;
        }

        public static int TransBoolToInt(bool _value)
        {
            return _value ? 1 : 0;
        }

        /// <summary>
        /// Any non-zero value is true, so -1 and 2 both give true.
        /// </summary>
        public static bool TransIntToBool(int _value)
        {
            if (_value == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Widens the bounds passed in by each frame in ReleationMap, so the caller seeds minX and
        /// minY high and maxX and maxY low, e.g. float.MaxValue and float.MinValue; seeded with 0,
        /// the box always contains the origin. A frame at P1M (1,2), 3 wide and 4 high, stretches x
        /// to 1..4 and y to 2..6.
        /// </summary>
        public static void GetMinMaxXY(ref float minX, ref float maxX, ref float minY, ref float maxY)
        {
            foreach (KeyValuePair<int, CCBase> item in ReleationMap)
            {
                // Dispatch is by the TypeName string; the object has to be of the named type,
                // since the 'as' casts below give null otherwise. Types not listed here leave the
                // bounds unchanged.
                if (item.Value.TypeName == "Frame")
                {
                    var frame = item.Value;

                    if (frame.P1M.x < minX)
                    {
                        minX = frame.P1M.x;
                    }

                    if (frame.P1M.y < minY)
                    {
                        minY = frame.P1M.y;
                    }

                    if (frame.P1M.x + frame.WidthM > maxX)
                    {
                        maxX = frame.P1M.x + frame.WidthM;
                    }

                    if (frame.P1M.y + frame.HeightM > maxY)
                    {
                        maxY = frame.P1M.y + frame.HeightM;
                    }
                }
                if (item.Value.TypeName == "FrameUC")
                {
                    var frameUC = item.Value as FrameUC;

                    if (frameUC.P1M.x < minX)
                    {
                        minX = frameUC.P1M.x;
                    }

                    if (frameUC.P1M.y < minY)
                    {
                        minY = frameUC.P1M.y;
                    }

                    if (frameUC.P1M.x + frameUC.WidthM > maxX)
                    {
                        maxX = frameUC.P1M.x + frameUC.WidthM;
                    }

                    if (frameUC.P1M.y + frameUC.HeightM > maxY)
                    {
                        maxY = frameUC.P1M.y + frameUC.HeightM;
                    }
                }
                if (item.Value.TypeName == "FrameA")
                {
                    var framea = item.Value as FrameA;
                    if (framea.P1M.x < minX)
                    {
                        minX = framea.P1M.x;
                    }

                    if (framea.P1M.y < minY)
                    {
                        minY = framea.P1M.y;
                    }

                    if (framea.P1M.x + framea.WidthM > maxX)
                    {
                        maxX = framea.P1M.x + framea.WidthM;
                    }

                    if (framea.P1M.y + framea.HeightM > maxY)
                    {
                        maxY = framea.P1M.y + framea.HeightM;
                    }
                }
                if (item.Value.TypeName == "FrameTF")
                {
                    var frameTF = (item.Value as FrameTF);
                    if (frameTF.P1M.x < minX)
                    {
                        minX = frameTF.P1M.x;
                    }

                    if (frameTF.P1M.y < minY)
                    {
                        minY = frameTF.P1M.y;
                    }

                    if (frameTF.P1M.x + frameTF.WidthM > maxX)
                    {
                        maxX = frameTF.P1M.x + frameTF.WidthM;
                    }

                    if (frameTF.P1M.y + frameTF.HeightM > maxY)
                    {
                        maxY = frameTF.P1M.y + frameTF.HeightM;
                    }
                }
                // FrameBEW is measured with BEWWidthM and MaxHeight instead of WidthM and HeightM.
                if (item.Value.TypeName == "FrameBEW")
                {
                    var frameBEW = (item.Value as FrameBEW);
                    if (frameBEW.P1M.x < minX)
                    {
                        minX = frameBEW.P1M.x;
                    }

                    if (frameBEW.P1M.y < minY)
                    {
                        minY = frameBEW.P1M.y;
                    }

                    if (frameBEW.P1M.x + frameBEW.BEWWidthM > maxX)
                    {
                        maxX = frameBEW.P1M.x + frameBEW.BEWWidthM;
                    }

                    if (frameBEW.P1M.y + frameBEW.MaxHeight > maxY)
                    {
                        maxY = frameBEW.P1M.y + frameBEW.MaxHeight;
                    }
                }
                // The triangle height is added to the top edge here; FrameSA, FrameCA and FrameCAS
                // add their ArcHeightM the same way.
                if (item.Value.TypeName == "FrameTR")
                {
                    var frameTR = (item.Value as FrameTR);
                    if (frameTR.P1M.x < minX)
                    {
                        minX = frameTR.P1M.x;
                    }

                    if (frameTR.P1M.y < minY)
                    {
                        minY = frameTR.P1M.y;
                    }

                    if (frameTR.P1M.x + frameTR.WidthM > maxX)
                    {
                        maxX = frameTR.P1M.x + frameTR.WidthM;
                    }

                    if (frameTR.P1M.y + frameTR.HeightM + frameTR.TriagnelHeightM > maxY)
                    {
                        maxY = frameTR.P1M.y + frameTR.HeightM + frameTR.TriagnelHeightM;
                    }
                }
                if (item.Value.TypeName == "FrameSA")
                {
                    var frameSA = (item.Value as FrameSA);
                    if (frameSA.P1M.x < minX)
                    {
                        minX = frameSA.P1M.x;
                    }

                    if (frameSA.P1M.y < minY)
                    {
                        minY = frameSA.P1M.y;
                    }

                    if (frameSA.P1M.x + frameSA.WidthM > maxX)
                    {
                        maxX = frameSA.P1M.x + frameSA.WidthM;
                    }

                    if (frameSA.P1M.y + frameSA.HeightM + frameSA.ArcHeightM > maxY)
                    {
                        maxY = frameSA.P1M.y + frameSA.HeightM + frameSA.ArcHeightM;
                    }
                }
                if (item.Value.TypeName == "FrameCA")
                {
                    var frameCA = (item.Value as FrameCA);
                    if (frameCA.P1M.x < minX)
                    {
                        minX = frameCA.P1M.x;
                    }

                    if (frameCA.P1M.y < minY)
                    {
                        minY = frameCA.P1M.y;
                    }

                    if (frameCA.P1M.x + frameCA.WidthM > maxX)
                    {
                        maxX = frameCA.P1M.x + frameCA.WidthM;
                    }

                    if (frameCA.P1M.y + frameCA.HeightM + frameCA.ArcHeightM > maxY)
                    {
                        maxY = frameCA.P1M.y + frameCA.HeightM + frameCA.ArcHeightM;
                    }
                }
                if (item.Value.TypeName == "FrameCAS")
                {
                    var frameCAS = (item.Value as FrameCAS);
                    if (frameCAS.P1M.x < minX)
                    {
                        minX = frameCAS.P1M.x;
                    }

                    if (frameCAS.P1M.y < minY)
                    {
                        minY = frameCAS.P1M.y;
                    }

                    if (frameCAS.P1M.x + frameCAS.WidthM > maxX)
                    {
                        maxX = frameCAS.P1M.x + frameCAS.WidthM;
                    }

                    if (frameCAS.P1M.y + frameCAS.HeightM + frameCAS.ArcHeightM > maxY)
                    {
                        maxY = frameCAS.P1M.y + frameCAS.HeightM + frameCAS.ArcHeightM;
                    }
                }
            }
        }

        /// <summary>
        /// On Android and iPhone only the first touch is checked, and no touch gives false. On the
        /// Windows editor and player the current EventSystem's pointer test decides; on any other
        /// platform the result is false.
        /// </summary>
        public static bool IsOnUGUI()
        {
            if ((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer))
            {
                if (Input.touchCount > 0)
                {
                    if (ClickIsOverUI.Instance.IsPointerOverUIObject(Input.GetTouch(0).position))
                    {
                        return true;
                    }
                }
            }
            else if ((Application.platform == RuntimePlatform.WindowsEditor ||
                       Application.platform == RuntimePlatform.WindowsPlayer))
            {
                return EventSystem.current.IsPointerOverGameObject();
            }

            return false;
        }

        /// <summary>
        /// Only the OpenWay layer is offset, by -0.001; any other name gives 0.
        /// </summary>
        public static float GetZValue(string layerName)
        {

            if (layerName == "OpenWay")
            {
                return -0.001f;
            }

            return 0f;
        }
        /// <summary>
        /// Takes the first product with the given id from CurrentProductData, which must be set,
        /// and returns a copy made by a JsonUtility round trip, so edits to the result leave the
        /// shared list untouched. The copy holds only the fields JsonUtility serializes.
        /// </summary>
        public static ProductInfoKS GetProductInfo(int _productID)
        {
            ProductInfoKS productInfoKS = (from manFrames in CurrentProductData.ProductInfoList
                                           where (manFrames.Id == _productID)
                                           select manFrames).ToList<ProductInfoKS>()
                                           .FirstOrDefault();

            string json = JsonUtility.ToJson(productInfoKS);
            ProductInfoKS newProductInfoKS = JsonUtility.FromJson<ProductInfoKS>(json);
            return newProductInfoKS;
        }

        public static float FloatEpsilon = 0.00001f;

    }
}
