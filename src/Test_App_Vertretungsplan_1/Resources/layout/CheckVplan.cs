/*
 * Runs in the background and posts a notification when a substitution plan page for the user's
 * class shows more rows for a day than were stored at the last check. On the first run,
 * OnHandleIntent decrypts stored credentials, asks a server for the class level and letter, loads
 * the class list through GetData and builds a list of Monday dates before calling StartCheck;
 * later runs call StartCheck directly. StartCheck uses Wi-Fi state and a call counter to decide
 * when StartTimer runs. StartTimer builds the page link for the week and class and calls
 * Check_neue_Vertretung, which extracts, stores and compares each day's rows. All state is in
 * static fields, so it persists between intents while the process lives.
 */
using System; 
using System.Collections.Generic;
using Android.App; 
using Android.Content; 
using Android.OS; 
using Android.Net; 
using System.Globalization;
using IO = System.IO;
using System.Security.Cryptography;
using System.IO;

namespace Test_App_Vertretungsplan_1.Resources.layout 
{
    [Service]
    partial class CheckVplan : IntentService
    {
        /// <summary>
        /// These fields are shared by every call. klasse_link starts as "00" and keeps its last
        /// value whenever aktuelle_klasse is not found in klassen. htmlcode_unten holds the part of
        /// the page that follows the table being processed.
        /// </summary>
        public static string bname, pwort, htmlcode_1, klassenstufe, klasse, link_aktuell, klasse_link = "00", htmlcode_unten = "", aktuelle_klasse = null, ergebnis_string_klassen, endtext, htmlcode, woche_alt;
        public static int klassenstf;
        /// <summary>
        /// GetData fills klassen with "alle" first, then the server's entries, then "11" and "12",
        /// so an entry's list index becomes its two-digit link number. endtext_liste and
        /// alttext_liste each get five slots, indexed 0 to 4 for the labels Montag to Freitag.
        /// </summary>
        public static List<string> klassen = new List<string>(), datum = new List<string>(), endtext_liste = new List<string>(), alttext_liste = new List<string>();
        /// <summary>
        /// Counts StartCheck calls, so that a check runs on every twelfth call even without Wi-Fi.
        /// </summary>
        public static int y = 0;
        public static string tage = "";
        /// <summary>
        /// Set true after the first setup attempt, even a failed one. Setup is still repeated while
        /// aktuelle_klasse stays null or empty.
        /// </summary>
        public static bool daten_geholt = false;

