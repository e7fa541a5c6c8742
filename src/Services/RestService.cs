/*
 * Wraps HTTP calls in static helpers that share one RestClient. Each method builds a RestRequest,
 * adds the AUTH-TOKEN header from ConfigService.Instance.Config.Token when asked, runs the request
 * and turns the outcome into a ResultService or ResultService<T> instead of throwing on request
 * failures. Success depends on the response's IsSuccessful flag, and most typed variants also need
 * deserialized data. Except in DeleteAsync, the header is added before the try block, so an
 * exception while reading the configuration reaches the caller. PostAsync and the form-data
 * PostFileAsync send DateTime values differently, so the choice of method changes the clock value
 * the server receives.
 */
using System;
using RestSharp;
using ZenroZa.Models;
using System.Net.Http;
using System.IO;
using System.Reflection;

namespace ZenroZa.Services
{
    /// <summary>
    /// Holds no state apart from the shared client. Every call reads the token at the moment it is
    /// made, so a changed token is used by the next request.
    /// </summary>
    public static class RestService
    {

        /// <summary>
        /// Created without a base address and shared by every method. Each endpoint argument is
        /// therefore used on its own as the request URL and must be absolute.
        /// </summary>
        private static readonly RestClient _client = new();


        /// <summary>
        /// Deleta transação que falhou
        /// </summary>
        /// <param name="endpoint"></param>
        /// <returns></returns>
        public static async Task<ResultService> DeleteAsync(string endpoint)
        {
            // Here the header is added inside the try, so a failure while reading the token also
            // comes back as a Failure.
            try
            {
                var request = new RestRequest(endpoint, Method.Delete);

                request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token);

                var response = await _client.ExecuteAsync(request);
                if (response != null)
                {
                    if (response.IsSuccessful)
                    {
                        return ResultService.Success();
                    }
                    else
                    {
                        // The response body is preferred over RestSharp's message. A 404 whose
                        // body is "not found" yields that text, while a connection error with an
                        // empty body yields the error message instead.
                        return ResultService.Failure(
                            !string.IsNullOrWhiteSpace(response.Content)
                                ? response.Content
                                : response.ErrorMessage
                        );
                    }

                }
                else
                {
                    return ResultService.Failure("error not identified");
                }
            }
            catch (HttpRequestException ex)
            {
                return ResultService.Failure($"HTTP error: {ex.Message}");
            }
            catch (TaskCanceledException)
            {
                return ResultService.Failure("Request timed out.");
            }
            catch (Exception ex)
            {
                return ResultService.Failure($"Unexpected error: {ex.Message}");
            }
        }
        
        /// <summary>
        /// GET que retorna valor
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="endpoint"></param>
        /// <param name="useToken"></param>
        /// <returns></returns>
        public static async Task<ResultService<T>> GetAsync<T>(string endpoint, bool useToken = true)
            where T : new()
        {
            var request = new RestRequest(endpoint, Method.Get);
            if (useToken)
            {
                request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token);
            }

