/*
 * Checks two UI helpers directly, without starting the app: the converter's value for the last
 * item and the pin animator's moves.
 */
using System.Globalization;
using Maui.GoogleMaps;
using Welmerio.AndroidHost;
using Welmerio.App.Mobil.Utils;
using Xunit;

namespace Welmerio.Tests;

public class UtilsTests
{
    [Fact]
    public void LastItemY2_IsShortOnlyForTrue()
    {
        var converter = new LastItemY2ValueConverter();
        // Only a boolean true yields 25; the string "true" falls back to 50.
        Assert.Equal(25, converter.Convert(true, typeof(double), null!, CultureInfo.InvariantCulture));
        Assert.Equal(50, converter.Convert("true", typeof(double), null!, CultureInfo.InvariantCulture));
    }

    [Fact]
    public async Task PinAnimator_ReachesTheTarget_AndANewerMoveCancelsTheOlder()
    {
        UiDispatcher.Install();
        var animator = new PinAnimator();
        var pin = new Pin { Position = new Position(-33.19, -70.67) };

        await animator.AnimatePinMovement(pin, new Position(-33.18, -70.66), 200);
        Assert.Equal(new Position(-33.18, -70.66), pin.Position);

        var started = DateTime.Now;
        // This move is left running for up to 5000 ms, and the newer 200 ms move must cancel it,
        // so awaiting it finishes well under 3 seconds with the pin at the newer target.
        var older = animator.AnimatePinMovement(pin, new Position(-33.10, -70.60), 5000);
        await Task.Delay(100);
        await animator.AnimatePinMovement(pin, new Position(-33.20, -70.68), 200);
        await older;
        Assert.Equal(new Position(-33.20, -70.68), pin.Position);
        Assert.True(DateTime.Now - started < TimeSpan.FromSeconds(3));
    }
}
