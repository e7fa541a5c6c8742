using Newtonsoft.Json;
using RestSharp;
using RestSharp.Authenticators;
using RestSharp.Authenticators.Digest;
using Sentry;
using System.Net;
using ZenroZa.Helpers;
using ZenroZa.Models;

namespace ZenroZa.Services
{
    /// <summary>
    /// Holds no fields of its own; the only shared state read is ConfigService.Instance.Config, and
    /// each method creates and disposes its own client.
    /// </summary>
    internal static class IntelbrasService
    {
        /// <summary>
        /// Returns the getSystemInfo body as raw, unparsed text, and the same body goes into the
        /// Failure message when the status is not 200.
        /// </summary>
        public static async Task<ResultService<string>> GetSystemInfoAsync(DeviceModel device)
        {
            string ip = DevicesService.GetDeviceIp(device);
            // Plain HTTP base path with digest authentication, the same pattern used by every
            // device method below.
            using var client = new RestClient(new RestClientOptions($"http://{ip}/cgi-bin")
            {
                Authenticator = new DigestAuthenticator(device.Username, device.Password)
            });

            // No Method is given, so RestSharp sends a GET.
            var request = new RestRequest("magicBox.cgi?action=getSystemInfo");
            var response = await client.ExecuteAsync(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return ResultService<string>.Success(response.Content!);
            }
            return ResultService<string>.Failure(response.Content!);
        }

        public static async Task<ResultService> SetCurrentTimeAsync(DeviceModel device, DateTime dateTime)
        {
            string ip = DevicesService.GetDeviceIp(device);
            using var client = new RestClient(new RestClientOptions($"http://{ip}/cgi-bin")
            {
                Authenticator = new DigestAuthenticator(device.Username, device.Password)
            });

            // The time is written as year-month-day then 24-hour hour:minute:second, using the
            // DateTime's own clock value, so the caller decides which time zone the device
            // receives.
            var request = new RestRequest($"global.cgi?action=setCurrentTime&time={dateTime:yyyy-MM-dd HH:mm:ss}");
            var response = await client.ExecuteAsync(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return ResultService.Success();
            }
            // Content is already a string, so ToString returns it unchanged, and a missing body
            // becomes an empty message.
            return ResultService.Failure(response.Content?.ToString() ?? "");
        }

        public static async Task<ResultService> SetOnlineAsync(DeviceModel device)
        {
            string ip = DevicesService.GetDeviceIp(device);
            var options = new RestClientOptions($"http://{ip}/cgi-bin")
            {
                Authenticator = new DigestAuthenticator(device.Username, device.Password)
            };

            // Both settings travel in one setConfig query, so a single 200 covers both. The
            // DeviceMode value is sent exactly as written.
            string endpoint = $"configManager.cgi?action=setConfig&Intelbras_ModeCfg.DeviceMode=1&Intelbras_ModeCfg.KeepAlive.Enable=false";

            using RestClient client = new(options);
            RestRequest request = new(endpoint, Method.Get);
            RestResponse response = await client.ExecuteAsync(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return ResultService.Success();
            }
            return ResultService.Failure(response.Content?.ToString() ?? "");
        }

        public static async Task<ResultService> SetModeAttendanceAsync(DeviceModel device)
        {
            string ip = DevicesService.GetDeviceIp(device);
            var options = new RestClientOptions($"http://{ip}/cgi-bin")
            {
                Authenticator = new DigestAuthenticator(device.Username, device.Password)
            };

            // Only the AccessControl entry at index 0 gets attendance mode enabled.
            string endpoint = $"configManager.cgi?action=setConfig&AccessControl[0].AttendanceMode.Enable=true";

            using RestClient client = new(options);
            RestRequest request = new(endpoint, Method.Get);
            RestResponse response = await client.ExecuteAsync(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return ResultService.Success();
            }
            return ResultService.Failure(response.Content?.ToString() ?? "");
        }