        protected override void OnHandleIntent(Intent intent)
        {
            if (intent != null)
            {
                // Setup repeats until a class has been worked out, because a failed attempt leaves
                // aktuelle_klasse null.
                if (daten_geholt == false || aktuelle_klasse == null || aktuelle_klasse == "")
                {
                    try
                    {
                        // The user name must be decrypted first, because the key for the password
                        // file is derived from it. Newlines are stripped because the files may end
                        // with one.
                        bname = Decrypt(System.IO.File.ReadAllText(IO.Path.Combine(FilesDir.Path, "leer_1.txt")).Replace("\n", ""), "SECRET_PASSWORD_PLACEHOLDER_1");
                        string pwort_verschluesselt = IO.File.ReadAllText(IO.Path.Combine(FilesDir.Path, "leer.txt")).Replace("\n", "");
                        // The password file's key is the Base64 encryption of the user name plus a
                        // fixed suffix, with "@" appended. It only decrypts with the matching user
                        // name.
                        string passw = Encrypt(bname + "?..debug..", "SECRET_PASSWORD_PLACEHOLDER_2");
                        pwort = Decrypt(pwort_verschluesselt, passw + "@");
                    }
                    catch
                    {
                        // A missing file, bad Base64 or a wrong key lands here, and the request is
                        // then sent with empty credentials.
                        bname = "";
                        pwort = "";
                    }

                    string anfrage = GetString(Resource.String.VerPlanKlasseClient);
                    // EscapeDataString percent-encodes reserved characters in the query values,
                    // and ?? "" keeps a null from reaching it.
                    anfrage += "?anmeldename=" + System.Uri.EscapeDataString(bname ?? "") + "&kennwort=" + System.Uri.EscapeDataString(pwort ?? "");

                    htmlcode_1 = getHTML(anfrage);
                    htmlcode_1 = htmlcode_1.Replace("\n", "");
                    // The reply is read as comma-separated fields, with the level at index 2 and
                    // the class letter at index 3. For example, a reply of "x,y,7, b" gives level
                    // 7 and, after spaces are removed, class "7b".
                    string[] htmlcode_1_liste = htmlcode_1.Split(',');

                    // The credentials are cleared from the static fields as soon as the request
                    // has been sent.
                    bname = "";
                    pwort = "";

                    // On the reply "fehler" nothing is set up. daten_geholt still becomes true,
                    // but aktuelle_klasse stays null, so the next intent tries again.
                    if (htmlcode_1 != "fehler")
                    {
                        // Too few fields or a non-numeric level throws, and the exception is
                        // swallowed, leaving the class unset.
                        try
                        {
                            klassenstufe = htmlcode_1_liste[2];
                            klasse = htmlcode_1_liste[3];

                            klassenstf = int.Parse(klassenstufe);

                            GetData();

                            // Levels 11 and 12 use the level alone, which matches the "11" and
                            // "12" entries that GetData appends to klassen.
                            if (klassenstf == 11 || klassenstf == 12)
                            {
                                aktuelle_klasse = klassenstf + "";
                            }
                            else
                            {
                                aktuelle_klasse = klassenstf + klasse;
                            }
                            aktuelle_klasse = aktuelle_klasse.Replace(" ", "");
                            DateTime today = DateTime.Today;
                            // DayOfWeek counts Sunday as 0, so Monday gives 0 and Wednesday gives
                            // 2. On Wednesday, montag is therefore two days back. On Sunday the
                            // index is -1, so montag is the following day.
                            int tagIndex = (int)today.DayOfWeek - 1;
                            DateTime montag = today.AddDays(-tagIndex);

                            // On a Sunday montag is tomorrow, so the Monday six days back is added
                            // first. The condition below then drops the fourth week ahead, so the
                            // list gets four dates on every day.
                            if (today.DayOfWeek == DayOfWeek.Sunday)
                            {
                                datum.Add(montag.AddDays(-7).ToShortDateString());
                            }
                            datum.Add(montag.ToShortDateString());
                            datum.Add(montag.AddDays(7).ToShortDateString());
                            datum.Add(montag.AddDays(14).ToShortDateString());
                            if (today.DayOfWeek != DayOfWeek.Sunday)
                            {
                                datum.Add(montag.AddDays(21).ToShortDateString());
                            }

                            StartCheck();
                        }
                        catch { }
                    }
                    daten_geholt = true;
                }
                else
                {
                    StartCheck();
                }
            }
        }

        /// <summary>
        /// When Wi-Fi is connected, a check runs on every call. Separately, every twelfth call
        /// checks over any connection, such as mobile data.
        /// </summary>
        public void StartCheck()
        {
            ConnectivityManager connectivityManager = (ConnectivityManager)(GetSystemService(ConnectivityService));
            NetworkInfo activeConnection = connectivityManager.GetNetworkInfo(ConnectivityType.Wifi);
            if (activeConnection != null && activeConnection.IsConnected)
            {
                StartTimer();
            }
            y++;
            if (y >= 12)
            {
                y = 0;
                if (getInternetConnection() == false)
                {
                    // Setting y to 100000 makes the next call's y >= 12 test true again. With no
                    // connection at all, a retry is therefore made on every call instead of every
                    // twelfth.
                    y = 100000;
                }
                StartTimer();
            }
        }

