namespace ZenroZa.Helpers
{
    public static class Constants
    {
        public const string EndpointV2 = "https://app-api.example";

        public static readonly string EndPoint = "https://api1.example";
        public static readonly string Storage = "samplestorage";
        public static readonly string Port = "443";
        public static readonly string WebhookEndPoint = "api1.example";
        public static readonly string WebhookPath = "/v1/zenroza/webhook/";
        public static readonly bool HTTPSEnable = true;
    }
}
