using System.Reflection;
using Newtonsoft.Json.Linq;
using Xunit;
using ZenroZa.Helpers;
using ZenroZa.Models;
using ZenroZa.Services;

namespace ZenroZa.Tests
{
    public class DeviceTests
    {
        /// <summary>
        /// The test waits until btnTestDevices is enabled again, which marks the end of the run.
        /// Every device must log its serial number and its title with its port, and the logged user
        /// count is checked against device 2.
        /// </summary>
        [Fact]
        public void Testing_the_devices_shows_each_ones_system_info_and_counts()
        {
            TestHost.FreshConfig();
            Ui.Run(async ui =>
            {
                await ui.Loaded();
                ui.Click("btnTestDevices");
                await Ui.Until(() => ui.Control<Button>("btnTestDevices").Enabled);
                foreach (var device in TestHost.Devices.Values)
                {
                    Assert.Contains($"serialNumber={device.Device.SerialNumber}", ui.Log);
                    Assert.Contains($"{device.Device.Title} - 127.0.0.1:{device.Device.Port}", ui.Log);
                }
                Assert.Contains($"Quantidade de colaboradores cadastrados: {TestHost.Devices[2].Device.Users.Count}", ui.Log);
            });
        }

        [Fact]
        public async Task A_wrong_device_password_is_refused_by_digest_authentication()
        {
            TestHost.FreshConfig();
            var device = new DeviceModel { IP = "127.0.0.1", Port = 18101, Username = "admin", Password = "senha-errada" };
            Assert.False((await IntelbrasService.GetSystemInfoAsync(device)).IsSuccess);
            device.Password = TestHost.Devices[1].Device.Password;
            Assert.True((await IntelbrasService.GetSystemInfoAsync(device)).IsSuccess);
        }

        /// <summary>
        /// After one update run, device 1 holds employees 101 to 103 but faces only for 101 and
        /// 102. Its webhook path carries the token and device ID 1. Its clock is set within two
        /// minutes of UTC-3, while device 2's is set within two minutes of UTC-4. Each device's
        /// clock therefore follows that device's own offset.
        /// </summary>
        [Fact]
        public void Updating_the_devices_sends_time_webhook_employees_deletions_and_faces()
        {
            TestHost.FreshConfig();
            var recepcao = TestHost.Devices[1];
            var almoxarifado = TestHost.Devices[2];
            Ui.Run(async ui =>
            {
                await ui.Loaded();
                ui.Click("btnUpdateDevices");
                await Ui.Until(() => ui.Control<Button>("btnUpdateDevices").Enabled);
                Assert.Contains("Atualização finalizada", ui.Log);
                // One entry per seeded device in DevicesPanel.
                Assert.Equal(2, ui.Control<FlowLayoutPanel>("DevicesPanel").Controls.Count);
            });

            // never synced: cleared, then every employee of the device with its face
            Assert.Equal(new[] { "101", "102", "103" }, recepcao.Device.Users.Keys.OrderBy(k => k));
            Assert.Equal(new[] { "101", "102" }, recepcao.Faces.Keys.OrderBy(k => k));
            Assert.Equal($"/v1/zenroza/webhook/{TestHost.Token}/1", recepcao.Config["PictureHttpUpload.UploadServerList[0].Uploadpath"]);
            var deviceTime = DateTime.Parse(recepcao.CurrentTime);
            // The window of two minutes each way absorbs the time between setting the device clock
            // and reading it here.
            Assert.InRange((DateTime.UtcNow.AddHours(-3) - deviceTime).TotalMinutes, -2, 2);
            Assert.NotNull(recepcao.Device.LastSynced);

            // synced before: only the pending changes (103 removed, 104 registered with its face)
            Assert.Equal(new[] { "101", "104" }, almoxarifado.Device.Users.Keys.OrderBy(k => k));
            Assert.Equal(new[] { "104" }, almoxarifado.Faces.Keys);
            Assert.InRange((DateTime.UtcNow.AddHours(-4) - DateTime.Parse(almoxarifado.CurrentTime)).TotalMinutes, -2, 2);
        }