        public void StartTimer()
        {
            if (getInternetConnection())
            {
                DateTimeFormatInfo myCI = CultureInfo.GetCultureInfo("de-DE").DateTimeFormat; //Wochen wie im Plan der Schule, gleich welche Sprache das Gerät hat
                System.DateTime current = System.DateTime.Today;
                // The week number uses the de-DE culture's week rule and first weekday, whatever
                // the device's locale is.
                int week = myCI.Calendar.GetWeekOfYear(current, myCI.CalendarWeekRule, myCI.FirstDayOfWeek);

                if (current.DayOfWeek == DayOfWeek.Sunday || current.DayOfWeek == DayOfWeek.Saturday)
                {
                    // On Saturday and Sunday the following week's plan is checked.
                    week += 1;
                }

                // The class's index in klassen becomes a two-digit number: index 7 gives "07" and
                // index 23 gives "23".
                if (klassen.Contains(aktuelle_klasse))
                {
                    for (int i = 0; i < klassen.Count; i++)
                    {
                        if (aktuelle_klasse == klassen[i])
                        {
                            if (i < 10)
                            {
                                klasse_link = "0" + i;
                            }
                            else
                            {
                                klasse_link = i + "";
                            }
                            break;
                        }
                    }
                }


                // The week is padded to two digits as well. For example, week 5 with klasse_link
                // "07" gives rest_link + "05/w/w00007.htm".
                if (week.ToString().Length == 1)//--für-felder-unter-10
                {
                    link_aktuell = GetString(Resource.String.rest_link) + "0" + week + "/w/w000" + klasse_link + ".htm";
                }
                else
                {
                    link_aktuell = GetString(Resource.String.rest_link) + week + "/w/w000" + klasse_link + ".htm";
                }

                // ----------------Prüfüng-ob-Woche-schon-in-Bereich-der-Speicherung-ist
                try
                {
                    // woche.txt was written with WriteLine, so it ends in a line break, which is
                    // why the comparison below appends "\n". If the read fails, woche_alt keeps
                    // its earlier value, which is null at first.
                    woche_alt = IO.File.ReadAllText(IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path + "/VertretungsplanDaten/", "woche.txt"));
                }
                catch { }
                if (week + "\n" != woche_alt)
                {
                    // When the week changes, daten0 to daten4 are reset to the "FOLGENDE" marker,
                    // so the new week's rows count as additions against an empty day.
                    for (int i = 0; i < 5; i++)
                    {
                        if (Android.OS.Environment.ExternalStorageState == Android.OS.Environment.MediaMounted)
                        {
                            string dirnpath = Android.OS.Environment.ExternalStorageDirectory.Path + "/VertretungsplanDaten/";
                            if (!IO.Directory.Exists(dirnpath))
                            {
                                IO.Directory.CreateDirectory(dirnpath);
                            }
                            IO.StreamWriter sw = new IO.StreamWriter(new IO.FileStream(dirnpath + "daten" + i + ".txt", IO.FileMode.Create));
                            sw.WriteLine("FOLGENDE");
                            sw.Close();
                        }
                    }
                }

                // --------------Wochenzahl-wird-gespeichert
                if (Android.OS.Environment.ExternalStorageState == Android.OS.Environment.MediaMounted)
                {
                    string dirnpath = Android.OS.Environment.ExternalStorageDirectory.Path + "/VertretungsplanDaten/";

                    if (!IO.Directory.Exists(dirnpath))
                    {
                        IO.Directory.CreateDirectory(dirnpath);
                    }
                    IO.StreamWriter sw = new IO.StreamWriter(new IO.FileStream(dirnpath + "woche.txt", IO.FileMode.Create));
                    sw.WriteLine(week);
                    sw.Close();
                }

                Check_neue_Vertretung();
            }
        }

        /// <summary>
        /// Fetches the week page, cuts out each day table, stores its rows per day, and compares
        /// them with the previous run's text to build the day list for the notification.
        /// </summary>
        private void Check_neue_Vertretung()
        {
            htmlcode = getHTML(link_aktuell);
            htmlcode_unten = ""; //Rest der vorigen Prüfung nicht mitschleppen
            // The number of day tables is the number of pieces after splitting on the table
            // marker, minus one.
            int anzahl_tage = htmlcode.Split(new string[] { "<table class=\"subst\" >" }, StringSplitOptions.None).Length - 1;


            // The old day texts must be read before the loop below overwrites the files. An
            // exception ends the reading early, and any slot not reached keeps its previous value.
            try
            {
                for (int j = 0; j < anzahl_tage; j++)
                {
                    string dirnpath = IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path + "/VertretungsplanDaten/", ("daten" + j + ".txt"));
                    alttext_liste[j] = (IO.File.ReadAllText(dirnpath));
                }
            }
            catch
            {
            }

                   

