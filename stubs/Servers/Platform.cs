// Stands in for the account and order platform (op-api.example and its test host,
// VirtualCCHelper.PhpApiWeb) and the register service that maps its accounts to ids
// (api-host.example:8001, test :8002). Written from the requests VirtualCCHelper builds and the
// classes that read the replies (PhpServer_Account, FC_Model_Base, Order_GetAll, Order_Add,
// FriendInfoData, FriendOrderInfoData, Render_Add, PHPSaveCCProfileResult, CC_GetUserData).
// Accounts are files in platform/accounts/ named by phone; a login answers the account's file (its
// password left out, so roles such as factory_register and account_agency_registers come from what
// the user puts in that file) and always as unpaid: the platform bills its accounts, and this
// stand-in bills none, so is_stoped is 1 for every account.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ServersStandIn
{
    static class Platform
    {
        static readonly Random random = new Random();

        static string AccountFile(string phone) => Servers.PathOf("platform", "accounts", phone + ".json");

        static JObject[] Accounts => Directory.Exists(Servers.PathOf("platform", "accounts"))
            ? Directory.GetFiles(Servers.PathOf("platform", "accounts"), "*.json").Select(f => JObject.Parse(File.ReadAllText(f))).ToArray()
            : new JObject[0];

        static JObject Account(string phone) => File.Exists(AccountFile(phone)) ? JObject.Parse(File.ReadAllText(AccountFile(phone))) : null;

        static Reply Done(object data = null) => Reply.Json(new { code = 0, message = "", data });

        /// <summary>The platform refuses with HTTP 200, a code and the reason.</summary>
        static Reply Refused(int code, string message) => Reply.Json(new { code, message, data = (object)null });

        public static Reply Answer(Request r)
        {
            string path = r.Path;
            if (r.Method == "GET" && path.StartsWith("/api/verify-code/")) return SendCode(path.Substring("/api/verify-code/".Length));
            if (r.Method == "POST" && path == "/api/account/register") return Register(r);
            if (r.Method == "POST" && path == "/api/account/login") return Login(r);
            if (r.Method == "GET" && path.StartsWith("/api/cc-profiles/qr-code/")) return Profile(path.Substring("/api/cc-profiles/qr-code/".Length));
            r.Headers.TryGetValue("ACCOUNT-API-TOKEN", out var token);
            var me = Accounts.FirstOrDefault(a => !string.IsNullOrEmpty(token) && (string)a["api_token"] == token);
            if (me == null) return new Reply(401, "{\"code\":401,\"message\":\"Unauthenticated.\"}");
            var orders = new Table("platform", "orders");
            string[] parts = path.Split('/');
            if (path == "/api/account/orders" && r.Method == "GET")
                return Done(orders.All.Where(o => (int)o["account_id"] == (int)me["id"]));
            if (path == "/api/account/orders" && r.Method == "POST")
                return Done(orders.Keep(new JObject { ["account_id"] = me["id"], ["detail"] = r.Field("detail"), ["created_at"] = Servers.Now, ["updated_at"] = Servers.Now }));
            if (parts.Length == 5 && path.StartsWith("/api/account/orders/") && int.TryParse(parts[4], out int id))
            {
                // An order is its owner's, and the sender's of an order sent to a friend.
                var order = orders.Find(id);
                if (order == null || ((int)order["account_id"] != (int)me["id"] && (int?)order["sender_id"] != (int)me["id"])) return Refused(404, "订单不存在");
                if (r.Method == "DELETE")
                {
                    orders.Delete(id);
                    return Done();
                }
                if (r.Method == "PATCH")
                {
                    order["detail"] = r.Query("detail") ?? r.Field("detail") ?? order["detail"];
                    order["updated_at"] = Servers.Now;
                    return Done(orders.Keep(order));
                }
            }
            if (path == "/api/account/friends" && r.Method == "GET")
                return Done(Accounts.Where(a => (int)a["id"] != (int)me["id"]).OrderBy(a => (int)a["id"]).Select(a => new { id = (int)a["id"], name = (string)a["name"] }));
            if (path == "/api/orders" && r.Method == "POST")
            {
                if (!int.TryParse(r.Field("account_id"), out int friend) || Accounts.All(a => (int)a["id"] != friend)) return Refused(422, "亲友不存在");
                return Done(orders.Keep(new JObject { ["account_id"] = friend, ["sender_id"] = me["id"], ["detail"] = r.Field("detail"), ["created_at"] = Servers.Now, ["updated_at"] = Servers.Now }));
            }
            if (path == "/api/account/temp-window-models" && r.Method == "POST")
            {
                new Table("platform", "temp-window-models").Keep(new JObject { ["account_id"] = me["id"], ["detail"] = r.Field("detail"), ["created_at"] = Servers.Now });
                return Done();
            }
            if (path == "/api/account/cc-profiles" && r.Method == "POST")
            {
                var profile = new JObject { ["account_id"] = me["id"], ["created_at"] = Servers.Now };
                foreach (var field in new[] { "map_guid", "oss_path", "server_ip", "server_name", "domain_id", "register_id" })
                    profile[field] = r.Field(field);
                var profiles = new Table("platform", "cc-profiles");
                profiles.Keep(profile);
                // The QR code carries the url; the scanner asks for what follows its last "=".
                profile["code"] = "CC" + ((int)profile["id"]).ToString("D4");
                profile["url"] = "http://" + r.Url.Host + "/cc-profiles?code=" + profile["code"];
                profiles.Keep(profile);
                return Done(new { id = (int)profile["id"], url = (string)profile["url"], map_guid = (string)profile["map_guid"] });
            }
            return new Reply(404, "{\"code\":404,\"message\":\"Not Found\"}");
        }

        /// <summary>Makes a code, keeps it for the phone and sends it: the SMS is printed.</summary>
        static Reply SendCode(string phone)
        {
            if (string.IsNullOrEmpty(phone)) return Refused(422, "手机号不能为空");
            string code = random.Next(1000, 10000).ToString();
            Directory.CreateDirectory(Servers.PathOf("platform", "codes"));
            File.WriteAllText(Servers.PathOf("platform", "codes", phone), code);
            Console.WriteLine("SMS to " + phone + ": 验证码 " + code);
            return Done();
        }

        static Reply Register(Request r)
        {
            string phone = r.Field("phone"), codeFile = Servers.PathOf("platform", "codes", phone ?? "");
            if (string.IsNullOrEmpty(phone) || string.IsNullOrEmpty(r.Field("password"))) return Refused(422, "手机号和密码不能为空");
            if (!File.Exists(codeFile) || File.ReadAllText(codeFile) != r.Field("verify_code")) return Refused(422, "验证码错误");
            if (Account(phone) != null) return Refused(422, "手机号已注册");
            File.Delete(codeFile);
            int id = Accounts.Select(a => (int)a["id"]).DefaultIfEmpty(0).Max() + 1;
            var account = new JObject
            {
                ["id"] = id,
                ["phone"] = phone,
                ["name"] = r.Field("name") ?? phone,
                ["password"] = r.Field("password"),
                ["api_token"] = Guid.NewGuid().ToString("N"),
                ["ucenter_id"] = id.ToString(),
                ["platform_roles_id"] = int.TryParse(r.Field("platform_roles_id"), out int role) ? role : (int?)null,
                ["open_ways_id"] = int.TryParse(r.Field("open_ways_id"), out int way) ? way : (int?)null,
                ["register_at"] = Servers.Now,
                ["factory_register"] = null,
                ["account_agency_registers"] = new JArray(),
            };
            Directory.CreateDirectory(Path.GetDirectoryName(AccountFile(phone)));
            File.WriteAllText(AccountFile(phone), account.ToString());
            return Done();
        }

        static Reply Login(Request r)
        {
            var account = Account(r.Field("phone") ?? "");
            if (account == null || (string)account["password"] != r.Field("password")) return Refused(1, "账号或密码错误");
            account.Remove("password");
            // The roles are the account file's; an account with none is a dealer of no factory.
            if (account["factory_register"] == null) account["factory_register"] = null;
            if (account["account_agency_registers"] == null) account["account_agency_registers"] = new JArray();
            account["is_stoped"] = 1;
            return Done(account);
        }

        static Reply Profile(string code)
        {
            var profile = new Table("platform", "cc-profiles").All.FirstOrDefault(p => (string)p["code"] == code);
            return profile == null ? Refused(404, "none")
                : Done(new { id = (int)profile["id"], url = (string)profile["url"], map_guid = (string)profile["map_guid"] });
        }

        /// <summary>The register service: the id of the account with the user-centre id.</summary>
        public static Reply GetUser(Request r)
        {
            if (r.Path != "/api/services/Register/User/GetUser") return new Reply(404, "{\"success\":false,\"error\":\"Not Found\"}");
            var account = Accounts.FirstOrDefault(a => (string)a["ucenter_id"] == r.Query("UCenterId"));
            if (account == null) return Reply.Json(new { success = false, error = "no user", result = (object)null });
            return Reply.Json(new { success = true, error = (string)null, result = new { Id = ((int)account["id"]).ToString(), username = (string)account["phone"], ucenter_id = (string)account["ucenter_id"] } });
        }

        /// <summary>The online counter: the number of accounts.</summary>
        public static Reply Online() =>
            Reply.Json(new { success = "true", code = 0, message = "", data = new[] { new { key = "Today_Login_Count", name = "在线人数", value = Accounts.Length.ToString() } } });
    }
}
