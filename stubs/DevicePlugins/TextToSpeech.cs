// Stand-in for Plugin.TextToSpeech: the phone's voice. Its installed voices include es-ES; it prints
// what it says and keeps it.
namespace Plugin.TextToSpeech.Abstractions
{
    public class CrossLocale
    {
        public string? Language { get; init; }
        public string? Country { get; init; }
        public string? DisplayName { get; init; }

        public override string ToString() => $"{Language}-{Country}";
    }
}

namespace Plugin.TextToSpeech
{
    using Plugin.TextToSpeech.Abstractions;

    public class CrossTextToSpeech
    {
        public static CrossTextToSpeech Current { get; } = new();

        public List<string> Spoken { get; } = new();

        public Task<IEnumerable<CrossLocale>> GetInstalledLanguages() => Task.FromResult<IEnumerable<CrossLocale>>(
        [
            new CrossLocale { Language = "es", Country = "ES", DisplayName = "español (España)" },
            new CrossLocale { Language = "en", Country = "US", DisplayName = "English (United States)" }
        ]);

        /// <summary>
        /// Returns at once and ignores pitch, rate, volume and cancelToken. The plugin's task ends
        /// only when speaking ends.
        /// </summary>
        public Task Speak(string text, CrossLocale? crossLocale = null, float? pitch = null, float? speakRate = null,
            float? volume = null, CancellationToken cancelToken = default)
        {
            lock (Spoken) Spoken.Add(text);
            Console.WriteLine($"[voz {crossLocale?.ToString() ?? "por defecto"}] {text}");
            return Task.CompletedTask;
        }
    }
}
