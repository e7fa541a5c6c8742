/*
 * Wraps the zenroza REST endpoints for devices and derives two per-device values. Each async
 * method creates its own RestClient on Helpers.Constants.EndPoint and sends a GET with the
 * configured token in the AUTH-TOKEN header. It wraps the outcome in a ResultService, so
 * exceptions are reported to Sentry and returned as failures instead of being thrown. The two
 * synchronous helpers turn a DeviceModel into a timezone offset in hours and an IP:port string.
 */
using RestSharp;
using Sentry;
using ZenroZa.Models;

namespace ZenroZa.Services
{
    /// <summary>
    /// Serviço responsável por operações relacionadas a dispositivos
    /// </summary>
    public static class DevicesService
    {
        /// <summary>
        /// Marca um dispositivo como sincronizado
        /// </summary>
        public static async Task<ResultService> SetDeviceSyncedAsync(int deviceID)
        {
            try
            {
                using var client = new RestClient(Helpers.Constants.EndPoint);
                var request = new RestRequest($"v1/zenroza/DeviceSynced/?deviceID={deviceID}");
                // The token is read from the config singleton on every call, so a changed token is
                // used by the next request without rebuilding anything.
                request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token);
                var response = await client.GetAsync(request);

                // Success is decided only by whether a response object came back. It carries no
                // payload, and the null case reports the request's string form as its message.
                return response != null
                    ? ResultService.Success()
                    : ResultService.Failure(request.ToString());
            }
            catch (Exception ex)
            {
                // Any exception, network errors included, is captured by Sentry and handed back as
                // a failure with its message.
                SentrySdk.CaptureException(ex);
                return ResultService.Failure(ex.Message);
            }
        }

        /// <summary>
        /// Obtém informações do grupo de dispositivos
        /// </summary>
        public static async Task<ResultService<DeviceGroupModel>> GetDeviceGroupAsync()
        {
            try
            {
                using var client = new RestClient(Helpers.Constants.EndPoint);
                var request = new RestRequest("v1/zenroza/tokenvalidation");
                request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token);
                // The generic GetAsync deserializes the body into DeviceGroupModel, and a null
                // result becomes a failure instead of a success holding null.
                var response = await client.GetAsync<DeviceGroupModel>(request);

                return response != null
                ? ResultService<DeviceGroupModel>.Success(response)
                    : ResultService<DeviceGroupModel>.Failure(request.ToString());
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                return ResultService<DeviceGroupModel>.Failure(ex.Message);
            }
        }

        /// <summary>
        /// Obtém lista de todos os dispositivos
        /// </summary>
        public static async Task<ResultService<List<DeviceModel>>> GetDevicesAsync()
        {
            try
            {
                using var client = new RestClient(Helpers.Constants.EndPoint);
                var request = new RestRequest("v1/zenroza/devices");
                request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token);
                var response = await client.GetAsync<List<DeviceModel>>(request);

                return response != null
                    ? ResultService<List<DeviceModel>>.Success(response)
                    : ResultService<List<DeviceModel>>.Failure(request.ToString());
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                return ResultService<List<DeviceModel>>.Failure(ex.Message);
            }
        }

        /// <summary>
        /// Obtém o ajuste de fuso horário do dispositivo
        /// </summary>
        public static ResultService<double> GetDeviceOffset(DeviceModel device)
        {
            try
            {
                // A missing offset falls back to "-03:00:00", which the TimeSpan branch below
                // turns into -3.0 hours.
                var offset = device.TimeZoneOffset ?? "-03:00:00";

                // Strings with a colon are parsed as a TimeSpan: "05:30" gives 5.5 hours. The
                // colon check keeps a bare number such as "3" away from TimeSpan.TryParse, which
                // would read it as 3 days.
                if (offset.Contains(":") && TimeSpan.TryParse(offset.Trim(), out var offsetTimeSpan))
                {
                    return ResultService<double>.Success(offsetTimeSpan.TotalHours);
                }

                // Plain numbers such as "-3" or "5.5" are taken directly as hours. The parse uses
                // the current culture, so the accepted decimal separator depends on it.
                if (double.TryParse(offset.Trim(), out var offsetDouble))
                {
                    return ResultService<double>.Success(offsetDouble);
                }

                // Reached when neither parse succeeds, for example with "abc".
                return ResultService<double>.Failure($"Erro ao recuperar fuso horário do dispositivo '{device.Title}'");
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                return ResultService<double>.Failure(ex.Message);
            }
        }

        /// <summary>
        /// Constrói o endereço IP/Porta do dispositivo
        /// </summary>
        public static string GetDeviceIp(DeviceModel device)
        {
            try
            {
                // A null device throws here, and unlike the other methods the exception is
                // rethrown after logging. With a port of 80 the result is the IP followed by
                // ":80"; without a port the IP is returned unchanged, null included.
                var ip = device.IP;

                if (device.Port.HasValue)
                    ip += $":{device.Port}";

                return ip;
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                throw;
            }
        }
    }
}
