/*
 * Moves map pins smoothly by interpolating between positions on a short timer, keeping one
 * cancellation source per pin in a concurrent dictionary so a new move on the same pin, or a
 * stop-all call, halts the one running.
 */
using Maui.GoogleMaps;
namespace Welmerio.App.Mobil.Utils;

public class PinAnimator
{
    private readonly System.Collections.Concurrent.ConcurrentDictionary<Pin, CancellationTokenSource> _animationTokens = new();    

    public async Task AnimatePinMovement(Pin pin, Position endPosition, int duration)
    {
        // Cancelar cualquier animación previa asociada al pin
        if (_animationTokens.TryGetValue(pin, out var existingCts))
        {
            existingCts.Cancel();            
            _animationTokens.TryRemove(pin, out _);
        }

        var cts = new CancellationTokenSource();
        _animationTokens[pin] = cts;

        // Starting from the pin's current position lets an interrupted move continue from wherever
        // the pin stopped.
        var startPosition = pin.Position;
        var startTime = DateTime.Now;        

        while (!cts.Token.IsCancellationRequested)
        {
            // Elapsed fraction of the duration: 500 ms into a 1000 ms move gives 0.5, placing the
            // pin halfway.
            var progress = (DateTime.Now - startTime).TotalMilliseconds / duration;
            progress = Math.Min(progress, 1);

            var newLat = startPosition.Latitude + (endPosition.Latitude - startPosition.Latitude) * progress;
            var newLon = startPosition.Longitude + (endPosition.Longitude - startPosition.Longitude) * progress;

            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                pin.Position = new Position(newLat, newLon);
            });

            // Stopping only after setting progress 1 makes the pin land exactly on the end
            // position.
            if (progress >= 1) break;

            await Task.Delay(16); // Aproximadamente 60 FPS
        }

        // Removing by key and value drops the entry only if it still holds this source, leaving a
        // newer animation's entry intact.
        _animationTokens.TryRemove(new KeyValuePair<Pin, CancellationTokenSource>(pin, cts)); // Limpiar animación al finalizar
    }

    public void StopAllAnimations()
    {
        foreach (var cts in _animationTokens.Values)
        {
            cts.Cancel();
        }

        _animationTokens.Clear();
    }
}
