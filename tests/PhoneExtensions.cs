using Welmerio.AndroidHost;

namespace Welmerio.Tests;

public static class PhoneExtensions
{
    /// <summary>
    /// Starts the app and closes the info popup that the menu opens with.
    /// </summary>
    public static async Task<Phone> StartAtTheMenu()
    {
        var phone = Phone.Start();
        await phone.WaitFor("== pagePopupInfo");
        await phone.Do("tap BtnClose");
        return phone;
    }

    /// <summary>
    /// Runs the command, then waits (5 s at most) until the screen shows the text, or no longer
    /// shows it.
    /// </summary>
    public static async Task<string> Do(this Phone phone, string command, string text, bool present = true)
    {
        await phone.Do(command);
        return await phone.WaitFor(text, 5, present);
    }

    /// <summary>
    /// Waits (5 s at most) until the condition holds; tells whether it did.
    /// </summary>
    public static async Task<bool> Until(Func<bool> condition)
    {
        var until = DateTime.Now.AddSeconds(5);
        while (!condition() && DateTime.Now < until)
            await Task.Delay(100);
        return condition();
    }
}
