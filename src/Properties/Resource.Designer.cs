#pragma warning disable 1591

namespace Test_App_Vertretungsplan_1 {
	
	
	/// <summary>
	///  Ressourcen-Klasse, die auf Ressourcenkennungen verweist.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
		}
		
		public class Animation {
			
			// aapt resource value: 0x7f040000
			public const int slide_right = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int slide_up = 2130968577;
			
			static Animation() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation() {
			}
		}
		
		public class Attribute {
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int Anmelden_Button_Style = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int icon = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int settings = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int Standard_Button_Style = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int Verlauf_Hintergrund = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int Button = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int button = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int button_shape2 = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int roundbutton = 2130837512;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			// aapt resource value: 0x7f07000b
			public const int MyButton = 2131165195;
			
			// aapt resource value: 0x7f070010
			public const int anmelden = 2131165200;
			
			// aapt resource value: 0x7f070016
			public const int button1 = 2131165206;
			
			// aapt resource value: 0x7f07001a
			public const int button10 = 2131165210;
			
			// aapt resource value: 0x7f07001b
			public const int button11 = 2131165211;
			
			// aapt resource value: 0x7f07001c
			public const int button12 = 2131165212;
			
			// aapt resource value: 0x7f07001d
			public const int button13 = 2131165213;
			
			// aapt resource value: 0x7f070020
			public const int button2 = 2131165216;
			
			// aapt resource value: 0x7f070017
			public const int button3 = 2131165207;
			
			// aapt resource value: 0x7f070018
			public const int button4 = 2131165208;
			
			// aapt resource value: 0x7f070019
			public const int button7 = 2131165209;
			
			// aapt resource value: 0x7f07001e
			public const int button8 = 2131165214;
			
			// aapt resource value: 0x7f07001f
			public const int button9 = 2131165215;
			
			// aapt resource value: 0x7f070008
			public const int checkBox1 = 2131165192;
			
			// aapt resource value: 0x7f070009
			public const int checkBox2 = 2131165193;
			
			// aapt resource value: 0x7f070015
			public const int checkBox3 = 2131165205;
			
			// aapt resource value: 0x7f070014
			public const int checkBox4 = 2131165204;
			
			// aapt resource value: 0x7f070007
			public const int editText1 = 2131165191;
			
			// aapt resource value: 0x7f07000d
			public const int fan = 2131165197;
			
			// aapt resource value: 0x7f07000c
			public const int gridView1 = 2131165196;
			
			// aapt resource value: 0x7f070004
			public const int linearLayout1 = 2131165188;
			
			// aapt resource value: 0x7f07000f
			public const int relativeLayout1 = 2131165199;
			
			// aapt resource value: 0x7f070003
			public const int scrollView1 = 2131165187;
			
			// aapt resource value: 0x7f070011
			public const int spinner1 = 2131165201;
			
			// aapt resource value: 0x7f070012
			public const int spinner2 = 2131165202;
			
			// aapt resource value: 0x7f070002
			public const int Streichung = 2131165186;
			
			// aapt resource value: 0x7f07000a
			public const int switch1 = 2131165194;
			
			// aapt resource value: 0x7f070000
			public const int textView1 = 2131165184;
			
			// aapt resource value: 0x7f070005
			public const int textView2 = 2131165189;
			
			// aapt resource value: 0x7f070006
			public const int textView3 = 2131165190;
			
			// aapt resource value: 0x7f070001
			public const int seekBar = 2131165185;
			
			// aapt resource value: 0x7f070013
			public const int webView1 = 2131165203;
			
			// aapt resource value: 0x7f07000e
			public const int weu = 2131165198;
			
			// aapt resource value: 0x7f070021
			public const int linearLayout = 2131165217;
			
			// aapt resource value: 0x7f070022
			public const int button = 2131165218;
			
			// aapt resource value: 0x7f070023
			public const int nachDetail_layout = 2131165219;
			
			// aapt resource value: 0x7f070024
			public const int linearLayout_Einschr = 2131165220;
			
			// aapt resource value: 0x7f070025
			public const int Hauptfenster = 2131165221;
			
			// aapt resource value: 0x7f070026
			public const int Abirechner = 2131165222;
			
			// aapt resource value: 0x7f070027
			public const int anmeldename = 2131165223;
			
			// aapt resource value: 0x7f070028
			public const int kennwort = 2131165224;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Layout {
			
			// aapt resource value: 0x7f030000
			public const int AbirechnerLayout = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int appinfo = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int Ausgabe_Rechner = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int BereitsDetail = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int Durchschnittsrechner = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int Eingabe_Rechner = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int EinschrDetail = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int Einschreibungen = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int Login = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int Main = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int NachhilfeView = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int NachhilfeDetailView = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int NachrichtenView = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int NeuDetail = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int Optionen = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int SchuleInfo = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int Splan = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int Startseite = 2130903057;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f060001
			public const int Anzeige_Einschreibungen = 2131099649;
			
			// aapt resource value: 0x7f060000
			public const int ApplicationName = 2131099648;
			
			// aapt resource value: 0x7f060002
			public const int Auswahl_Einschreibungen = 2131099650;
			
			// aapt resource value: 0x7f060003
			public const int Bereits_eingeschr = 2131099651;
			
			// aapt resource value: 0x7f060004
			public const int Einschr_offen = 2131099652;
			
			// aapt resource value: 0x7f060005
			public const int Einwahl_Einschr = 2131099653;
			
			// aapt resource value: 0x7f060007
			public const int Loeschen_Einwahl = 2131099655;
			
			// aapt resource value: 0x7f060008
			public const int Login = 2131099656;
			
			// aapt resource value: 0x7f060010
			public const int Nachhilfe_Angebot = 2131099664;
			
			// aapt resource value: 0x7f060011
			public const int Nachhilfe_Angebot_Veranstaltung = 2131099665;
			
			// aapt resource value: 0x7f060012
			public const int Nachhilfe_Bereits = 2131099666;
			
			// aapt resource value: 0x7f060013
			public const int Nachhilfe_Bereits_Einzeln = 2131099667;
			
			// aapt resource value: 0x7f060014
			public const int Nachhilfe_Eintragen = 2131099668;
			
			// aapt resource value: 0x7f060015
			public const int Nachhilfe_Loeschen = 2131099669;
			
			// aapt resource value: 0x7f060016
			public const int Nachhilfe_Nutzbar = 2131099670;
			
			// aapt resource value: 0x7f060017
			public const int Nachhilfe_Veranstaltung_Schueler = 2131099671;
			
			// aapt resource value: 0x7f060018
			public const int News = 2131099672;
			
			// aapt resource value: 0x7f060019
			public const int T_out = 2131099673;
			
			// aapt resource value: 0x7f06000b
			public const int Schulinfo = 2131099659;
			
			// aapt resource value: 0x7f060009
			public const int Splan = 2131099657;
			
			// aapt resource value: 0x7f06000a
			public const int Splan_Navbar = 2131099658;
			
			// aapt resource value: 0x7f06000c
			public const int Suche_Gruppennr = 2131099660;
			
			// aapt resource value: 0x7f06000d
			public const int Suche_Gruppennr2 = 2131099661;
			
			// aapt resource value: 0x7f06000e
			public const int Vplan = 2131099662;
			
			// aapt resource value: 0x7f06000f
			public const int Vplan_Navbar = 2131099663;
			
			// aapt resource value: 0x7f060006
			public const int loeschen = 2131099654;
			
			// aapt resource value: 0x7f06001a
			public const int Server_anzahl_gruppen = 2131099674;
			
			// aapt resource value: 0x7f06001b
			public const int Server_Bereits = 2131099675;
			
			// aapt resource value: 0x7f06001c
			public const int ertem_bereits = 2131099676;
			
			// aapt resource value: 0x7f06001d
			public const int Server_GruppenInfo = 2131099677;
			
			// aapt resource value: 0x7f06001e
			public const int gr_makt_g_anzahl = 2131099678;
			
			// aapt resource value: 0x7f06001f
			public const int link15 = 2131099679;
			
			// aapt resource value: 0x7f060020
			public const int link17 = 2131099680;
			
			// aapt resource value: 0x7f060021
			public const int pruf_za = 2131099681;
			
			// aapt resource value: 0x7f060022
			public const int link25 = 2131099682;
			
			// aapt resource value: 0x7f060023
			public const int link26 = 2131099683;
			
			// aapt resource value: 0x7f060024
			public const int link18 = 2131099684;
			
			// aapt resource value: 0x7f060025
			public const int link19 = 2131099685;
			
			// aapt resource value: 0x7f060026
			public const int loes_sus_auser_gr = 2131099686;
			
			// aapt resource value: 0x7f060027
			public const int link20 = 2131099687;
			
			// aapt resource value: 0x7f060028
			public const int getNachhilfesListeHTML = 2131099688;
			
			// aapt resource value: 0x7f060029
			public const int getAnderemListeHTML = 2131099689;
			
			// aapt resource value: 0x7f06002a
			public const int getAngebotListeHTML = 2131099690;
			
			// aapt resource value: 0x7f06002b
			public const int getVeranstaltungListeHTML = 2131099691;
			
			// aapt resource value: 0x7f06002c
			public const int getModusHTML = 2131099692;
			
			// aapt resource value: 0x7f06002d
			public const int joinVeranstaltungHTML = 2131099693;
			
			// aapt resource value: 0x7f06002e
			public const int leaveVeranstaltungHTML = 2131099694;
			
			// aapt resource value: 0x7f06002f
			public const int getSchuelerListeHTML = 2131099695;
			
			// aapt resource value: 0x7f060030
			public const int getHTMLAnkuendigung = 2131099696;
			
			// aapt resource value: 0x7f060031
			public const int VerPlanKlasseClient = 2131099697;
			
			// aapt resource value: 0x7f060032
			public const int userdaten = 2131099698;
			
			// aapt resource value: 0x7f060033
			public const int rest_link = 2131099699;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			// aapt resource value: 0x7f050000
			public const int FsmTheme = 2131034112;
			
			// aapt resource value: 0x7f050001
			public const int dialog_animation = 2131034113;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