        public static async Task<ResultService> UpdateWebhookAsync(DeviceModel device)
        {
            string ip = DevicesService.GetDeviceIp(device);
            var options = new RestClientOptions($"http://{ip}/cgi-bin")
            {
                Authenticator = new DigestAuthenticator(device.Username, device.Password)
            };

            // Configures upload server slot 0 for picture pushes. The upload path is WebhookPath
            // followed by the config token, a slash and the DeviceID, so each device's pushes
            // arrive on a path unique to that device and token. The pieces are concatenated
            // straight into the query string.
            string endpoint = $"configManager.cgi?action=setConfig" +
                $"&PictureHttpUpload.Enable=true" +
                $"&PictureHttpUpload.UploadServerList[0].Address=" + Constants.WebhookEndPoint +
                $"&PictureHttpUpload.UploadServerList[0].Port=" + Constants.Port +
                $"&PictureHttpUpload.UploadServerList[0].Uploadpath=" + Constants.WebhookPath + $"{ConfigService.Instance.Config.Token}/{device.DeviceID}" +
                "&PictureHttpUpload.UploadServerList[0].HttpsEnable=true";

            using var client = new RestClient(options);
            var request = new RestRequest(endpoint, Method.Get);
            var response = await client.ExecuteAsync(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return ResultService.Success();
            }
            return ResultService.Failure(response.Content?.ToString() ?? "");
        }

        public static async Task<ResultService> DeleteAllUsersAsync(DeviceModel device)
        {
            // A device with HasAccessControl set skips the removeAll call and still reports
            // Success, so callers see the same result whether users were removed or not.
            if (device.HasAccessControl)
            {
                return ResultService.Success();
            }

            string ip = DevicesService.GetDeviceIp(device);
            using var client = new RestClient(new RestClientOptions($"http://{ip}/cgi-bin")
            {
                Authenticator = new DigestAuthenticator(device.Username, device.Password)
            });

            var request = new RestRequest($"AccessUser.cgi?action=removeAll");
            var response = await client.ExecuteAsync(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return ResultService.Success();
            }
            return ResultService.Failure(response.Content?.ToString() ?? "");
        }

        public static async Task<ResultService> DeleteUserAsync(DeviceModel device, int employeeID)
        {
            string ip = DevicesService.GetDeviceIp(device);
            using var client = new RestClient(new RestClientOptions($"http://{ip}/cgi-bin")
            {
                Authenticator = new DigestAuthenticator(device.Username, device.Password)
            });

            // Removes one user through the multi-remove action with a one-element list; employeeID
            // is used directly as the device UserID.
            var request = new RestRequest($"AccessUser.cgi?action=removeMulti&UserIDList[0]={employeeID}");
            var response = await client.ExecuteAsync(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return ResultService.Success();
            }
            return ResultService.Failure(response.Content?.ToString() ?? "");
        }

        public static async Task<ResultService> UpdateEmployeesAsync(DeviceModel device, UserListContainer userListContainer)
        {
            string ip = DevicesService.GetDeviceIp(device);
            using var client = new RestClient(new RestClientOptions($"http://{ip}/cgi-bin")
            {
                Authenticator = new DigestAuthenticator(device.Username, device.Password)
            });

            var request = new RestRequest("AccessUser.cgi?action=insertMulti", Method.Post);
            request.RequestFormat = DataFormat.Json;

            // The container is serialized with Newtonsoft first. Passing a string to AddJsonBody
            // sends it as already-formed JSON, so Newtonsoft's attribute-driven naming decides the
            // field names.
            string jsonString = JsonConvert.SerializeObject(userListContainer);
            request.AddJsonBody(jsonString);

            var response = await client.ExecuteAsync(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return ResultService.Success();
            }
            return ResultService.Failure(response.Content?.ToString() ?? "");
        }

        public static async Task<ResultService> DeleteReferencesAsync(DeviceModel device, int employeeID)
        {
            string ip = DevicesService.GetDeviceIp(device);
            using var client = new RestClient(new RestClientOptions($"http://{ip}/cgi-bin")
            {
                Authenticator = new DigestAuthenticator(device.Username, device.Password)
            });

            var request = new RestRequest($"FaceInfoManager.cgi?action=remove&UserID={employeeID}");
            // The typed call is used only for its status code; the deserialized Data is not read
            // here.
            var response = await client.ExecuteAsync<FaceInfoModel>(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return ResultService.Success();
            }
            return ResultService.Failure(response.Content?.ToString() ?? "");
        }

        public static async Task<ResultService<FaceInfoModel>> FindReferencesAsync(DeviceModel device, int employeeID)
        {
            string ip = DevicesService.GetDeviceIp(device);
            using var client = new RestClient(new RestClientOptions($"http://{ip}/cgi-bin")
            {
                Authenticator = new DigestAuthenticator(device.Username, device.Password)
            });

            var request = new RestRequest($"FaceInfoManager.cgi?action=startFind&Condition.UserID={employeeID}");
            // On 200 the result carries whatever RestSharp deserialized from the body into
            // FaceInfoModel.
            var response = await client.ExecuteAsync<FaceInfoModel>(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return ResultService<FaceInfoModel>.Success(response.Data!);
            }
            return ResultService<FaceInfoModel>.Failure(response.Content?.ToString() ?? "");
        }

