// Stands in for the file and order services the program reaches by plain address: the object store
// (OssApi uploads to the Aliyun OSS bucket host, the maps, previews and the version file
// Update_CX.json are downloaded from files.example: one store, in oss/), the DXF storage
// (storage.example, in storage/), the colour cards (pdc.example, IColorInfoData per cid, from
// colorcards/{cid}.json) and the order intake (fc.example/api/sendCcOrders, kept in intake/).
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServersStandIn
{
    static class Stores
    {
        /// <summary>PUT keeps the object; GET and HEAD serve it (an image's ?x-oss-process is served as the image); a missing one answers 404.</summary>
        public static Reply Objects(Request r) => Files(r, "oss", r.Method == "PUT");

        public static Reply Dxf(Request r) => Files(r, "storage", false);

        static Reply Files(Request r, string store, bool keep)
        {
            string path = Servers.PathOf(store, r.Path.TrimStart('/'));
            if (keep)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, r.Body);
                return new Reply(200, "");
            }
            if (r.Method != "GET" && r.Method != "HEAD") return new Reply(405, "");
            return File.Exists(path) ? new Reply(200, File.ReadAllBytes(path)) { ContentType = "application/octet-stream" } : new Reply(404, "");
        }

        /// <summary>The colour cards of a kind (cid 1 profile, 2 lock, 3 hinge, 4 glass, 5 background): the list in colorcards/{cid}.json.</summary>
        public static Reply ColourCards(Request r)
        {
            if (!r.Path.EndsWith("/public/getMyColorCards")) return new Reply(404, "{\"code\":404,\"message\":\"Not Found\"}");
            string file = Servers.PathOf("colorcards", r.Query("cid") + ".json");
            var cards = File.Exists(file) ? JArray.Parse(File.ReadAllText(file)) : new JArray();
            return Reply.Json(new { code = 0, message = "", data = new { data = cards } });
        }

        /// <summary>Keeps the order sent in the form field data.</summary>
        public static Reply Intake(Request r)
        {
            if (r.Method != "POST" || r.Path != "/api/sendCcOrders") return new Reply(404, "{\"code\":404,\"message\":\"Not Found\"}");
            JObject order;
            try
            {
                order = JsonConvert.DeserializeObject(r.Field("data") ?? "") as JObject;
            }
            catch (JsonException)
            {
                order = null;
            }
            if (order == null) return Reply.Json(new { code = 422, message = "data 不是订单" });
            new Table("intake", "orders").Keep(new JObject { ["data"] = order });
            return Reply.Json(new { code = 0, message = "" });
        }
    }
}
