// Stand-in for the package RestSharp.Authenticators.Digest, which is not served here.
// Real HTTP Digest authentication (RFC 2617, MD5, qop=auth): the challenge is read from the
// WWW-Authenticate header of an unauthenticated try of the same request, then answered.
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace RestSharp.Authenticators.Digest
{
    public class DigestAuthenticator : IAuthenticator
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly string username;
        private readonly string password;

        public DigestAuthenticator(string username, string password)
        {
            this.username = username;
            this.password = password;
        }

        public async ValueTask Authenticate(IRestClient client, RestRequest request, CancellationToken cancellationToken)
        {
            var uri = client.BuildUri(request);
            var method = request.Method.ToString().ToUpperInvariant();
            using var challenge = await Http.SendAsync(new HttpRequestMessage(new HttpMethod(method), uri), cancellationToken);
            var header = challenge.Headers.WwwAuthenticate.FirstOrDefault(h => h.Scheme == "Digest");
            if (header == null)
                return;

            var fields = Regex.Matches(header.Parameter, @"(\w+)=(?:""([^""]*)""|([^,\s]*))").Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value);
            var realm = fields["realm"];
            var nonce = fields["nonce"];
            var path = uri.PathAndQuery;
            var ha1 = Md5($"{username}:{realm}:{password}");
            var ha2 = Md5($"{method}:{path}");

            var authorization = $"Digest username=\"{username}\", realm=\"{realm}\", nonce=\"{nonce}\", uri=\"{path}\"";
            if (fields.ContainsKey("qop"))
            {
                var cnonce = Guid.NewGuid().ToString("N");
                authorization += $", qop=auth, nc=00000001, cnonce=\"{cnonce}\", response=\"{Md5($"{ha1}:{nonce}:00000001:{cnonce}:auth:{ha2}")}\"";
            }
            else
                authorization += $", response=\"{Md5($"{ha1}:{nonce}:{ha2}")}\"";
            if (fields.TryGetValue("opaque", out var opaque))
                authorization += $", opaque=\"{opaque}\"";

            request.AddOrUpdateHeader("Authorization", authorization);
        }

        private static string Md5(string value)
        {
            using var md5 = MD5.Create();
            return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(value)).Select(b => b.ToString("x2")));
        }
    }
}