        /// <summary>
        /// Runs in three steps: fetch the employee photo from storage through a local cache,
        /// convert it to base64, then post it to the device as a face reference. If the image step
        /// or the device call fails, the backend is told through UpdateReferenceAlert before the
        /// Failure is returned.
        /// </summary>
        public static async Task<ResultService> AddReferenceAsync(DeviceModel device, EmployeesModel employee)
        {
            string ip = DevicesService.GetDeviceIp(device);
            var options = new RestClientOptions($"http://{ip}/cgi-bin")
            {
                Authenticator = new DigestAuthenticator(device.Username, device.Password)
            };

            using var client = new RestClient(options);
            var request = new RestRequest("FaceInfoManager.cgi?action=add", Method.Post);
            request.RequestFormat = DataFormat.Json;

            // Builds the storage path from the company and employee. For example, EmployeeID 42
            // with Reference "a.jpg" gives
            // {StorageUrl}/img-{CompanyID}/avatars/employeeid-42/a.jpg.
            string imgRefUrl = $"{Constants.StorageUrl}/img-{ConfigService.Instance.Config.CompanyID}/" +
                $"avatars/employeeid-{employee.EmployeeID}/{employee.Reference}";

            // The cache folder sits under the application's startup directory and is handed to the
            // image helper along with the URL.
            var localApp = Path.Combine(Application.StartupPath, "cache");
            var result = await ImageServices.GetImageBase64CachedAsync(imgRefUrl, localApp);

            if (!result.IsSuccess)
            {
                // The alert's own result is discarded; the Failure returned includes the image URL
                // and the helper's error.
                await UpdateReferenceAlert(employee.EmployeeID, false);
                return ResultService.Failure("Erro add img: " + imgRefUrl + Environment.NewLine + result.ErrorMessage);
            }

            string devicePhotoData = result.Value!;

            // The body is hand-built in a verbatim interpolated string, where doubled quotes and
            // doubled braces become literal characters. EmployeeID 42 yields {"UserID":"42",
            // "Info":{ "PhotoData":[ "<base64>" ] }}, so UserID is sent as a JSON string. Base64
            // contains no quotes or backslashes, so the photo data embeds without escaping.
            string jsonBody = @$"{{""UserID"":""{employee.EmployeeID}"", ""Info"":{{  ""PhotoData"":[  ""{devicePhotoData}"" ] }}}}";
            request.AddJsonBody(jsonBody);
            var response = await client.ExecuteAsync(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return ResultService.Success();
            }

            // The body is captured before the alert call so the device's error text is what gets
            // returned.
            string errorMessage = response.Content?.ToString() ?? "";
            await UpdateReferenceAlert(employee.EmployeeID, false);
            return ResultService.Failure(errorMessage);
        }

        /// <summary>
        /// Posts EmployeeID and the flag to the backend with the AUTH-TOKEN header. IsSuccessful
        /// accepts any 2xx status, unlike the device calls, which require exactly 200. Every call
        /// in this class passes false.
        /// </summary>
        private static async Task<ResultService> UpdateReferenceAlert(int employeeID, bool updateSuccessful)
        {
            using var client = new RestClient(Constants.EndPoint);
            var request = new RestRequest($"v1/zenroza/UpdateReferenceAlert", Method.Post);
            Dictionary<string, object> body = new()
            {
                { "EmployeeID", employeeID },
                { "updateSuccessful", updateSuccessful },
            };

            request.AddJsonBody(body);
            request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token);

            var response = await client.ExecuteAsync(request);

            if (response.IsSuccessful)
            {
                return ResultService.Success();
            }
            else
            {
                return ResultService.Failure(response.Content?.ToString() ?? "");
            }
        }

        /// <summary>
        /// Parses getQuerySize text by splitting on '\n' and matching the case-sensitive prefixes
        /// "Size=" and "count="; a number missing from the text stays 0. int.Parse tolerates a
        /// trailing '\r', so "count=17\r" gives Count 17. A non-numeric value throws
        /// FormatException, and the count methods below do not catch it.
        /// </summary>
        private static QuerySizeModel StringToQuerySizeObject(string response)
        {
            string[] keyValuePairs = response.Split('\n');

            QuerySizeModel querySizeModel = new();

            foreach (string pair in keyValuePairs)
            {
                if (pair.StartsWith("Size="))
                {
                    querySizeModel.Size = int.Parse(pair.Substring("Size=".Length));
                }
                else if (pair.StartsWith("count="))
                {
                    querySizeModel.Count = int.Parse(pair.Substring("count=".Length));
                }
            }

            return querySizeModel;
        }