        [Fact]
        public void A_device_without_employees_gets_no_deletions_left_from_the_device_before()
        {
            TestHost.FreshConfig();
            var recepcao = TestHost.Devices[1];
            recepcao.Device.Users["103"] = "Carla Dias";
            Ui.Run(async ui =>
            {
                await ui.Loaded();
                // what the device synced before left to delete
                typeof(frmMain).GetField("employeesDelete", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(ui.Form, new List<EmployeeChangeModel> { new EmployeeChangeModel { EmployeeID = 103 } });
                // a device the cloud lists no employees for, at Recepção's address
                await ui.Call("UpdateDevice", new DeviceModel
                {
                    DeviceID = 99, Title = "Sem colaboradores", IP = "127.0.0.1", Port = recepcao.Device.Port,
                    Username = recepcao.Device.Username, Password = recepcao.Device.Password, LastSynced = DateTime.Now
                });
                Assert.Contains("Nenhum cadastro precisou ser excluído", ui.Log);
            });
            Assert.Contains("103", recepcao.Device.Users.Keys);
        }

        /// <summary>
        /// Offsets come back in hours. "-03:00:00" is read as a time span and gives -3. A missing
        /// offset also gives -3. "5.5" and "-3" are read as plain hours. Text that is neither form
        /// gives a failed result.
        /// </summary>
        [Fact]
        public void Device_offsets_are_read_as_time_spans_or_hours()
        {
            Assert.Equal(-3, DevicesService.GetDeviceOffset(new DeviceModel { TimeZoneOffset = "-03:00:00" }).Value);
            Assert.Equal(-3, DevicesService.GetDeviceOffset(new DeviceModel()).Value);
            Assert.Equal(5.5, DevicesService.GetDeviceOffset(new DeviceModel { TimeZoneOffset = "5.5" }).Value);
            Assert.Equal(-3, DevicesService.GetDeviceOffset(new DeviceModel { TimeZoneOffset = "-3" }).Value);
            Assert.False(DevicesService.GetDeviceOffset(new DeviceModel { TimeZoneOffset = "Brasília" }).IsSuccess);
        }

        /// <summary>
        /// The first click, with no device chosen, only logs a prompt. The picked range runs from
        /// 15:00 on the start day to 09:00 on the end day, yet the two events expected are at
        /// 12:00:45 on the start day and 17:31:09 on the end day. So the range compared is wider
        /// than the picked times. Both events must be posted in time order for employees 102 and
        /// 101, and both carry device ID 1.
        /// </summary>
        [Fact]
        public void Recovering_events_sends_only_the_records_in_the_date_range()
        {
            TestHost.FreshConfig();
            var before = TestHost.Cloud.Received("v1/zenroza/AddAttendance").Count;
            Ui.Run(async ui =>
            {
                await ui.Loaded();
                ui.Click("btnRecoverEvents");
                Assert.Contains("Selecione um dispositivo", ui.Log);

                ui.Control<ComboBox>("cboRecoverEventsFromDevice").SelectedIndex = 0;
                ui.Control<DateTimePicker>("dteStartDate").Value = new DateTime(2026, 12, 2, 15, 0, 0);
                ui.Control<DateTimePicker>("dteEndDate").Value = new DateTime(2026, 12, 5, 9, 0, 0);
                ui.Click("btnRecoverEvents");
                await Ui.Until(() => ui.Log.Contains("Eventos enviados"));
                Assert.Contains("Eventos enviados: 2 de 2", ui.Log);
            });

            var sent = TestHost.Cloud.Received("v1/zenroza/AddAttendance").Skip(before).Select(r => JObject.Parse(r.Body)).ToList();
            Assert.Equal(new[] { new DateTime(2026, 12, 2, 12, 0, 45), new DateTime(2026, 12, 5, 17, 31, 9) }, sent.Select(a => (DateTime)a.Get("EventDateTime")));
            Assert.Equal(new[] { 102, 101 }, sent.Select(a => (int)a.Get("EmployeeID")));
            Assert.All(sent, a => Assert.Equal(1, (int)a.Get("DeviceID")));
        }

        /// <summary>
        /// Record 0 is complete. Record 1 has a non-numeric CreateTime and must be dropped, which
        /// is why Single is used. The timestamp made by ToUnixTimestamp must parse back to the same
        /// wall-clock time, with no zone shift. The fixed number pins both helpers, so a change in
        /// either one's time-zone handling shows here.
        /// </summary>
        [Fact]
        public void Device_records_are_parsed_with_times_kept_as_local_device_time()
        {
            var createTime = new DateTime(2026, 12, 2, 12, 0, 45).ToUnixTimestamp();
            var response = $"found=2\r\nrecords[0].CardName=Ana\r\nrecords[0].CreateTime={createTime}\r\nrecords[0].UserID=102\r\n" +
                           "records[0].URL=/mnt/a.jpg\r\nrecords[1].CreateTime=x\r\n";

            var attendance = Assert.Single(IntelbrasService.ParseIntelbrasAttendances(response));
            Assert.Equal(new DateTime(2026, 12, 2, 12, 0, 45), attendance.EventDateTime);
            Assert.Equal(102, attendance.EmployeeID);
            Assert.Equal("/mnt/a.jpg", attendance.URL);
            Assert.Equal(1796212845, createTime);
            Assert.Equal(new DateTime(2026, 12, 2, 12, 0, 45), 1796212845L.FromUnixTimestamp());
        }
    }
}
