// Starts the stand-ins: the cloud on 127.0.0.1:PORT (default 18080) and one Intelbras device stand-in
// per seeded device on its own port. Usage: mono ZenroZa.Stubs.exe [seed.json] [port]
namespace ZenroZa.Stubs
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var seed = Seed.Load(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json"));
            var cloud = new CloudStub(seed, args.Length > 1 ? int.Parse(args[1]) : 18080);
            Console.WriteLine($"Nuvem: {cloud.Url}");
            foreach (var device in seed.Devices)
                Console.WriteLine($"Dispositivo '{device.Title}': {new DeviceStub(device).Url} ({device.Username})");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