        /// <summary>
        /// Counts AccessUserInfo records through getQuerySize and returns the parsed Count, not
        /// Size.
        /// </summary>
        public static async Task<ResultService<int>> GetUsersCountAsync<T>(DeviceModel device)
        {
            string ip = DevicesService.GetDeviceIp(device);
            using RestClient client = new(new RestClientOptions($"http://{ip}/cgi-bin")
            {
                Authenticator = new DigestAuthenticator(device.Username, device.Password)
            });

            var request = new RestRequest($"recordFinder.cgi?action=getQuerySize&name=AccessUserInfo")
            {
                RequestFormat = DataFormat.Json
            };

            RestResponse response = await client.ExecuteAsync(request);

            // Parsing happens only when the status is 200 and a body exists; otherwise the body,
            // or an empty string, becomes the Failure message.
            if (response != null && response.StatusCode == HttpStatusCode.OK && response.Content != null)
            {
                var querySizeModel = StringToQuerySizeObject(response.Content);
                return ResultService<int>.Success(querySizeModel.Count);
            }

            return ResultService<int>.Failure(response?.Content?.ToString() ?? "");
        }

        /// <summary>
        /// Same flow as the user count, but queries FaceEigenValue records.
        /// </summary>
        public static async Task<ResultService<int>> GetFacesCountAsync<T>(DeviceModel device)
        {
            string ip = DevicesService.GetDeviceIp(device);
            using RestClient client = new(new RestClientOptions($"http://{ip}/cgi-bin")
            {
                Authenticator = new DigestAuthenticator(device.Username, device.Password)
            });

            var request = new RestRequest($"recordFinder.cgi?action=getQuerySize&name=FaceEigenValue")
            {
                RequestFormat = DataFormat.Json
            };

            RestResponse response = await client.ExecuteAsync(request);

            if (response != null && response.StatusCode == HttpStatusCode.OK && response.Content != null)
            {
                var querySizeModel = StringToQuerySizeObject(response.Content);
                return ResultService<int>.Success(querySizeModel.Count);
            }

            return ResultService<int>.Failure(response?.Content?.ToString() ?? "");
        }

