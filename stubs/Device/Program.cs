// Stand-in for the phone: the console that shows the app's screen and takes the user's commands.
using System;
using Device;

var geraet = new Geraet(args.Length > 0 ? args[0] : null);
Console.WriteLine("Befehle: tap N|Text, type N Text, back, open, boot, quit");
Console.Write(geraet.Bildschirm());
string zeile;
// End of input ends the session, as quit does.
while ((zeile = Console.ReadLine()) != null)
{
    try
    {
        if (!geraet.Befehl(zeile)) { break; }
    }
    catch (Exception e)
    {
        Console.WriteLine("Fehler: " + e.Message);
    }
    Console.Write(geraet.Bildschirm());
}
