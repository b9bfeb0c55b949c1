// Stand-in for the utility's SMS gateway: a message is written to the console as
// "SMS to <mobile>: <text>", and the last one sent to each number is kept for a test to read.
using System.Collections.Concurrent;
using System.Security.Cryptography;

namespace CyveVel.Server;

public static class SmsGateway
{
    static readonly ConcurrentDictionary<string, string> last = new();

    public static string LastCode(string mobile) => last.TryGetValue(mobile ?? "", out var text) ? text : null;

    internal static string SendCode(string mobile) => Send(mobile, RandomNumberGenerator.GetInt32(100000, 1000000).ToString());

    internal static string Send(string mobile, string text)
    {
        last[mobile ?? ""] = text;
        Console.WriteLine($"SMS to {mobile}: {text}");
        return text;
    }
}
