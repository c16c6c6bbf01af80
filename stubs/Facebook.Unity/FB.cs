// Stand-in for the Facebook SDK (Facebook.Unity): Init only marks the SDK initialized.
namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static void Init() { IsInitialized = true; System.Console.WriteLine("Facebook initialized"); }
    }
}
