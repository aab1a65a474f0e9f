// Starts the phone stand-in: dotnet run --project stubs/AndroidHost
// It prints the visible page and reads the phone user's commands, one a line, until quit.
using Welmerio.AndroidHost;

Console.WriteLine("""
    Órdenes: show | tap NOMBRE[@n] | item LISTA N | type NOMBRE TEXTO | end LISTA | answer yes|no
             route RUTA | gps LAT LON | gps off | wait SEGUNDOS | quit
    """);
var phone = Phone.Start();
await phone.Settle();
Console.Write(phone.Show());
while (Console.ReadLine() is { } command && command.Trim() != "quit")
{
    try
    {
        Console.Write(await phone.Do(command));
    }
    catch (Exception e)
    {
        Console.WriteLine($"[?] {e.GetBaseException().Message}");
    }
}