            try
            {
                var response = await _client.ExecuteAsync<T>(request);
                if (response != null)
                {
                    // Both conditions are needed. A 200 whose body is empty or cannot be
                    // deserialized into T leaves Data null and is reported as "Error: OK, Message:
                    // ..." with whatever message RestSharp recorded.
                    if (response.IsSuccessful && response.Data != null)
                    {
                        return ResultService<T>.Success(response.Data);
                    }
                    else
                    {
                        return ResultService<T>.Failure($"Error: {response.StatusCode}, Message: {response.ErrorMessage}");
                    }
                }
                else
                {
                    return ResultService<T>.Failure("error not identified");
                }
            }
            catch (HttpRequestException ex)
            {
                return ResultService<T>.Failure($"HTTP error: {ex.Message}");
            }
            catch (TaskCanceledException)
            {
                return ResultService<T>.Failure("Request timed out.");
            }
            catch (Exception ex)
            {
                return ResultService<T>.Failure($"Unexpected error: {ex.Message}");
            }
        }

        /// <summary>
        /// GET que retorna resultado de sucesso
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="useToken"></param>
        /// <returns></returns>
        public static async Task<ResultService> GetAsync(string endpoint, bool useToken = true)
        {
            var request = new RestRequest(endpoint, Method.Get);
            
            if (useToken)
            {
                request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token);
            }

            try
            {
                var response = await _client.ExecuteAsync(request);
                if (response != null)
                {
                    // Only the status matters here. The body is not read into the result and is
                    // not used in the failure text, which carries just the status code and
                    // RestSharp's error message.
                    if (response.IsSuccessful)
                    {
                        return ResultService.Success();
                    }
                    else
                    {
                        return ResultService.Failure($"Error: {response.StatusCode}, Message: {response.ErrorMessage}");
                    }
                }
                else
                {
                    return ResultService.Failure("error not identified");
                }
            }
            catch (HttpRequestException ex)
            {
                return ResultService.Failure($"HTTP error: {ex.Message}");
            }
            catch (TaskCanceledException)
            {
                return ResultService.Failure("Request timed out.");
            }
            catch (Exception ex)
            {
                return ResultService.Failure($"Unexpected error: {ex.Message}");
            }
        }

        /// <summary>
        /// POST com envio e recebimento de retorno
        /// </summary>
        /// <typeparam name="TRequest"></typeparam>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="data"></param>
        /// <param name="endpoint"></param>
        /// <param name="filePath"></param>
        /// <param name="contentType"></param>
        /// <param name="useToken"></param>
        /// <returns></returns>
        public static async Task<ResultService<TResult>> PostReturnAsync<TRequest, TResult>(
            TRequest data,
            string endpoint,
            string? filePath = null,
            string contentType = "image/jpeg",
            bool useToken = true)
            where TRequest : class
            where TResult : class
        {
            var request = new RestRequest(endpoint, Method.Post);
            if (useToken)
            {
                request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token);
            }

            try
            {
                // Adiciona o JSON no body
                if (data != null)
                {
                    request.AddJsonBody(data);
                }

                // Adiciona arquivo, se existir
                if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                {
                    // No error is reported when the file is absent; the request simply goes out
                    // with the JSON body alone.
                    request.AddFile("file", filePath, contentType);
                }

                // Executa a requisição
                var response = await _client.ExecuteAsync<TResult>(request);

                if (response != null)
                {
                    if (response.IsSuccessful && response.Data != null)
                    {
                        return ResultService<TResult>.Success(response.Data);
                    }
                    else
                    {
                        return ResultService<TResult>.Failure(
                            $"Error: {response.StatusCode}, Message: {response.ErrorMessage}");
                    }
                }
                else
                {
                    return ResultService<TResult>.Failure("error not identified");
                }
            }
            catch (HttpRequestException ex)
            {
                return ResultService<TResult>.Failure($"HTTP error: {ex.Message}");
            }
            catch (TaskCanceledException)
            {
                return ResultService<TResult>.Failure("Request timed out.");
            }
            catch (Exception ex)
            {
                return ResultService<TResult>.Failure($"Unexpected error: {ex.Message}");
            }
        }

        /// <summary>
        /// Aqui envia nomente o arquivo de imagem ou mensagem de erro
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="filePath"></param>
        /// <param name="endpoint"></param>
        /// <param name="contentType"></param>
        /// <param name="useToken"></param>
        /// <returns></returns>
        public static async Task<ResultService<T>> PostFileAsync<T>(
            string filePath,
            string endpoint,
            string contentType = "image/jpeg",
            bool useToken = true)
        {
            var request = new RestRequest(endpoint, Method.Post);
            if (useToken)
            {
                request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token);
            }

            try
            {
                // Unlike PostReturnAsync, the path is not checked first, and every exception that
                // escapes is reported under the single "Unexpected error" prefix.
                request.AddFile("file", filePath, contentType);

                var response = await _client.ExecuteAsync<T>(request);
                if (response != null)
                {
                    if (response.IsSuccessful)
                    {
                        // When T is ResultService, the body is not needed. default(T) for that
                        // class is null, so the caller gets IsSuccess true with a null Value.
                        if (typeof(T) == typeof(ResultService))
                        {
                            var ok = default(T);
                            return ResultService<T>.Success(ok!);
                        }
                        else
                        {
                            // For any other T, a success status without deserialized data is still
                            // a Failure with "No data returned.".
                            return response.Data != null
                            ? ResultService<T>.Success(response.Data)
                            : ResultService<T>.Failure("No data returned.");
                        }
                        
                    }
                    else
                    {
                        return ResultService<T>.Failure($"Error: {response.StatusCode}, Message: {response.ErrorMessage}");
                    }
                }
                else
                {
                    return ResultService<T>.Failure("Error not identified");
                }

            }
            catch (Exception ex)
            {
                return ResultService<T>.Failure($"Unexpected error: {ex.Message}");
            }
        }

        public static async Task<ResultService> UploadAttendanceImageAsync(string filePath, int employeeID, string endpoint)
        {

            // The token is always sent here, and EmployeeID travels as a request parameter next to
            // the image part.
            var request = new RestRequest(endpoint, Method.Post);
            request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token);
            request.AddParameter("EmployeeID", employeeID);
            request.AddFile("file", filePath, "image/jpeg");

            try
            {
                var response = await _client.ExecuteAsync(request);
                // On failure, the message joins the status code and the raw body.
                return response.IsSuccessful
                    ? ResultService.Success()
                    : ResultService.Failure($"Erro: {response.StatusCode}, {response.Content}");

            }
            catch (Exception ex)
            {
                return ResultService.Failure($"Erro inesperado: {ex.Message}");
            }
        }

        /// <summary>
        /// POST — apenas JSON (sem arquivo)
        /// Ex.: chamada soap para RestApi
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <param name="endpoint"></param>
        /// <param name="useToken"></param>
        /// <returns></returns>
        public static async Task<ResultService> PostAsync<T>(T data, string endpoint, bool useToken = true)
            where T : class
        {
            var request = new RestRequest(endpoint, Method.Post);

            if (useToken)
                request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token);

            try
            {

                
                // The body is serialized here rather than by RestSharp. This makes property names
                // camelCase and sends DateTime values through UnspecifiedDateTimeConverter, which
                // keeps the clock time as given with no zone suffix.
                var options = new System.Text.Json.JsonSerializerOptions
                {
                    PropertyNamingPolicy = System.Text.Json.JsonNamingPolicy.CamelCase,
                    Converters = { new UnspecifiedDateTimeConverter() }
                };
                
                string jsonBody = System.Text.Json.JsonSerializer.Serialize(data, options);

                // Adding the string as a RequestBody parameter named with the content type sends
                // it unchanged with that content type.
                request.AddParameter("application/json", jsonBody, ParameterType.RequestBody);

                // The response is requested as T, the same type as the payload, but afterwards
                // only IsSuccessful and the raw content are used.
                var response = await _client.ExecuteAsync<T>(request);

                if (response != null)
                {
                    if (response.IsSuccessful)
                    {
                        return ResultService.Success();
                    }
                    else
                    {
                        return ResultService.Failure(
                            !string.IsNullOrWhiteSpace(response.Content)
                                ? response.Content
                                : response.ErrorMessage
                        );
                    }

                }
                else
                {
                    return ResultService.Failure("error not identified");
                }
            }
            catch (HttpRequestException ex)
            {
                return ResultService.Failure($"HTTP error: {ex.Message}");
            }
            catch (TaskCanceledException)
            {
                return ResultService.Failure("Request timed out.");
            }
            catch (Exception ex)
            {
                return ResultService.Failure($"Unexpected error: {ex.Message}");
            }
        }
        /// <summary>
        /// força o comportamento para unspecifield
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="input"></param>
        /// <returns></returns>
        public static T ForceUnspecifiedDateTimes<T>(T input)
        {
            // typeof(T) is the declared type argument, so properties that exist only on a derived
            // runtime type are not visited. Only properties typed exactly as DateTime change, not
            // DateTime?.
            foreach (var prop in typeof(T).GetProperties())
            {
                if (prop.PropertyType == typeof(DateTime))
                {
                    var value = (DateTime)prop.GetValue(input)!;
                    var newValue = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
                    // The object passed in is changed in place and the same reference is returned,
                    // so for a class the caller's instance is altered.
                    prop.SetValue(input, newValue);
                }
            }
            return input;
        }
        /// <summary>
        /// Both Read and Write relabel the value as Unspecified without shifting the clock time, so
        /// a DateTime is written as it stands whatever its Kind.
        /// </summary>
        public class UnspecifiedDateTimeConverter : System.Text.Json.Serialization.JsonConverter<DateTime>
        {
            public override DateTime Read(
                ref System.Text.Json.Utf8JsonReader reader,
                Type typeToConvert,
                System.Text.Json.JsonSerializerOptions options)
            {
                var dt = reader.GetDateTime();
                return DateTime.SpecifyKind(dt, DateTimeKind.Unspecified);
            }

            public override void Write(
                System.Text.Json.Utf8JsonWriter writer,
                DateTime value,
                System.Text.Json.JsonSerializerOptions options)
            {
                // força ISO 8601 sem Z e sem converter para UTC
                var unspecified = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
                // The format drops fractional seconds and any offset. For example, 14:30:15.750
                // with Kind Utc is written with the time part 14:30:15 and no Z.
                writer.WriteStringValue(unspecified.ToString("yyyy-MM-ddTHH:mm:ss"));
            }
        }

        /// <summary>
        /// POST — JSON + Arquivo
        /// Ex.: enviar JSON e uma imagem
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <param name="endpoint"></param>
        /// <param name="filePath"></param>
        /// <param name="contentType"></param>
        /// <param name="useToken"></param>
        /// <returns></returns>
        public static async Task<ResultService> PostFileAsync<T>(
            T data,
            string endpoint,
            string filePath = "",
            string contentType = "image/jpeg",
            bool useToken = true)
            where T : class
        {
            var request = new RestRequest(endpoint, Method.Post);

            if (useToken)
                request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token);

            try
            {

                // Each non-null public property becomes a form parameter named exactly like the
                // property. Names therefore keep their original case, unlike the camelCase JSON
                // that PostAsync sends.
                foreach (var prop in typeof(T).GetProperties())
                {
                    var value = prop.GetValue(data);
                    if (value != null)
                    {
                        string valueToSend;
                        if (value is DateTime dt)
                        {
                            // ToUniversalTime treats Unspecified values as local. On a machine at
                            // UTC-3, 09:00 Unspecified is sent as 12:00:00Z, while PostAsync would
                            // send 09:00.
                            valueToSend = dt.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ");
                        }
                        else if (value is DateTimeOffset dto)
                        {
                            valueToSend = dto.UtcDateTime.ToString("yyyy-MM-ddTHH:mm:ssZ");
                        }
                        else
                        {
                            // Other values use their own ToString. For decimals this follows the
                            // current culture, and booleans come out as "True" or "False".
                            valueToSend = value.ToString()!;
                        }
                        request.AddParameter(prop.Name, valueToSend);
                    }
                }

                if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                {
                    request.AddFile("file", filePath, contentType);
                }

                var response = await _client.ExecuteAsync(request);
                if (response != null)
                {
                    if (response.IsSuccessful)
                    {
                        return ResultService.Success();
                    }
                    else
                    {
                        // The failure text is the raw body passed through
                        // StringHelpers.RemoveQuotation; RestSharp's error message is not used
                        // here.
                        return ResultService.Failure(Helpers.StringHelpers.RemoveQuotation(response.Content));
                    }
                }
                else
                {
                    return ResultService.Failure("error not identified");
                }
            }
            catch (Exception ex)
            {
                return ResultService.Failure($"Unexpected error: {ex.Message}");
            }
        }

    }
}
