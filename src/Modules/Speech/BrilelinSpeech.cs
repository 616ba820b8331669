/*
 * Holds two public string constants whose names refer to a subscription key.
 */
namespace ValroNia.Modules.Speech
{
    public static class BrilelinSpeech
    {
        public const string BadSubscriptionKey = "!BAD KEY!";
        public const string SubscriptionKey = "YOUR_SUBSCRIPTION_KEY";
    }
}