            for (int i = 0; i < anzahl_tage; i++)
            {
                // Appending the remainder saved in the previous pass makes IndexOf find the next
                // table. The current body has already lost its marker and was cut before its
                // "</table>".
                htmlcode += htmlcode_unten;
                int startPlace_of_all = htmlcode.IndexOf("<table class=\"subst\" >", 0);//-------Hier-beginnt-der-Vertretungsplan
                // 22 is the length of the table marker. endPlace_of_all is an offset from just
                // after the marker, which matches positions in htmlcode once the prefix is removed
                // below.
                String html3 = htmlcode.Substring(startPlace_of_all + 22, htmlcode.Length - startPlace_of_all - 22);
                int endPlace_of_all = html3.IndexOf("</table>", 0);//--------------------------Hier-endet-der-Vertretungsplan
                html3.Remove(endPlace_of_all);
                htmlcode = htmlcode.Remove(0, startPlace_of_all + 22);//-----------------------Alles-ausserhalb-wird-entfernt
                // The remainder has to be saved before htmlcode is cut down to the table body.
                htmlcode_unten = htmlcode;

                htmlcode = htmlcode.Remove(endPlace_of_all, htmlcode.Length - endPlace_of_all);

                // --------------Tabellenoptimierung

                endtext += "\nFOLGENDE";


                // Rows are counted by their "<tr class='list " prefix, which is 16 characters
                // long. Each row's raw HTML up to "</tr>" is appended to endtext with a newline,
                // and cutting past the prefix lets the next IndexOf find the next row.
                int anzahl_zeilen = htmlcode.Split(new string[] { "<tr class='list " }, StringSplitOptions.None).Length - 1;
                for (int j = 0; j < anzahl_zeilen; j++)
                {
                    //---------------Html-für-Zeilenabfrage-----Endet-bei-</tr>
                    int startPlace_l = htmlcode.IndexOf("<tr class='list ", 0);
                    String newhtml_l = htmlcode.Substring(startPlace_l + 16, htmlcode.Length - startPlace_l - 16);
                    int endPlace_l = newhtml_l.IndexOf("</tr>", 0);//----------------------------Hier-endet-die-zeile
                    String newhtml2_l = newhtml_l.Remove(endPlace_l);//-------------------------Alles-weg-vor-Zeile
                    endtext = endtext + newhtml2_l + "\n";
                    htmlcode = htmlcode.Remove(0, startPlace_l + 16);//-------------------------Alles-ausserhalb-wird-entfernt

                }



                // ------------------Schreiben-in-Datei
                if (Android.OS.Environment.ExternalStorageState == Android.OS.Environment.MediaMounted)
                {
                    string dirnpath = Android.OS.Environment.ExternalStorageDirectory.Path + "/VertretungsplanDaten/";

                    if (!IO.Directory.Exists(dirnpath))
                    {
                        IO.Directory.CreateDirectory(dirnpath);
                    }
                    // daten{i}.txt is overwritten, and endtext_liste[i] is updated only when
                    // external storage is mounted.
                    IO.StreamWriter sw = new IO.StreamWriter(new IO.FileStream(dirnpath + "daten" + i + ".txt", IO.FileMode.Create));
                    sw.WriteLine(endtext);
                    endtext_liste[i] = endtext;
                    sw.Close();
                }
                endtext = "";
            }


