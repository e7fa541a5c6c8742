/*
 * Process-wide connection settings: the endpoint and storage URL fields read environment variables
 * once, at type initialization, and use fixed defaults when a variable is unset.
 */
namespace ZenroZa.Helpers
{
    public static class Constants
    {
        public static readonly string EndpointV2 = Environment.GetEnvironmentVariable("ZENROZA_ENDPOINT_V2") ?? "https://app-api.example";

        public static readonly string EndPoint = Environment.GetEnvironmentVariable("ZENROZA_ENDPOINT") ?? "https://api1.example";
        public static readonly string Storage = "samplestorage";
        /// <summary>
        /// Storage is declared above, so its initializer runs first and the default URL never
        /// embeds null.
        /// </summary>
        public static readonly string StorageUrl = Environment.GetEnvironmentVariable("ZENROZA_STORAGE_URL") ?? $"https://{Storage}.blob.core.windows.net";
        public static readonly string Port = "443";
        public static readonly string WebhookEndPoint = "api1.example";
        public static readonly string WebhookPath = "/v1/zenroza/webhook/";
        public static readonly bool HTTPSEnable = true;
    }
}
