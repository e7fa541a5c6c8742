// Stand-in for the TWO/Zentrix cloud: both APIs (v1/zenroza/ and api/zenroza/), the blob storage of
// reference photos and the update feed, on one port. State comes from the seed and lives in memory.
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Text.RegularExpressions;

namespace ZenroZa.Stubs
{
    public class CloudStub : StubServer
    {
        private const string Boundary = "zenroza-afd";
        private readonly Seed seed;

        public CloudStub(Seed seed, int port) : base(port)
        {
            this.seed = seed;
        }

        protected override Reply Handle(ReceivedRequest request)
        {
            var path = request.Path.Trim('/').ToLowerInvariant();

            if (path == "_received")
                return Reply.Json(AllReceived());
            if (path == "update/latest.json")
                return Reply.Json(seed.Update);

            var blob = Regex.Match(path, @"^img-(\d+)/avatars/employeeid-(\d+)/(.+)$");
            if (blob.Success)
                return Photo(int.Parse(blob.Groups[1].Value), int.Parse(blob.Groups[2].Value), request.Path.Split('/').Last());

            var group = seed.DeviceGroups.FirstOrDefault(g => g.Token == request.Header("AUTH-TOKEN"));
            if (group == null)
                return Reply.Text(401, "Token inválido");

            var devices = seed.Devices.Where(d => d.DeviceGroupID == group.DeviceGroupID).ToList();
            var device = request.Query.TryGetValue("deviceID", out var deviceID) ? devices.FirstOrDefault(d => d.DeviceID.ToString() == deviceID) : null;

            switch (path)
            {
                case "v1/zenroza/tokenvalidation":
                    return Reply.Json(group);
                case "v1/zenroza/devices":
                    return Reply.Json(devices.Select(d => new
                    {
                        d.DeviceID, d.Title, d.IP, d.Port, d.Username, d.Password, d.TimeZone, d.TimeZoneOffset, d.LastSynced,
                        Active = true, TWDeviceManufacturerID = 1
                    }));
                case "v1/zenroza/servertime":
                    return Reply.Json(new { DateTime = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss") });
                case "v1/zenroza/devicesynced":
                    if (device == null)
                        return Reply.Text(404, "Dispositivo não encontrado");
                    device.LastSynced = DateTime.Now;
                    lock (seed.EmployeeChanges)
                        seed.EmployeeChanges.RemoveAll(c => c.DeviceID == device.DeviceID);
                    return Reply.Json(true);
                case "v1/zenroza/employeechanges":
                    if (device == null)
                        return Reply.Text(404, "Dispositivo não encontrado");
                    lock (seed.EmployeeChanges)
                    {
                        var changes = seed.EmployeeChanges.Where(c => c.DeviceID == device.DeviceID).ToList();
                        return changes.Count == 0 ? new Reply { Status = 204 } : Reply.Json(changes);
                    }
                case "v1/zenroza/employers":
                    return Reply.Json(seed.Employers.Where(e => e.CompanyID == group.CompanyID).Select(e => new
                    {
                        e.EmployerID, e.EmployerName, e.EmployerAlias, e.VAT, e.VATFormated, e.EmployerCode
                    }));
                case "v1/zenroza/downloadafd":
                    return Afd(group, request);
                case "v1/zenroza/uploademployee":
                case "v1/zenroza/uploadafd":
                    return request.Body.Contains("filename=") ? Reply.Json(true) : Reply.Text(400, "Arquivo não enviado");
                case "v1/zenroza/updatereferencealert":
                case "v1/zenroza/addattendance":
                case "api/zenroza/dbafd":
                case "api/zenroza/dbemployee":
                case "api/zenroza/dbjustifation":
                case "api/zenroza/savereference":
                    return request.Method == "POST" && request.Body.Length > 0 ? Reply.Json(true) : Reply.Text(400, "Corpo vazio");
            }

            var employeesDevice = Regex.Match(path, @"^v1/zenroza/employeesdevice/(\d+)$");
            if (employeesDevice.Success && devices.Any(d => d.DeviceID.ToString() == employeesDevice.Groups[1].Value))
                return Reply.Json(seed.Employees.Where(e => e.DeviceIDs.Contains(int.Parse(employeesDevice.Groups[1].Value))).Select(e => new
                {
                    e.EmployeeID, e.FullName, e.PersonalDocument, e.Enable, e.Reference
                }));

            return Reply.Text(404, "Não encontrado");
        }

        private Reply Afd(GroupSeed group, ReceivedRequest request)
        {
            var employer = seed.Employers.FirstOrDefault(e => e.CompanyID == group.CompanyID && request.Query.TryGetValue("employerid", out var id) && e.EmployerID.ToString() == id);
            if (employer == null)
                return Reply.Text(404, "Empregador não encontrado");

            var nsr = request.Query.TryGetValue("nsr", out var value) ? int.Parse(value) : 0;
            var lines = employer.AfdLines.Where(l => int.Parse(l.Substring(0, 9)) > nsr).ToList();
            var lastNsr = lines.Count == 0 ? nsr : lines.Max(l => int.Parse(l.Substring(0, 9)));

            var body = new StringBuilder();
            body.Append($"--{Boundary}\r\nContent-Type: application/json\r\n\r\n{{\"RowsCount\":{lines.Count},\"LastNSR\":{lastNsr}}}\r\n");
            if (lines.Count > 0)
                body.Append($"--{Boundary}\r\nContent-Type: text/plain\r\nContent-Disposition: attachment; filename=\"AFD_{employer.VAT}_{lastNsr:D9}.txt\"\r\n\r\n")
                    .Append(string.Join("\r\n", lines)).Append("\r\n");
            body.Append($"--{Boundary}--\r\n");

            return new Reply { ContentType = $"multipart/mixed; boundary={Boundary}", Body = Encoding.UTF8.GetBytes(body.ToString()) };
        }

        private Reply Photo(int companyID, int employeeID, string reference)
        {
            var known = seed.DeviceGroups.Any(g => g.CompanyID == companyID)
                && seed.Employees.Any(e => e.EmployeeID == employeeID && e.Reference == reference);
            if (!known)
                return Reply.Text(404, "BlobNotFound");

            using var bitmap = new Bitmap(120, 160);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.FromArgb(employeeID * 37 % 256, 180, 200));
                graphics.FillEllipse(Brushes.Bisque, 30, 30, 60, 80);
            }
            using var stream = new MemoryStream();
            bitmap.Save(stream, ImageFormat.Jpeg);
            return new Reply { ContentType = "image/jpeg", Body = stream.ToArray() };
        }
    }
}