            // --------------Vergleich-ob-neuer-Vertretungsplan
            tage = "";
            // A day counts as new only when its text is longer than before. The files end with the
            // line break from WriteLine, so an unchanged day reads back one character longer and
            // does not count. For example, days 0 and 2 give tage " Montag, Mittwoch".
            Boolean ist_neue_Vertretung_da = false;
            for (int i = 0; i < anzahl_tage; i++)
            {
                if (alttext_liste[i] != endtext_liste[i])
                {
                    if (alttext_liste[i].Length < endtext_liste[i].Length)
                    {
                        if (i == 0)
                        {
                            tage += " Montag";
                            ist_neue_Vertretung_da = true;
                        }
                        if (i == 1)
                        {
                            // tage.Length > 3 is true only once a label is already present, so a
                            // comma separates labels and none comes before the first.
                            if (tage.Length>3)
                                tage += ",";
                            tage += " Dienstag";
                            ist_neue_Vertretung_da = true;
                        }
                        if (i == 2)
                        {
                            if (tage.Length > 3)
                                tage += ",";
                            tage += " Mittwoch";
                            ist_neue_Vertretung_da = true;
                        }
                        if (i == 3)
                        {
                            if (tage.Length > 3)
                                tage += ",";
                            tage += " Donnerstag";
                            ist_neue_Vertretung_da = true;
                        }
                        if (i == 4)
                        {
                            if (tage.Length > 3)
                                tage += ",";
                            tage += " Freitag";
                            ist_neue_Vertretung_da = true;
                        }
                    }
                }
            }
            if (ist_neue_Vertretung_da == true)
            {
                Create_Notification();
            }
            endtext = "";
        }



        /// <summary>
        /// Shows or replaces notification 0, and tapping it opens LoginActivity with the extra
        /// fromNotification. The sound option decides whether default sound is added, and every
        /// error is swallowed.
        /// </summary>
        private void Create_Notification()
        {
            try
            {
                bool ist_sound_an = false;
                try
                {
                    // bool.Parse ignores case and surrounding whitespace, so a trailing newline in
                    // the option file is accepted. A missing or invalid file leaves the sound off.
                    ist_sound_an = bool.Parse(IO.File.ReadAllText(IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path + "/VertretungsplanDaten/", "optionen_n_Vplan_Sound.txt")));
                }
                catch
                {
                }
                if (ist_sound_an == true)
                {
                    Intent intent = new Intent(this, typeof(LoginActivity));
                    intent.PutExtra("fromNotification", true);

                    TaskStackBuilder taskStackBuilder = TaskStackBuilder.Create(this);
                    // AddParentStack puts LoginActivity's declared parents under it, so that Back
                    // navigates from the opened screen as it would inside the app.
                    taskStackBuilder.AddParentStack(Java.Lang.Class.FromType(typeof(LoginActivity)));
                    taskStackBuilder.AddNextIntent(intent);
                    // UpdateCurrent replaces the extras of an existing PendingIntent with request
                    // code 0 instead of keeping the old ones.
                    PendingIntent pendingIntent = taskStackBuilder.GetPendingIntent(0, PendingIntentFlags.UpdateCurrent);

                    Notification notification = new Notification.Builder(this)
                   .SetDefaults(NotificationDefaults.Sound)
                   .SetContentTitle("TALRERIO-App")
                   .SetContentText("Neue Vertretung am" + tage)
                   .SetSmallIcon(Resource.Drawable.icon)
                   .SetAutoCancel(true)
                   .SetContentIntent(pendingIntent)
                   .Build();

                    ((NotificationManager)GetSystemService(NotificationService)).Notify(0, notification);
                }
                else
                {
                    Intent intent = new Intent(this, typeof(LoginActivity));
                    intent.PutExtra("fromNotification", true);

                    TaskStackBuilder taskStackBuilder = TaskStackBuilder.Create(this);
                    taskStackBuilder.AddParentStack(Java.Lang.Class.FromType(typeof(LoginActivity)));
                    taskStackBuilder.AddNextIntent(intent);
                    PendingIntent pendingIntent = taskStackBuilder.GetPendingIntent(0, PendingIntentFlags.UpdateCurrent);

                    Notification notification = new Notification.Builder(this)
                   .SetContentTitle("TALRERIO-App")
                   .SetContentText("Neue Vertretung am" + tage)
                   .SetSmallIcon(Resource.Drawable.icon)
                   .SetAutoCancel(true)
                   .SetContentIntent(pendingIntent)
                   .Build();

                    ((NotificationManager)GetSystemService(NotificationService)).Notify(0, notification);
                }
            }
            catch { }
        }



        /// <summary>
        /// Returns true if any active network, Wi-Fi or mobile, is connected. It returns false when
        /// there is no active network.
        /// </summary>
        private bool getInternetConnection()
        {
            ConnectivityManager cm = (ConnectivityManager)(GetSystemService(ConnectivityService));
            NetworkInfo activeNetwork = cm.ActiveNetworkInfo;
            bool isOnline = (activeNetwork != null && activeNetwork.IsConnected);
            return isOnline;
        }


        /// <summary>
        /// Fills klassen with "alle" at index 0, so that link "00" maps to it, then adds the
        /// classes parsed from a server page or from the cached Klassen.txt, then "11" and "12". It
        /// also creates the five text slots, which are added even when parsing fails.
        /// </summary>
        private void GetData()
        {
            try
            {
                klassen.Add("alle");
                if (getInternetConnection())
                {

                    string html = getHTML(GetString(Resource.String.userdaten));
                    // The class list is the text between "var classes = [", which is 15 characters
                    // long, and the next "]", with its quotes removed.
                    int first = html.IndexOf("var classes = [", 0);
                    String html2_1 = html.Substring(first + 15, html.Length - first - 15);
                    int second = html2_1.IndexOf("]", 0);
                    ergebnis_string_klassen = html2_1.Remove(second);
                    ergebnis_string_klassen = ergebnis_string_klassen.Replace("\"", "");

                    if (Android.OS.Environment.ExternalStorageState == Android.OS.Environment.MediaMounted)
                    {
                        string dirnpath = Android.OS.Environment.ExternalStorageDirectory.Path + "/VertretungsplanDaten/";
                        if (!IO.Directory.Exists(dirnpath))
                        {
                            IO.Directory.CreateDirectory(dirnpath);
                        }
                        
                            IO.StreamWriter sw = new IO.StreamWriter(new IO.FileStream(dirnpath + "Klassen.txt", IO.FileMode.Create));
                            sw.WriteLine(ergebnis_string_klassen);
                            sw.Close();
                    }

                    // The list is cached online so that the else branch can rebuild it from
                    // Klassen.txt when there is no connection.
                    Klassen_in_Liste();
                }
                else
                {
                    try
                    {
                        ergebnis_string_klassen = IO.File.ReadAllText(IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path + "/VertretungsplanDaten/", "Klassen.txt"));
                    }
                    catch { }
                    Klassen_in_Liste();
                }
            }
            catch
            {
            }

            klassen.Add("11");
            klassen.Add("12");

            endtext_liste.Add("endtext0");
            endtext_liste.Add("endtext1");
            endtext_liste.Add("endtext2");
            endtext_liste.Add("endtext3");
            endtext_liste.Add("endtext4");
            alttext_liste.Add("alttext0");
            alttext_liste.Add("alttext1");
            alttext_liste.Add("alttext2");
            alttext_liste.Add("alttext3");
            alttext_liste.Add("alttext4");
        }

        /// <summary>
        /// Repeatedly takes the text before the first comma as an entry, then removes every
        /// occurrence of that entry plus its comma. The loop body always runs at least once. If
        /// there is no comma, Remove throws, and GetData's catch absorbs it.
        /// </summary>
        private void Klassen_in_Liste()
        {
            do
            {
                int komma = ergebnis_string_klassen.IndexOf(",", 0);
                String eintrag = ergebnis_string_klassen.Remove(komma);

                klassen.Add(eintrag);
                ergebnis_string_klassen = ergebnis_string_klassen.Replace(eintrag + ",", "");
            } while (ergebnis_string_klassen.Length >= 19);//--------------einzige-sichere-methode-weil-innerhalb-nur-strings-sind-und-die-unten-wieder-welche-sind-K1,-19-ist-ein-randwert
        }

        /// <summary>
        /// Encodes the text as UTF-16, derives a 32-byte key and then a 16-byte IV from the
        /// password and a fixed salt, and returns the ciphertext as Base64. Decrypt must derive
        /// them in the same order.
        /// </summary>
        public static string Encrypt(string clearText, string Password)
        {
            byte[] clearBytes = System.Text.Encoding.Unicode.GetBytes(clearText);

            PasswordDeriveBytes p = new PasswordDeriveBytes(Password, System.Text.Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));
            return Convert.ToBase64String(Encrypt(clearBytes, p.GetBytes(32), p.GetBytes(16)));
        }
        public static byte[] Encrypt(byte[] clearData, byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();
            alg.Key = Key;
            alg.IV = IV;
            // Rijndael's defaults give a 128-bit block, CBC mode and PKCS7 padding. Closing the
            // CryptoStream writes the final padded block, so it has to happen before ToArray.
            CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);

            cs.Write(clearData, 0, clearData.Length);
            cs.Close();
            byte[] encryptedData = ms.ToArray();
            return encryptedData;
        }

        //Decrypt
        public static string Decrypt(string cipherText, string Password)
        {
            // Input that is not valid Base64 throws a FormatException here.
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, System.Text.Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));
            byte[] decryptedData = Decrypt(cipherBytes, pdb.GetBytes(32), pdb.GetBytes(16));
            return System.Text.Encoding.Unicode.GetString(decryptedData);
        }

        public static byte[] Decrypt(byte[] cipherData, byte[] Key, byte[] IV)
        {
            MemoryStream decrypt = new MemoryStream();
            Rijndael rm = Rijndael.Create();
            rm.Key = Key;
            rm.IV = IV;
            // With a wrong key, the final padding check usually fails when the stream is closed
            // and throws a CryptographicException.
            CryptoStream cs = new CryptoStream(decrypt, rm.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(cipherData, 0, cipherData.Length);
            cs.Close();
            byte[] decryptedData = decrypt.ToArray();
            return decryptedData;
        }
    }
}
