/*
 * Fetches the pending employee changes for one device from the zenroza API and wraps them in a
 * ResultService. ExecuteAsync exposes the status code and raw content, so a 204 can be mapped to
 * an empty list and any non-success status to a failure. Exceptions go to Sentry and come back as
 * failures.
 */
using RestSharp;
using Sentry;
using ZenroZa.Models;
using System.Net;

namespace ZenroZa.Services
{
    /// <summary>
    /// Serviço responsável por operações relacionadas a funcionários
    /// </summary>
    public static class EmployeesService
    {
        /// <summary>
        /// Obtém lista de mudanças nos funcionários para um determinado dispositivo
        /// </summary>
        public static async Task<ResultService<List<EmployeeChangeModel>>> GetEmployeesChangesAsync(int deviceID)
        {
            try
            {
                using var client = new RestClient(Helpers.Constants.EndPoint);
                var request = new RestRequest($"v1/zenroza/EmployeeChanges/?deviceID={deviceID}", Method.Get);
                request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token);

                // ExecuteAsync hands back a response object on HTTP errors rather than throwing,
                // which lets the status be inspected below.
                var response = await client.ExecuteAsync<List<EmployeeChangeModel>>(request);

                if (response.IsSuccessful)
                {
                    // no-content: devolve lista vazia
                    if (response.StatusCode == HttpStatusCode.NoContent)
                    {
                        // A 204 has no body to deserialize. Returning an empty list lets callers
                        // iterate the result without a null check.
                        return ResultService<List<EmployeeChangeModel>>.Success([]);
                    }

                    return ResultService<List<EmployeeChangeModel>>.Success(response.Data);
                }

                // The failure message combines the status code and the raw response body.
                return ResultService<List<EmployeeChangeModel>>
                    .Failure($"API Error: {response.StatusCode} - {response.Content}");
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                return ResultService<List<EmployeeChangeModel>>.Failure(ex.Message);
            }
        }
    }
}
