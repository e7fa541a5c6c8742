/*
 * Fetches the server's current time from the servertime endpoint with the configured token, using
 * a RestClient created and disposed for this call. A null result is logged to Sentry at Info level
 * and returned as a Failure; exceptions from the request are not caught here.
 */
using ZenroZa.Models;
using ZenroZa.Helpers;
using RestSharp;
using Sentry;


namespace ZenroZa.Services
{
    public static class ServerTimeService
    {
        public static async Task<ResultService<DateTime>> GetServerTimeAsync()
        {
            using var client = new RestClient(Constants.EndPoint);

            var request = new RestRequest("v1/zenroza/servertime", RestSharp.Method.Get);
            request.AddHeader("AUTH-TOKEN", Services.ConfigService.Instance.Config.Token);

            var data = await client.GetAsync<ServerTimeModel>(request);

            if (data is not null)
            {
                return ResultService<DateTime>.Success(data.DateTime);
            }
            else
            {
                var message = "Falha na obtenção do horário do relógio atômico";
                SentrySdk.CaptureMessage(message, level: SentryLevel.Info);
                return ResultService<DateTime>.Failure(message);
            }
        }

    }
}