        /// <summary>
        /// Mutates the passed attendance before sending it: DeviceID is overwritten from the
        /// device, and EventDateTime's Kind is set to Unspecified. The serialized timestamp
        /// therefore carries no UTC or local offset, and the clock value goes out unchanged. Any
        /// exception is reported to Sentry and returned as the Failure message instead of
        /// propagating.
        /// </summary>
        public static async Task<ResultService> AddEventAsync(AttendanceIntelbras attendance, DeviceModel device)
        {
            try
            {
                using var client = new RestClient(Constants.EndPoint);
                var request = new RestRequest($"v1/zenroza/AddAttendance", Method.Post);
                request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token!);
                attendance.DeviceID = device.DeviceID;
                attendance.EventDateTime = DateTime.SpecifyKind(attendance.EventDateTime, DateTimeKind.Unspecified);
                request.AddJsonBody(attendance);
                var response = await client.ExecuteAsync(request);

                if (response.IsSuccessful)
                {
                    return ResultService.Success();
                }
                // Non-2xx responses keep both the status code and the body in the message.
                return ResultService.Failure($"API Error: {response.StatusCode} - {response.Content}");
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                return ResultService.Failure(ex.Message);
            }
        }

        /// <summary>
        /// Fetches card/attendance records from the device for a time window given as Unix
        /// timestamps, then parses the key=value reply. Exceptions, including parsing errors, are
        /// sent to Sentry and returned as a prefixed Failure.
        /// </summary>
        public static async Task<ResultService<List<AttendanceIntelbras>>> GetEventsAsync(DeviceModel device, DateTime startTime, DateTime endTime)
        {
            try
            {
                // Convert times to Unix timestamps

                var startTimestamp = startTime.ToUnixTimestamp();
                var endTimestamp = endTime.ToUnixTimestamp();

                // Build API URL with time parameters
                var baseUrl = $"recordFinder.cgi?action=find&name=AccessControlCardRec&StartTime={startTimestamp}&EndTime={endTimestamp}";

                using var client = new RestClient(new RestClientOptions($"http://{DevicesService.GetDeviceIp(device)}/cgi-bin")
                {
                    Authenticator = new DigestAuthenticator(device.Username, device.Password)
                });

                var request = new RestRequest(baseUrl)
                {
                    RequestFormat = DataFormat.Json
                };

                var response = await client.ExecuteAsync(request);

                if (response != null && response.StatusCode == HttpStatusCode.OK && response.Content != null)
                {
                    return ResultService<List<AttendanceIntelbras>>.Success(ParseIntelbrasAttendances(response.Content));
                }

                return ResultService<List<AttendanceIntelbras>>.Failure(response?.Content?.ToString() ?? "");
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                return ResultService<List<AttendanceIntelbras>>.Failure($"Erro ao recuperar histórico de eventos: {ex.Message}");
            }
        }

        /// <summary>
        /// Parses the device's line-based record dump in order, not by record index. A
        /// ".CreateTime" key starts a new record, and the ".UserID" and ".URL" lines that follow
        /// fill the most recent one. This relies on CreateTime coming first for each record. A line
        /// that doesn't split into exactly two parts on '=' is ignored entirely, so a value
        /// containing '=' is dropped. A UserID that won't parse becomes 0. If a CreateTime won't
        /// parse, no record starts and the fields after it attach to the previous record.
        /// </summary>
        public static List<AttendanceIntelbras> ParseIntelbrasAttendances(string response)
        {
            var attendances = new List<AttendanceIntelbras>();

            // Divide the response into individual lines
            var lines = response.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            // Placeholder for the current attendance being constructed
            AttendanceIntelbras currentAttendance = null!;

            foreach (var line in lines)
            {
                var parts = line.Split('=');
                if (parts.Length == 2)
                {
                    var key = parts[0].Trim();
                    var value = parts[1].Trim();

                    // Look for keys related to attendance records
                    if (key.StartsWith("records["))
                    {
                        if (key.Contains(".CreateTime"))
                        {
                            // Start a new attendance record when CreateTime is encountered
                            if (long.TryParse(value, out long createTimeUnixTimestamp))
                            {
                                // Example: the lines records[0].CreateTime=<numeric>,
                                // records[0].UserID=42 and records[0].URL=/p.jpg produce one
                                // record with EmployeeID 42 and URL "/p.jpg".
                                currentAttendance = new AttendanceIntelbras
                                {
                                    EventDateTime = createTimeUnixTimestamp.FromUnixTimestamp()
                                };
                                attendances.Add(currentAttendance);
                            }
                        }
                        else if (key.Contains(".UserID") && currentAttendance != null)
                        {
                            // Set the EmployeeID for the current attendance record
                            currentAttendance.EmployeeID = int.TryParse(value, out int userId) ? userId : 0;
                        }
                        else if (key.Contains(".URL") && currentAttendance != null)
                        {
                            // Set the URL for the current attendance record
                            currentAttendance.URL = value;
                        }
                    }
                }
            }

            return attendances;
        }

        /// <summary>
        /// Downloads the file named by attendance.URL and hands the body text to the base64 helper.
        /// The status code is not checked, so any non-null body goes on to conversion. The
        /// conversion task is read through .Result, so this method waits synchronously for it.
        /// </summary>
        public static async Task<ResultService<string>> GetEventImage(DeviceModel device, AttendanceIntelbras attendance)
        {
            using var client = new RestClient(new RestClientOptions($"http://{DevicesService.GetDeviceIp(device)}/cgi-bin")
            {
                Authenticator = new DigestAuthenticator(device.Username, device.Password)
            });

            var request = new RestRequest($"FileManager.cgi?action=downloadFile&fileName=" + attendance.URL)
            {
                RequestFormat = DataFormat.Json
            };

            var response = await client.ExecuteAsync(request);

            if (response.Content == null)
            {
                return ResultService<string>.Failure(response.ErrorMessage!);
            }

            var result = ImageServices.GetImageBase64Async(response.Content);

            // A null Value from the helper is treated as failure, and its ErrorMessage is passed
            // through.
            if (result.Result.Value == null)
            {
                return ResultService<string>.Failure(result.Result.ErrorMessage!);
            }

            return ResultService<string>.Success(result.Result.Value!);
        }

        /// <summary>
        /// Holds both numbers from a getQuerySize reply; the two count methods read only Count.
        /// </summary>
        private class QuerySizeModel
        {
            public int Size { get; set; }

            public int Count { get; set; }
        }
    }
}
