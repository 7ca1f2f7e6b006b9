// Stands in for a factory's CC server, http://{ServerURL}:8089/{ServerPath}/api/... (VirtualCCHelper's
// CC URLs, for any ServerURL and ServerPath), and for the online counter that one of them serves
// (api-host.example:8089/windowccprofile/api/AnalysisTotal/GetAnalysisTotal). Written from the
// requests VirtualCCHelper, CCServer and the views build and the classes that read the replies
// (cc_design_mobile, ProductInfoData, CCColorProfileItem, cc_strip, CCAgentPriceResponse, RtnJson,
// Json_CC_Analysis). Each server keeps its data in cc/{host}/{path}/: the designs and the orders it
// is sent, and the JSON files a user puts there for what the factory publishes (products, colours,
// strips, agent prices); a missing file answers empty.
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServersStandIn
{
    static class Factory
    {
        public static Reply Answer(Request r)
        {
            string path = r.Path;
            int api = path.IndexOf("/api/");
            if (api < 0) return new Reply(404, "\"Not Found\"");
            string[] server = { "cc", r.Url.Host, path.Substring(0, api).Trim('/') };
            string call = path.Substring(api + 5);
            string[] parts = call.Split('/');
            var designs = new Table(server.Append("designs").ToArray());
            int.TryParse(r.Query("id"), out int id);
            switch (r.Method + " " + call)
            {
                case "GET CCDesignMobile/GetDesignMobile":
                    return Reply.Json(designs.All);
                case "POST CCDesignMobile/Postcc_design_mobile":
                    var design = Parse(r.Text);
                    if (design == null) return new Reply(400, "\"design expected\"");
                    design["id"] = 0;
                    return Reply.Json(designs.Keep(design));
                case "DELETE CCDesignMobile/Deletecc_design_mobile":
                    var deleted = designs.Find(id);
                    return deleted != null && designs.Delete(id) ? Reply.Json(deleted) : new Reply(404, "\"Not Found\"");
                case "POST OrderFromForKS/PostPendingOrderbyKS":
                    return Order(server, r.Text);
                case "GET OrderFromForKS/GetOrderStatus":
                case "GET OrderFromForKS/GetOrderGroupImage":
                    // A main order is known by the group guid its orders carry; each design of them is a child order.
                    var children = new Table(server.Append("orders").ToArray()).All.Where(o => (string)o.SelectToken("OrderGroupData.guid") == r.Query("ids"))
                        .SelectMany(o => o["CcOrderDataList"] as JArray ?? new JArray()).ToList();
                    if (children.Count == 0) return Reply.Json(new { rtnInfo = "none", custorderGuid = new object[0] });
                    bool status = call.EndsWith("GetOrderStatus");
                    return Reply.Json(new { rtnInfo = "success", custorderGuid = children.Select(d => new { key = (string)d["custorderGuid"], value = (string)d[status ? "status" : "thumb_url"] }) });
                case "GET product/getproductlist":
                    return Published(server, "products.json", "{\"ProductInfoList\":[]}");
                case "GET CCColor/GetColors":
                    return Published(server, "colors.json", "[]");
                case "GET Strips/GetStripData":
                    return Published(server, "strips.json", "[]");
                case "GET AnalysisTotal/GetAnalysisTotal":
                    return Platform.Online();
            }
            if (r.Method == "GET" && parts.Length == 3 && parts[0] == "product" && parts[1] == "byagent")
                return Published(server, File.Exists(Servers.PathOf(server.Append("products-" + parts[2] + ".json").ToArray())) ? "products-" + parts[2] + ".json" : "products.json", "{\"ProductInfoList\":[]}");
            if (r.Method == "GET" && parts.Length == 6 && parts[0] == "consumer" && parts[1] == "script" && parts[3] == "money" && parts[4] == "by")
                return Published(server, "price-" + parts[2] + "-" + parts[5] + ".json", "{}");
            return new Reply(404, "\"Not Found\"");
        }

        static JObject Parse(string text)
        {
            try
            {
                return JsonConvert.DeserializeObject(text) as JObject;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>
        /// Keeps an order; each of its designs becomes a child order, numbered "{order}-{n}" and
        /// "已接收" (received) until the factory's file says otherwise. The reply pairs each design's
        /// guid with its child order.
        /// </summary>
        static Reply Order(string[] server, string text)
        {
            var order = Parse(text);
            if (order == null) return new Reply(400, "{\"rtnInfo\":\"error: an order (CustomerOrderMapper JSON) expected\"}");
            var orders = new Table(server.Append("orders").ToArray());
            order["id"] = 0;
            orders.Keep(order);
            var children = new JArray();
            int n = 0;
            foreach (var design in order["CcOrderDataList"] as JArray ?? new JArray())
            {
                design["custorderGuid"] = order["id"] + "-" + ++n;
                design["status"] = "已接收";
                children.Add(new JObject { ["key"] = design["guid"], ["value"] = design["custorderGuid"] });
            }
            orders.Keep(order);
            return Reply.Json(new { rtnInfo = "success", custorderGuid = children });
        }

        /// <summary>What the factory publishes: the JSON file in its folder, or the empty answer.</summary>
        static Reply Published(string[] server, string file, string empty)
        {
            string path = Servers.PathOf(server.Append(file).ToArray());
            return new Reply(200, File.Exists(path) ? File.ReadAllText(path) : empty);
        }
    }
}
