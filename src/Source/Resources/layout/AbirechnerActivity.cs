/*
 * Computes an Abitur result inside an Android screen. It builds one button per half-year result
 * and per exam, lets the user select a button and set its points with the shared seek bar, and
 * lets the user strike half-year results within per-subject and per-half-year limits. It also
 * records which subjects are oral exam subjects and which written exams get an oral re-exam. Every
 * point or strike change goes through anzeige and aktualisiere_summe, which keep summe_I and
 * summe_II current in instance fields that the click handlers read. Button Ids double as array
 * indexes: Ids 1–48 map to punkte_I and gestrichen, and Ids 49–53 map to punkte_II.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;

namespace Test_App_Vertretungsplan_1.Resources.layout
{
    [Activity(Label = "Abirechner")]
    public class AbirechnerActivity : Activity
    {
       /// <summary>
       /// Set to the running instance here, in muendl_prf and in buttons, and cleared in OnDestroy.
       /// </summary>
       public static  Activity abirechner;
       public static List<string> faecher = new List<string>();

       /// <summary>
       /// Points of the 48 half-year results, indexed by button Id minus 1. Each subject has four
       /// consecutive Ids in the order 11/1, 11/2, 12/1, 12/2.
       /// </summary>
       int[]  punkte_I = new int[48];
       /// <summary>
       /// Points of the five exam subjects, indexed by button Id minus 49.
       /// </summary>
       int[]  punkte_II = new int[5];
       /// <summary>
       /// One flag per basic-level subject, telling whether it is chosen as an oral exam subject: 0
       /// musisch, 1 Religion/Ethik, 2 Fremdsprache, 3 Naturwissenschaft/Informatik, 4
       /// Interessenfach, 5 Wahlfach. The index is the id_x computed in update_streichen.
       /// </summary>
       bool[] pfs = new bool[6];
       /// <summary>
       /// Strike flags parallel to punkte_I. Struck entries are left out of summe_I and of the pass
       /// counts.
       /// </summary>
       bool[] gestrichen = new bool[48];
       /// <summary>
       /// Re-exam flags for the three written exam subjects, Ids 49–51.
       /// </summary>
       bool[] nachprf = new bool[3];
       /// <summary>
       /// Strike counts per subject, indexed by id_s(): 0 musisch, 1 Religion/Ethik, 2 Sport, 3
       /// Fremdsprache, 4 Naturwissenschaft/Informatik, 5 Interessenfach. Wahlfach strikes are not
       /// counted here.
       /// </summary>
       int[] anzahl_s_fx = new int[6];
       /// <summary>
       /// Strike counts per half-year, indexed by hj_ges minus 1.
       /// </summary>
       int[] anzahl_s_hj = new int[4];
       /// <summary>
       /// Exam points as they count after a best-case re-exam. Written by aktualisiere_summe when
       /// it sums punkte_II, and read for mv_p and for the summary text.
       /// </summary>
       int[] nach_nachprf = new int[5];
       int klasse;
       int hj;
       /// <summary>
       /// Sum of all unstruck half-year points.
       /// </summary>
       int summe_I;
       /// <summary>
       /// Plain sum of the five exam results, re-exam adjusted; it is weighted by 4 only when the
       /// total is formed.
       /// </summary>
       int summe_II;
       int summe_ges;
       /// <summary>
       /// Number of basic-level subjects chosen as oral exam subjects; prf_click keeps it at two or
       /// fewer.
       /// </summary>
       int anzahl_prf = 0;
       /// <summary>
       /// Total number of struck half-year results; the result needs exactly 8, or 4 with a sports
       /// certificate.
       /// </summary>
       int anzahl_s = 0;
       /// <summary>
       /// Index into pfs for the selected button. It is only updated for Ids 21–48, and it is only
       /// read for those Ids.
       /// </summary>
       int id_x = 0;
       /// <summary>
       /// Number of unstruck half-year results with at least 5 points, recounted on each result
       /// click.
       /// </summary>
       int mv;
       /// <summary>
       /// Number of unstruck half-year results with 0 points.
       /// </summary>
       int zero;
       /// <summary>
       /// Number of exams with at least 5 points after re-exams.
       /// </summary>
       int mv_p;
       /// <summary>
       /// Half-year number 1–4: 1 = 11/1, 2 = 11/2, 3 = 12/1, 4 = 12/2.
       /// </summary>
       int hj_ges;
       /// <summary>
       /// Number of checked re-exam boxes; it decides whether the summary uses the singular or the
       /// list form.
       /// </summary>
       int anzahl_nachprf = 0;
       double note;
       string abi;
       string text_nachprf;
       string text_nachprf_2;
       string pkt = "";
       /// <summary>
       /// The selected result button, or null when none is selected. The seek bar, the strike
       /// button and the checkbox handlers all act on it.
       /// </summary>
       object gew_button = null;
       /// <summary>
       /// True only when a single re-exam yields exactly 1 point, which selects the singular verb
       /// "kann".
       /// </summary>
       bool punkte_1 = false;

       /// <summary>
       /// Builds the whole screen in order. Each helper appends to mainLayout, so the call order
       /// fixes both the screen order and the button Ids, and the Ids in turn fix the array slots.
       /// </summary>
       protected override void OnCreate(Bundle bundle)
       {
            // If building fails, a toast is shown and the screen keeps whatever was built before
            // the failure.
            try
            {
                base.OnCreate(bundle);
                abirechner = this; 
             
                SetContentView(Resource.Layout.AbirechnerLayout);
                LinearLayout mainLayout = FindViewById<LinearLayout>(Resource.Id.Abirechner);
                SeekBar waehler = FindViewById<SeekBar>(Resource.Id.seekBar);
                Button ed = FindViewById<Button>(Resource.Id.Streichung);

                TextView txt = new TextView(this);
                txt.Text = "I. Block: Qualifikation im Bereich der Halbjahresergebnisse";
                mainLayout.AddView(txt);

                TextView txt_x = new TextView(this);
                txt_x.Text = "Kernfächer mit erhöhtem Anforderungsniveau";
                mainLayout.AddView(txt_x);

                TextView txt_y = new TextView(this);
                txt_y.Text = "Deutsch";
                mainLayout.AddView(txt_y);
                // Creates Ids 1–4 for Deutsch. A buttons call with n2 below 49 always creates Ids
                // n2 to n2+3.
                buttons(1, null,null);

                TextView txt_z= new TextView(this);
                txt_z.Text = "Mathematik";
                mainLayout.AddView(txt_z);
                buttons(5, null,null);

                TextView txt_ea = new TextView(this);
                txt_ea.Text = "Fächer mit erhöhtem Anforderungsniveau";
                mainLayout.AddView(txt_ea);

                TextView txt_2 = new TextView(this);
                txt_2.Text = "Aus Klasse 5 bis 10 fortgeführte Fremdsprache";
                mainLayout.AddView(txt_2);
                buttons(9, null,null);

                TextView txt_3 = new TextView(this);
                txt_3.Text = "Naturwissenschaft";
                mainLayout.AddView(txt_3);
                buttons(13, null,null);

                TextView txt_4 = new TextView(this);
                txt_4.Text = "Gesellschaftswissenschaft";
                mainLayout.AddView(txt_4);
                buttons(17, null,null);

                TextView txt_ga = new TextView(this);
                txt_ga.Text = "Fächer mit grundlegendem Anforderungsniveau";
                mainLayout.AddView(txt_ga);

                TextView txt_5 = new TextView(this);
                txt_5.Text = "musisch-künstlerisches Fach";
                mainLayout.AddView(txt_5);
                // Adds an exam checkbox tied to pfs[0], followed by result buttons with Ids 21–24.
                muendl_prf(0, 21);

                TextView txt_6 = new TextView(this);
                txt_6.Text = "Religion/Ethik";
                mainLayout.AddView(txt_6);
                muendl_prf(1, 25);

                TextView txt_7 = new TextView(this);
                txt_7.Text = "Sport";
                mainLayout.AddView(txt_7);

                // ARZT-CHECKBOX

                CheckBox sport = new CheckBox(this);
                // While this is checked, the four sport buttons (Ids 29–32) are disabled and
                // zeroed, and only 4 strikes are required.
                sport.Text = "ärztliches Attest über mindestens 1 Schuljahr?";
                mainLayout.AddView(sport);

                // Passes the certificate checkbox so that each sport button can react to it.
                buttons(29, sport, null);

                TextView txt_9 = new TextView(this);
                txt_9.Text = "Fremdsprache";
                mainLayout.AddView(txt_9);
                muendl_prf(2, 33);

                TextView txt_10 = new TextView(this);
                txt_10.Text = "Naturwissenschaft/Informatik";
                mainLayout.AddView(txt_10);
                muendl_prf(3, 37);

                TextView txt_11 = new TextView(this);
                txt_11.Text = "Interessenfach";
                mainLayout.AddView(txt_11);
                muendl_prf(4, 41);

                TextView txt_12 = new TextView(this);
                txt_12.Text = "Wahlfach (Wenn nicht gewählt, Halbjahresergebnisse streichen!)";
                mainLayout.AddView(txt_12);
                muendl_prf(5, 45);

                TextView txt_13 = new TextView(this);
                txt_13.Text = "II. Block: Qualifikation im Bereich der Prüfung";
                mainLayout.AddView(txt_13);

                TextView txt_15 = new TextView(this);
                txt_15.Text = "1. Prüfungsfach (schriftlich)";
                mainLayout.AddView(txt_15);
                // Each exam gets a single button (Ids 49–53). Only the first three get a re-exam
                // checkbox.
                buttons(49, null, null);

                TextView txt_16 = new TextView(this);
                txt_16.Text = "2. Prüfungsfach (schriftlich)";
                mainLayout.AddView(txt_16);
                buttons(50, null, null);

                TextView txt_17 = new TextView(this);
                txt_17.Text = "3. Prüfungsfach (schriftlich)";
                mainLayout.AddView(txt_17);
                buttons(51, null, null);

                TextView txt_18 = new TextView(this);
                txt_18.Text = "4. Prüfungsfach (mündlich)";
                mainLayout.AddView(txt_18);
                buttons(52, null, null);

                TextView txt_19 = new TextView(this);
                txt_19.Text = "5. Prüfungsfach (Seminarfach oder mündlich)";
                mainLayout.AddView(txt_19);
                buttons(53, null, null);

                Button ergebnis_ges = new Button(this);
                ergebnis_ges.Text = "Gesamtergebnis berechnen";
                mainLayout.AddView(ergebnis_ges);

                // Runs the whole evaluation again on every click, so the counters are reset before
                // they are recounted.
                ergebnis_ges.Click += delegate
                {
       
                    // Example: with a certificate and 4 strikes the evaluation runs; without a
                    // certificate and 4 strikes, the toast appears instead.
                    if ((sport.Checked && anzahl_s == 4)|| (!sport.Checked && anzahl_s == 8))
                    {
                       
                        // Removing the button here and adding it again at the end keeps it the
                        // last view while its text grows.
                        mainLayout.RemoveView(ergebnis_ges);
                        mv = 0;
                        zero = 0;
                        mv_p = 0;
                        // Abi-Bedingungen:

                        for(int j = 0; j < punkte_I.Length; j++)
                        {
                            if (gestrichen[j] == false)
                            {
                                if (punkte_I[j] >= 5)
                                {
                                    mv = mv + 1;
                                }
                                // Sport slots are indexes 28–31. Under a certificate they hold 0
                                // but must not count as failed results.
                                if (punkte_I[j] == 0 && !(sport.Checked && j >= 28 && j < 32)) //Sport zählt bei Attest nicht
                                {
                                    zero = zero + 1;
                                    }
                            }
                        }

                        // Reads nach_nachprf, so the best-case re-exam points count toward the
                        // three required passing exams.
                        for (int k = 0; k < punkte_II.Length; k++)
                        {
                            if (nach_nachprf[k] >= 5)
                            {
                                mv_p = mv_p + 1;
                            }
                        }

                            if (mv >= 32 && zero == 0 && mv_p >= 3 && summe_I >= 200 && summe_II * 4 >= 100)
                            {
                                abi = " bestanden.";
                            }
                            else
                            {
                                abi = " nicht bestanden.";
                            }

                        // Gesamtsumme und Abi-Note:

                        summe_ges = summe_I + 4 * summe_II;
                        // Each tenth of a grade spans 18 points from 823 down. Example: 700 is at
                        // least 697, so the grade is 1.7; 823 and above give 1.0.
                        if (summe_ges >= 823)
                        {
                            note = 1;
                        }
                        else if (summe_ges >= 805)
                        {
                            note = 1.1;
                        }
                        else if (summe_ges >= 787)
                        {
                            note = 1.2;
                        }
                        else if (summe_ges >= 769)
                        {
                            note = 1.3;
                        }
                        else if (summe_ges >= 751)
                        {
                            note = 1.4;
                        }
                        else if (summe_ges >= 733)
                        {
                            note = 1.5;
                        }
                        else if (summe_ges >= 715)
                        {
                            note = 1.6;
                        }
                        else if (summe_ges >= 697)
                        {
                            note = 1.7;
                        }
                        else if (summe_ges >= 679)
                        {
                            note = 1.8;
                        }
                        else if (summe_ges >= 661)
                        {
                            note = 1.9;
                        }

                        else if (summe_ges >= 643)
                        {
                            note = 2;
                        }
                        else if (summe_ges >= 625)
                        {
                            note = 2.1;
                        }
                        else if (summe_ges >= 607)
                        {
                            note = 2.2;
                        }
                        else if (summe_ges >= 589)
                        {
                            note = 2.3;
                        }
                        else if (summe_ges >= 571)
                        {
                            note = 2.4;
                        }
                        else if (summe_ges >= 553)
                        {
                            note = 2.5;
                        }
                        else if (summe_ges >= 535)
                        {
                            note = 2.6;
                        }
                        else if (summe_ges >= 517)
                        {
                            note = 2.7;
                        }
                        else if (summe_ges >= 499)
                        {
                            note = 2.8;
                        }
                        else if (summe_ges >= 481)
                        {
                            note = 2.9;
                        }
                        else if (summe_ges >= 463)
                        {
                            note = 3;
                        }
                        else if (summe_ges >= 445)
                        {
                            note = 3.1;
                        }
                        else if (summe_ges >= 427)
                        {
                            note = 3.2;
                        }
                        else if (summe_ges >= 409)
                        {
                            note = 3.3;
                        }
                        else if (summe_ges >= 391)
                        {
                            note = 3.4;
                        }
                        else if (summe_ges >= 373)
                        {
                            note = 3.5;
                        }
                        else if (summe_ges >= 355)
                        {
                            note = 3.6;
                        }
                        else if (summe_ges >= 337)
                        {
                            note = 3.7;
                        }
                        else if (summe_ges >= 319)
                        {
                            note = 3.8;
                        }
                        else if (summe_ges >= 301)
                        {
                            note = 3.9;
                        }
                        else if (summe_ges == 300)
                        {
                            // Only exactly 300 gives 4.0; 301–318 already give 3.9.
                            note = 4;
                        }
                        else
                        {
                            // Totals below 300 get 0, which suppresses the grade in the text.
                            note = 0;
                        }


                        // Ausgabe

                        ergebnis_ges.Text = "Das Ergebnis beträgt " + summe_ges + " Punkte";
                        if (note != 0)
                        {
                            // Whole grades get ",0" appended, so 2 shows as "(2,0)"; fractional
                            // grades print the double as it is.
                            if (note % 1 != 0)
                            {
                                ergebnis_ges.Text += "(" + note + ")";
                            }
                            else
                            {
                                ergebnis_ges.Text += "(" + note + ",0)";
                            }
                        }

                        // Nachprüfungs-Punkte:

                        text_nachprf_2 = "";

                        // Builds the sentence naming the best points each re-exam can reach.
                        if (anzahl_nachprf > 0)
                        {
                            // With one re-exam, the loop picks the single checked exam and sets
                            // the singular or plural word from its points.
                            if (anzahl_nachprf == 1)
                            {
                                for (int p = 0; p < nachprf.Length; p++)
                                {
                                    if (nachprf[p] == true)
                                    {
                                        if (nach_nachprf[p] == 1)
                                        {
                                            punkte_1 = true;
                                            pkt = " Punkt";
                                        }
                                        else
                                        {
                                            punkte_1 = false;
                                            pkt = " Punkte";
                                        }
            
                            
                                     // Example: exam 1 with 9 points gives "1 maximal 9 Punkte",
                                     // which follows "in Prüfungsfach " in the sentence.
                                     text_nachprf_2 = (p + 1) + " maximal " + nach_nachprf[p]+ pkt;
                                    }
                                }
                            }
                            else
                            { 
                                // With two or more re-exams the verb is always plural.
                                punkte_1 = false;
                                int zwischen_nachprf = 0;
                                for (int h = 0; h < nachprf.Length; h++)
                                {
                                    if (nachprf[h] == true)
                                    {
                                        if (nach_nachprf[h] == 1)
                                        {
                                            pkt = " Punkt";
                                        }
                                        else
                                        {
                                            pkt = " Punkte";
                                        }
                                        zwischen_nachprf = zwischen_nachprf + 1;
                                        // The first entry has no prefix, and later entries get ",
                                        // in Prüfungsfach ". Example: exams 1 and 3 with 9 and 8
                                        // give "1 maximal 9 Punkte, in Prüfungsfach 3 maximal 8
                                        // Punkte".
                                        if(zwischen_nachprf == 1)
                                        {
                                            text_nachprf_2 = text_nachprf_2 + (h + 1) + " maximal " + nach_nachprf[h] + pkt;
                                        }
                                        else
                                        {
                                            text_nachprf_2 = text_nachprf_2 + ", in Prüfungsfach " + (h + 1) + " maximal " + nach_nachprf[h] + pkt;
                                        }
                                    }
                                }
                            }

                            if (punkte_1 == true)
                            {
                                text_nachprf = "Dabei kann ";
                            }
                            else
                            {
                                text_nachprf = "Dabei können ";
                            }

                                // Example: "Dabei können mit Nachprüfung in Prüfungsfach 1 maximal
                                // 9 Punkte erreicht werden. "
                                text_nachprf = text_nachprf + "mit Nachprüfung in Prüfungsfach " + text_nachprf_2 + " erreicht werden. ";
                        }
                        else
                        {
                            text_nachprf = "";
                        }


                        // Block II is shown weighted by 4, matching summe_ges.
                        ergebnis_ges.Text += " und setzt sich zusammen aus " + summe_I + " Punkten in Block I sowie " + 4 * summe_II + " Punkten in Block II. " + text_nachprf + "Unter Beachtung der restlichen Bedingungen (siehe Punktekreditkarte) wäre das Abitur" + abi + " Für eine neue Berechnung erneut klicken.";
                        mainLayout.AddView(ergebnis_ges);
                    }
                    else
                    {
                        string el;
                        // Singular or plural for the count shown in the toast.
                        if(anzahl_s == 1)
                        {
                            el = " Halbjahresergebnis";
                        }
                        else
                        {
                            el = " Halbjahresergebnisse";
                        }
                 
                        Toast.MakeText(this, ("Es müssen genau 8 bzw. bei Sportattest 4 Halbjahresergebnisse gestrichen werden! Bisher gestrichen: " + anzahl_s + el), ToastLength.Long).Show();
                    }

                };

                // Applies the bar's value to the selected button. When nothing is selected the
                // handler does nothing.
                waehler.ProgressChanged += delegate
                {
                    Button auswahl = (Button)gew_button;

                    if (gew_button != null)
                    {
                        // Updates only when the value differs from the stored one. Syncing the bar
                        // to the stored value in button_betaetigt therefore does not rewrite the
                        // button.
                        if (((auswahl.Id < 49) && (waehler.Progress != punkte_I[auswahl.Id - 1])) || ((auswahl.Id > 48 && waehler.Progress != punkte_II[auswahl.Id - 49])))
                        {
                            anzeige(waehler.Progress, gew_button);
                        
                        }
                    }
                };
                // Toggles the strike on the selected button and then refreshes the strike button's
                // state for it.
                ed.Click += delegate
                {
                    // Streichen:

                    hj_streichen(1);

                };

            }

            catch 
            {
                Toast.MakeText(this, "Fehler, bitte erneut versuchen!", ToastLength.Long).Show();
            }
       }

       protected override void OnDestroy()
       {
            abirechner = null; //die beendete Activity nicht festhalten
            base.OnDestroy();
       }

        /// <summary>
        /// Wires a subject's exam checkbox to pfs[n] and anzahl_prf.
        /// </summary>
        public void prf_click(Object check, int n)
        {
            try
            {
                CheckBox Pruefungsfach = (CheckBox)check;
                Pruefungsfach.Click += delegate
                {
                    if (Pruefungsfach.Checked == false)
                    {
                        pfs[n] = false;
                        // Guards the count from going below zero.
                        if (anzahl_prf > 0)
                        {
                            anzahl_prf = anzahl_prf - 1;
                        }
                    }
                    else
                    {
                        if (anzahl_prf < 2)
                        {
                            pfs[n] = true;
                            anzahl_prf = anzahl_prf + 1;
                        }
                        else
                        {
                            // A third choice is unchecked again and pfs stays unchanged.
                            Pruefungsfach.Checked = false;

                            Toast.MakeText(this, "Es sind bereits zwei mündliche Prüfungsfächer ausgewählt!", ToastLength.Long).Show();
                        }
                    }
                    // Exam subjects cannot be struck, so the strike button is refreshed for the
                    // current selection.
                    if (gew_button != null) { update_streichen(); }
                   
                };
            }
            catch
            {
                Toast.MakeText(this, "Fehler, bitte erneut versuchen!", ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Adds a subject's exam checkbox and then its four result buttons. prf_click is wired
        /// first, so its handler runs before the per-button handlers added in buttons, and a
        /// rejected third choice is already unchecked when they test ch.Checked.
        /// </summary>
        public void muendl_prf(int n1, int n2)
        {
            try
            {
                abirechner = this;
                CheckBox Pruefungsfach = new CheckBox(this);
                Pruefungsfach.Text = "Prüfungsfach?";
                LinearLayout mainLayout = FindViewById<LinearLayout>(Resource.Id.Abirechner);
                mainLayout.AddView(Pruefungsfach);
                prf_click(Pruefungsfach, n1);
                buttons(n2, null, Pruefungsfach);
            }
            catch 
            {
                Toast.MakeText(this, "Fehler, bitte erneut versuchen!", ToastLength.Long).Show();
            }
        }

        public void aktualisiere_summe(object array, out int summe) 
        {
            try
            {
                int[] a = (int[])array;
                int z;
                int counter = 0;
                summe = 0;

                // Compares references, so only the punkte_I field itself selects the 48-entry
                // path.
                if (array == punkte_I)
                {
                    z = 48;
                }
                else
                {
                    z = 5;
                }

                for (int i = 0; i < z; i++)
                {
                    // Grouped as (z == 48 && not struck) || z == 5, so every exam counts.
                    if (z == 48 && gestrichen[i] == false || z == 5)
                    {
                        if (z == 5)
                        {
                            counter++;
                        }

                        if (counter > 0 && counter < 4)
                        {
                            if (nachprf[counter - 1] == true)
                            {
                                // Best-case re-exam. Example: 6 written points give (12 + 15) / 3
                                // = 9, and 4 give 23 / 3 ≈ 7.67, which rounds to 8. The fraction
                                // is never .5, so the rounding mode does not matter.
                                nach_nachprf[i] = (int)Math.Round((2 * a[i] + 15) / 3.0);
                            }
                            else
                            {
                                nach_nachprf[i] = a[i];
                            }
                            summe = summe + nach_nachprf[i];
                        }
                        else
                        {
                            // Exams 4 and 5 have no re-exam and are copied unchanged.
                            if (counter > 3 && counter < 6)
                            {
                                nach_nachprf[i] = a[i];
                            }
                            summe = summe + a[i];
                        }

                    }
                }
            }
            catch 
            {
                // On failure the sum reads 0.
                summe = 0;
                Toast.MakeText(this, "Fehler, bitte erneut versuchen!", ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Writes the label, stores the points at the slot given by the button's Id and re-sums
        /// that block, so the button's Id must be set first.
        /// </summary>
        public void anzeige(int punkte, object button)
        {
            try
            {
                Button quali = (Button)button;

                if (quali.Id <= 48)
                {
                    // Odd Ids are first half-years. Example: Id 3 gives half-year 1, and 3 % 4 ==
                    // 3 gives Klasse 12.
                    if ((quali.Id) % 2 != 0)
                    {
                        hj = 1;
                    }
                    else
                    {
                        hj = 2;
                    }

                    if ((quali.Id) % 4 == 3 || (quali.Id) % 4 == 0)
                    {
                        klasse = 12;
                    }
                    else
                    {
                        klasse = 11;
                    }

                    quali.Text = hj + ". Halbjahr Klasse " + klasse + ": " + punkte;

                    // Every point change re-sums all 48 entries.
                    punkte_I[quali.Id - 1] = punkte;

                    aktualisiere_summe(punkte_I, out summe_I);
                }
                else
                {
                    quali.Text = punkte + "";
                    punkte_II[quali.Id - 49] = punkte;
                    aktualisiere_summe(punkte_II, out summe_II);
                }

                if (punkte != 1)
                {
                    quali.Text = quali.Text + " Punkte";
                }
                else
                {
                    quali.Text = quali.Text + " Punkt";
                }

                // Adds the struck marker to the label for half-year results only.
                if (quali.Id < 49)
                {
                    if (gestrichen[quali.Id - 1])
                    {
                        quali.Text = quali.Text + " (gestrichen)";
                    }
                }
            }
            catch 
            {
                Toast.MakeText(this, "Fehler, bitte erneut versuchen!", ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Maps a selected Id in 21–44 to its subject index in anzahl_s_fx. Example: Id 30 gives
        /// (30 − 19) / 5 = 2 (Sport), and Id 38 gives (38 − 17) / 5 = 4. Ids from 45 up return 999.
        /// </summary>
        public int id_s()
        {
            try
            {
                Button g_button = (Button)gew_button;

                if (g_button.Id > 20 && g_button.Id < 29)
                {
                    return ((g_button.Id - 20) / 5);
                }
                else if (g_button.Id < 33)
                {
                    return ((g_button.Id - 19) / 5);
                }
                else if (g_button.Id > 32 && g_button.Id < 37)
                {
                    return ((g_button.Id - 18) / 5);
                }
                else if (g_button.Id > 36 && g_button.Id < 41)
                {
                    return ((g_button.Id - 17) / 5);
                }
                else if (g_button.Id > 40 && g_button.Id < 45)
                {
                    return ((g_button.Id - 16) / 5);
                }
                else
                {
                    return 999;
                }
            }
            catch 
            {
                Toast.MakeText(this, "Fehler, bitte erneut versuchen!", ToastLength.Long).Show();
                return 999;
            }
        }

        /// <summary>
        /// Toggles the strike on the selected half-year result and keeps the counters in step. When
        /// z is 1 the selection is kept and the strike button refreshed; when z is 0 the selection
        /// is cleared.
        /// </summary>
        public void hj_streichen(int z)
        {
            try
            {
                if (gew_button != null)
                {
     
                    Button gew_quali = (Button)gew_button;

                    if (gew_quali.Id % 2 != 0)
                    {
                        hj = 1;
                    }
                    else
                    {
                        hj = 2;
                    }

                    if (gew_quali.Id % 4 == 3 || gew_quali.Id % 4 == 0)
                    {
                        klasse = 12;
                    }
                    else
                    { klasse = 11; }

                    // Combines the half-year and the Klasse into hj_ges. Example: Id 4 is
                    // half-year 2 of Klasse 12, so hj_ges is 4.
                    if (hj == 1)
                    {
                        if (klasse == 11)
                        {
                            hj_ges = 1;
                        }
                        else
                        {
                            hj_ges = 3;
                        }
                    }
                    else
                    {
                        if (klasse == 11)
                        {
                            hj_ges = 2;
                        }
                        else
                        {
                            hj_ges = 4;
                        }
                    }

                    if (gestrichen[gew_quali.Id - 1] == false)
                    {
                        gestrichen[gew_quali.Id - 1] = true;
                        // Wahlfach (Ids 45–48) has no per-subject counter, and id_s gives no index
                        // for it.
                        if (gew_quali.Id < 45) { anzahl_s_fx[id_s()]++; }
                        anzahl_s_hj[hj_ges - 1]++;
                        anzahl_s++;
                    }
                    else
                    {
                        gestrichen[gew_quali.Id - 1] = false;
                        if (gew_quali.Id < 45) { anzahl_s_fx[id_s()]--; }
                        anzahl_s_hj[hj_ges - 1]--;
                        anzahl_s--;
                    }

                    // Redraws the label so that the "(gestrichen)" suffix appears or disappears.
                    anzeige(punkte_I[gew_quali.Id - 1], gew_quali);

                   if(z == 1)
                    { 
                        update_streichen();
                    }
                   else
                    {
                        // Used when an exam checkbox removes strikes, where the button was
                        // selected only temporarily.
                        gew_button = null; 
                    }

                    aktualisiere_summe(punkte_I, out summe_I);
                }
            }
            catch 
            {
                Toast.MakeText(this, "Fehler, bitte erneut versuchen!", ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Sets the strike button's text, colour and clickability for the selected button, using
        /// pfs, gestrichen and both strike counters.
        /// </summary>
        public void update_streichen()
        {
            try
            {
                Button gew_quali = (Button)gew_button;
                Button ed = FindViewById<Button>(Resource.Id.Streichung);

                // Example: Id 43 gives (43 − 20) / 5 = 4 (Interessenfach), and Id 35 gives (35 −
                // 22) / 5 = 2.
                if (gew_quali.Id > 40 && gew_quali.Id < 49)
                {
                    id_x = (gew_quali.Id - 20) / 5;
                }

                else if (gew_quali.Id > 32 && gew_quali.Id < 41)
                {
                    id_x = (gew_quali.Id - 22) / 5;
                }
                else if (gew_quali.Id > 20 && gew_quali.Id < 29)
                {
                    id_x = (gew_quali.Id - 20) / 5;
                }



                if (gew_quali.Id % 2 != 0)
                {
                    hj = 1;
                }
                else
                {
                    hj = 2;
                }

                if (gew_quali.Id % 4 == 3 || gew_quali.Id % 4 == 0)
                {
                    klasse = 12;
                }
                else
                { klasse = 11; }

                if (hj == 1)
                {
                    if (klasse == 11)
                    {
                        hj_ges = 1;
                    }
                    else
                    {
                        hj_ges = 3;
                    }
                }
                else
                {
                    if (klasse == 11)
                    {
                        hj_ges = 2;
                    }
                    else
                    {
                        hj_ges = 4;
                    }
                }

                if (gew_quali.Id < 49)
                {
                    // Sport (Ids 29–32) can always be struck, and Ids 21–48 only when not chosen
                    // as exam subjects. Ids 1–20 fail both tests.
                    if (((gew_quali.Id > 28) && (gew_quali.Id < 33)) || ((gew_quali.Id > 20) && (pfs[id_x] == false)))
                    {
                        ed.Clickable = true;
                        ed.SetTextColor(Android.Graphics.Color.White);
                        if (gestrichen[gew_quali.Id - 1] == false)
                        {
                            // At most two strikes per subject (Wahlfach is exempt) and two per
                            // half-year. Wahlfach Ids skip the id_s call through short-circuiting.
                            if (((gew_quali.Id) > 44 && (gew_quali.Id) < 49 || anzahl_s_fx[id_s()] < 2) && ((anzahl_s_hj[hj_ges - 1] < 2)))
                            {
                                ed.Text = "Halbjahresergebnis streichen";
                            }
                            else
                            {
                                ed.Clickable = false;
                                ed.SetTextColor(Android.Graphics.Color.Rgb(170, 170, 170));

                                // Names the subject limit when it is reached, and otherwise the
                                // half-year limit.
                                if ((gew_quali.Id) < 45 && anzahl_s_fx[id_s()] == 2)
                                {
                                    ed.Text = "Streichen nicht möglich (Es wurden bereits zwei Halbjahresergbnisse dieses Fachs gestrichen.)";
                                }
                                else
                                {
                                    ed.Text = "Streichen nicht möglich (Es wurden bereits zwei Halbjahresergbnisse dieses Halbjahres gestrichen.)";
                                }
                            }
                        }
                        else
                        {
                            // An already struck result can always be restored.
                            ed.Text = "Streichung entfernen";
                        }


                    }

                    else
                    {
                        ed.Clickable = false;
                        ed.SetTextColor(Android.Graphics.Color.Rgb(170, 170, 170));
                        ed.Text = "Streichen nicht möglich (Das Fach darf nicht gestrichen werden.)";
                    }
                }
                else
                { ed.Clickable = false;
                    ed.SetTextColor(Android.Graphics.Color.Rgb(170, 170, 170));
                    ed.Text = "Streichen nicht möglich (Prüfungsergebnisse dürfen nicht gestrichen werden.)"; }
            }
            catch
            {
                Toast.MakeText(this, "Fehler, bitte erneut versuchen!", ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Makes a result button toggle the selection. The old selection's colour is restored, the
        /// new one is highlighted, and the bar jumps to the stored points.
        /// </summary>
        public void button_betaetigt(Object button, Object check)
       {
            try
            {
                Button quali = (Button)button;
                Button ed = FindViewById<Button>(Resource.Id.Streichung);
                SeekBar waehler = FindViewById<SeekBar>(Resource.Id.seekBar);

                quali.Click += delegate
                {
                    // Restores the colour of the previous selection, even when the same button is
                    // clicked again.
                    if (gew_button != null)
                    {
                        Button gew = (Button)gew_button;
                        gew.SetBackgroundColor(Android.Graphics.Color.MediumSeaGreen);
                    }

                    if (gew_button != quali)
                    {
                        gew_button = quali;
                        quali.SetBackgroundColor(Android.Graphics.Color.SkyBlue);
                        update_streichen();
                    }
                    else
                    {
                        // Clicking the selected button deselects it and resets the strike button
                        // to a disabled look.
                        gew_button = null;
                        ed.Clickable = false;
                        ed.SetTextColor(Android.Graphics.Color.Rgb(170, 170, 170));
                        ed.Text = "Halbjahresergebnis streichen";
                    }

                    if (quali.Id <= 48)
                    {

                        // Moves the bar to the stored value. The seek bar handler sees an equal
                        // value and skips its update.
                        waehler.Progress = punkte_I[quali.Id - 1];
                    }
                    else
                    {
                        waehler.Progress = punkte_II[quali.Id - 49];
                    }


                };
            

            }
            catch
            {
                Toast.MakeText(this, "Fehler, bitte erneut versuchen!", ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Creates four half-year buttons for n2 below 49, or one exam button with an optional
        /// re-exam checkbox otherwise. sport and check2 attach certificate or exam-subject
        /// behaviour.
        /// </summary>
        public void buttons(int n2, Object sport, Object check2)
        {
            try
            {
                abirechner = this;

                LinearLayout mainLayout = FindViewById<LinearLayout>(Resource.Id.Abirechner);

                if (n2 < 49)
                {
                    for (int n1 = 0; n1 <= 3; n1++)
                    {
                        Button Button = new Button(this);
                        Button.Id = n1 + n2;
                        // Labels the button, stores 0 in its slot and re-sums; the Id has to be
                        // set before this call.
                        anzeige(0, Button);
                        mainLayout.AddView(Button);

                        button_betaetigt(Button, check2);

                        if (sport != null)
                        {
                            CheckBox sp = (CheckBox)sport;
                            // Each of the four buttons adds its own handler, so one click on the
                            // checkbox updates all four.
                            sp.Click += delegate
                            {
                                if (sp.Checked == true)
                                {
                                    Button.Clickable = false;
                                    Button.SetTextColor(Android.Graphics.Color.Rgb(170, 170, 170));
                                    // The slot is zeroed first so that the later redraw shows 0
                                    // and the sums drop the old points.
                                    punkte_I[Button.Id - 1] = 0;


                                    // Removes the strike through the usual toggle, with the button
                                    // selected only for that call.
                                    if (gestrichen[Button.Id - 1] == true)
                                    {
                                        gew_button = Button;
                                        hj_streichen(1);
                                        gew_button = null;
                                    }
                                    else
                                    {

                                        anzeige(0, Button);
                                    }

                                }
                                else
                                {
                                    // Unchecking re-enables the button, but the points stay at 0
                                    // until changed.
                                    Button.Clickable = true;
                                    Button.SetTextColor(Android.Graphics.Color.White);
                                }



                            };
                        }

                        if (check2 != null)
                        {
                            CheckBox ch = (CheckBox)check2;
                            ch.Click += delegate
                            {
                                // Choosing the subject as an exam subject removes its strikes.
                                // hj_streichen(0) also clears the selection.
                                if (ch.Checked && gestrichen[Button.Id - 1] == true)
                                {
                                    gew_button = Button;
                                    hj_streichen(0);
                                }
                            };
                        }



                    }
                }
                else
                {
                    Button Button = new Button(this);
                    Button.Id = n2;
                    // Exam buttons get their label directly; their slots already start at 0.
                    Button.Text = "0 Punkte";
                    mainLayout.AddView(Button);

                    if (n2 < 52)
                    {
                        CheckBox nachprf_check = new CheckBox(this);
                        // Ids 54–56 stay clear of the result button Ids 1–53.
                        nachprf_check.Id = n2 + 5;
                        nachprf_check.Text = "Mündliche Nachprüfung? (berechnet bestmögliches Ergebnis)";
                        mainLayout.AddView(nachprf_check);

                        nachprf_check.Click += delegate
                        {
                            if (nachprf_check.Checked == false)
                            {
                                // n2 − 49 maps exams 49–51 to nachprf slots 0–2.
                                nachprf[n2 - 49] = false;
                                anzahl_nachprf--;
                            }
                            else
                            {
                                nachprf[n2 - 49] = true;
                                anzahl_nachprf++;
                            }
                            // Re-sums at once so that summe_II and nach_nachprf reflect the
                            // re-exam choice.
                            aktualisiere_summe(punkte_II, out summe_II);
                        };
                    }

                    button_betaetigt(Button, null);
                }
            }
            catch
            {
                Toast.MakeText(this, "Fehler, bitte erneut versuchen!", ToastLength.Long).Show();
            }
        }
    }
}
