// Plain stand-in for an Intelbras face clock (a device is not rebuilt): HTTP Digest challenge and
// check with the device's username and password, and the CGI calls that IntelbrasService makes.
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace ZenroZa.Stubs
{
    public class DeviceStub : StubServer
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1);
        private readonly HashSet<string> nonces = new HashSet<string>();
        private readonly string realm;

        public DeviceStub(DeviceSeed device) : base(device.Port)
        {
            Device = device;
            realm = "Login to " + device.SerialNumber;
        }

        public DeviceSeed Device { get; }
        public Dictionary<string, string> Faces { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> Config { get; } = new Dictionary<string, string>();
        public string CurrentTime { get; private set; }

        protected override Reply Handle(ReceivedRequest request)
        {
            if (!Authorized(request))
            {
                var nonce = Guid.NewGuid().ToString("N");
                lock (nonces)
                    nonces.Add(nonce);
                var challenge = Reply.Text(401, "Unauthorized");
                challenge.Headers["WWW-Authenticate"] = $"Digest realm=\"{realm}\", qop=\"auth\", nonce=\"{nonce}\", opaque=\"{Guid.NewGuid():N}\"";
                return challenge;
            }

            var action = $"{request.Path.Split('/').Last()}:{(request.Query.TryGetValue("action", out var a) ? a : "")}";
            var users = Device.Users;
            lock (users)
            {
                switch (action)
                {
                    case "magicBox.cgi:getSystemInfo":
                        return Reply.Text(200, $"deviceType=SS 3532 MF W\r\nprocessor=ARM\r\nserialNumber={Device.SerialNumber}\r\nupdateSerial=SS3532MFW\r\n");
                    case "global.cgi:setCurrentTime":
                        CurrentTime = request.Query["time"];
                        return Reply.Text(200, "OK\r\n");
                    case "configManager.cgi:setConfig":
                        foreach (var setting in request.Query.Where(q => q.Key != "action"))
                            Config[setting.Key] = setting.Value;
                        return Reply.Text(200, "OK\r\n");
                    case "AccessUser.cgi:removeAll":
                        users.Clear();
                        return Reply.Text(200, "OK\r\n");
                    case "AccessUser.cgi:removeMulti":
                        foreach (var userID in request.Query.Where(q => q.Key.StartsWith("UserIDList[")))
                            users.Remove(userID.Value);
                        return Reply.Text(200, "OK\r\n");
                    case "AccessUser.cgi:insertMulti":
                        foreach (var user in JObject.Parse(request.Body)["UserList"])
                            users[(string)user["UserID"]] = (string)user["UserName"];
                        return Reply.Text(200, "OK\r\n");
                    case "FaceInfoManager.cgi:remove":
                        Faces.Remove(request.Query["UserID"]);
                        return Reply.Text(200, "OK\r\n");
                    case "FaceInfoManager.cgi:add":
                        var face = JObject.Parse(request.Body);
                        var photo = (string)face["Info"]["PhotoData"][0];
                        if (string.IsNullOrEmpty(photo))
                            return Reply.Text(400, "Error\r\n");
                        Faces[(string)face["UserID"]] = photo;
                        return Reply.Text(200, "OK\r\n");
                    case "recordFinder.cgi:getQuerySize":
                        var count = request.Query["name"] == "FaceEigenValue" ? Faces.Count : users.Count;
                        return Reply.Text(200, $"count={count}\r\n");
                    case "recordFinder.cgi:find":
                        return Records(long.Parse(request.Query["StartTime"]), long.Parse(request.Query["EndTime"]));
                }
            }
            return Reply.Text(400, "Error\r\nBad Request!\r\n");
        }

        private Reply Records(long start, long end)
        {
            var records = Device.Records
                .Select(r => new { r, time = (long)(r.CreateTime - UnixEpoch).TotalSeconds })
                .Where(r => r.time >= start && r.time <= end)
                .ToList();
            var text = new StringBuilder($"found={records.Count}\r\n");
            for (int i = 0; i < records.Count; i++)
                text.Append($"records[{i}].CreateTime={records[i].time}\r\nrecords[{i}].UserID={records[i].r.UserID}\r\nrecords[{i}].URL={records[i].r.URL}\r\n");
            return Reply.Text(200, text.ToString());
        }

        private bool Authorized(ReceivedRequest request)
        {
            var header = request.Header("Authorization");
            if (header == null || !header.StartsWith("Digest "))
                return false;

            var fields = Regex.Matches(header, @"(\w+)=(?:""([^""]*)""|([^,\s]*))").Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value);
            lock (nonces)
                if (!fields.TryGetValue("nonce", out var nonce) || !nonces.Contains(nonce))
                    return false;
            if (fields["username"] != Device.Username || fields["realm"] != realm)
                return false;

            var ha1 = Md5($"{Device.Username}:{realm}:{Device.Password}");
            var ha2 = Md5($"{request.Method}:{fields["uri"]}");
            var expected = fields.ContainsKey("qop")
                ? Md5($"{ha1}:{fields["nonce"]}:{fields["nc"]}:{fields["cnonce"]}:{fields["qop"]}:{ha2}")
                : Md5($"{ha1}:{fields["nonce"]}:{ha2}");
            return fields["response"] == expected;
        }

        private static string Md5(string value)
        {
            using var md5 = MD5.Create();
            return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(value)).Select(b => b.ToString("x2")));
        }
    }
}
