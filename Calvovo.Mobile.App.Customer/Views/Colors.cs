/*
 * Defines the app's named colour palette as static read-only Xamarin.Forms Color fields, each
 * parsed from a hex string by Color.FromHex when the class's static fields are initialised.
 * Six-digit strings give opaque colours, while eight-digit strings put the alpha byte first, as
 * #AARRGGBB. The class has no mutable state and needs no call order; callers read fields directly,
 * such as Colors.CalvovoBlue. The fields form brand families with graded tints, two grey ramps,
 * translucent whites and a group of standalone or repeated named colours.
 */
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views
{
	/// <summary>
	/// Being static, the class is never instantiated, and because every field is readonly, no field
	/// can be reassigned after static initialisation. To change a colour, edit its hex string here,
	/// and every place that reads the field picks up the new value.
	/// </summary>
	public static class Colors
	{
		/// <summary>
		/// Each brand family has a base colour, a Dark1 step darker, and Light1 to Light5 stepping
		/// paler towards near-white. For example, CalvovoBlue #015294 rises to Light5 #D9E1E8.
		/// </summary>
		public static readonly Color CalvovoBlue = Color.FromHex("#015294");
		/// <summary>
		/// Dark1 is a small step down from the base. From #015294 to #024882, green drops from 0x52
		/// (82) to 0x48 (72) and blue from 0x94 (148) to 0x82 (130).
		/// </summary>
		public static readonly Color CalvovoBlueDark1 = Color.FromHex("#024882");
		/// <summary>
		/// Blue is the only family with a Dark2; every other family stops at Dark1.
		/// </summary>
		public static readonly Color CalvovoBlueDark2 = Color.FromHex("#264653");
		public static readonly Color CalvovoBlueLight1 = Color.FromHex("#19629D");
		public static readonly Color CalvovoBlueLight2 = Color.FromHex("#4981B0");
		public static readonly Color CalvovoBlueLight3 = Color.FromHex("#7AA2C3");
		public static readonly Color CalvovoBlueLight4 = Color.FromHex("#A9C2D5");
		public static readonly Color CalvovoBlueLight5 = Color.FromHex("#D9E1E8");
		public static readonly Color CalvovoSky = Color.FromHex("#0376BB");
		public static readonly Color CalvovoSkyDark1 = Color.FromHex("#19557F");
		public static readonly Color CalvovoSkyLight1 = Color.FromHex("#1B82C0");
		public static readonly Color CalvovoSkyLight2 = Color.FromHex("#328EC6");
		public static readonly Color CalvovoSkyLight3 = Color.FromHex("#63A8D1");
		public static readonly Color CalvovoSkyLight4 = Color.FromHex("#92C0DC");
		public static readonly Color CalvovoSkyLight5 = Color.FromHex("#C3DAE7");
		public static readonly Color CalvovoSand = Color.FromHex("#CCBD8F");
		public static readonly Color CalvovoSandDark1 = Color.FromHex("#BAAD83");
		public static readonly Color CalvovoSandLight1 = Color.FromHex("#D3C7A2");
		public static readonly Color CalvovoSandLight2 = Color.FromHex("#DBD2B7");
		public static readonly Color CalvovoSandLight3 = Color.FromHex("#E3DDCA");
		public static readonly Color CalvovoSandLight4 = Color.FromHex("#EBE8DF");
		public static readonly Color CalvovoSandLight5 = Color.FromHex("#EDECE7");
		public static readonly Color CalvovoGold = Color.FromHex("#FAC832");
		public static readonly Color CalvovoGoldDark1 = Color.FromHex("#F8B532");
		public static readonly Color CalvovoGoldLight1 = Color.FromHex("#F8CE4E");
		public static readonly Color CalvovoGoldLight2 = Color.FromHex("#F7D97F");
		public static readonly Color CalvovoGoldLight3 = Color.FromHex("#F5E1A5");
		public static readonly Color CalvovoGoldLight4 = Color.FromHex("#F4EACC");
		public static readonly Color CalvovoGoldLight5 = Color.FromHex("#F2EDDE");
		public static readonly Color CalvovoLawn = Color.FromHex("#8CC442");
		public static readonly Color CalvovoLawnDark1 = Color.FromHex("#78A938");
		public static readonly Color CalvovoLawnLight1 = Color.FromHex("#96C853");
		public static readonly Color CalvovoLawnLight2 = Color.FromHex("#B5D789");
		public static readonly Color CalvovoLawnLight3 = Color.FromHex("#C9DFAB");
		public static readonly Color CalvovoLawnLight4 = Color.FromHex("#DEE9CF");
		public static readonly Color CalvovoLawnLight5 = Color.FromHex("#E7EDE0");
		public static readonly Color CalvovoOrange = Color.FromHex("#E89528");
		public static readonly Color CalvovoOrangeDark1 = Color.FromHex("#E1850E");
		public static readonly Color CalvovoOrangeLight1 = Color.FromHex("#E99E3C");
		public static readonly Color CalvovoOrangeLight2 = Color.FromHex("#EAA750");
		public static readonly Color CalvovoOrangeLight3 = Color.FromHex("#EAB064");
		public static readonly Color CalvovoOrangeLight4 = Color.FromHex("#EDC48D");
		public static readonly Color CalvovoOrangeLight5 = Color.FromHex("#F0E0CA");
		public static readonly Color CalvovoPool = Color.FromHex("#47B4BC");
		public static readonly Color CalvovoPoolDark1 = Color.FromHex("#2299A2");
		public static readonly Color CalvovoPoolLight1 = Color.FromHex("#58BAC1");
		public static readonly Color CalvovoPoolLight2 = Color.FromHex("#7AC6CC");
		public static readonly Color CalvovoPoolLight3 = Color.FromHex("#94D0D4");
		public static readonly Color CalvovoPoolLight4 = Color.FromHex("#ADD9DC");
		public static readonly Color CalvovoPoolLight5 = Color.FromHex("#C7E2E4");
		public static readonly Color CalvovoSlate = Color.FromHex("#5A7184");
		public static readonly Color CalvovoSlateDark1 = Color.FromHex("#4D6273");
		public static readonly Color CalvovoSlateLight1 = Color.FromHex("#697E8F");
		public static readonly Color CalvovoSlateLight2 = Color.FromHex("#788A9A");
		public static readonly Color CalvovoSlateLight3 = Color.FromHex("#8F9DAA");
		public static readonly Color CalvovoSlateLight4 = Color.FromHex("#A6B2BB");
		public static readonly Color CalvovoSlateLight5 = Color.FromHex("#C4CBD1");
		public static readonly Color CalvovoYellowGreen = Color.FromHex("#C1CF00");
		public static readonly Color CalvovoYellowGreenDark1 = Color.FromHex("#B2BF02");
		public static readonly Color CalvovoYellowGreenLight1 = Color.FromHex("#C6D218");
		public static readonly Color CalvovoYellowGreenLight2 = Color.FromHex("#CFD948");
		public static readonly Color CalvovoYellowGreenLight3 = Color.FromHex("#DAE179");
		public static readonly Color CalvovoYellowGreenLight4 = Color.FromHex("#E3E7A9");
		public static readonly Color CalvovoYellowGreenLight5 = Color.FromHex("#E9EBC2");
		public static readonly Color CalvovoOcean = Color.FromHex("#14ADCC");
		public static readonly Color CalvovoOceanDark1 = Color.FromHex("#0095BB");
		public static readonly Color CalvovoOceanLight1 = Color.FromHex("#40BAD3");
		public static readonly Color CalvovoOceanLight2 = Color.FromHex("#6DC9DB");
		public static readonly Color CalvovoOceanLight3 = Color.FromHex("#8ED3E1");
		public static readonly Color CalvovoOceanLight4 = Color.FromHex("#AFDDE6");
		public static readonly Color CalvovoOceanLight5 = Color.FromHex("#DBEAED");
		/// <summary>
		/// In the grey ramps a higher Dark number is darker. DarkGrey #2E2E2E falls through Dark1
		/// #292929, Dark2 #242424 and Dark3 #181818 to Dark4, which is pure black.
		/// </summary>
		public static readonly Color DarkGrey = Color.FromHex("#2E2E2E");
		public static readonly Color DarkGreyDark4 = Color.FromHex("#000000");
		public static readonly Color DarkGreyDark3 = Color.FromHex("#181818");
		public static readonly Color DarkGreyDark2 = Color.FromHex("#242424");
		public static readonly Color DarkGreyDark1 = Color.FromHex("#292929");
		/// <summary>
		/// The Light steps climb from #404040 to #757575 and stop at Light4, so this ramp has no
		/// Light5.
		/// </summary>
		public static readonly Color DarkGreyLight1 = Color.FromHex("#404040");
		public static readonly Color DarkGreyLight2 = Color.FromHex("#525252");
		public static readonly Color DarkGreyLight3 = Color.FromHex("#636363");
		public static readonly Color DarkGreyLight4 = Color.FromHex("#757575");
		/// <summary>
		/// LightGrey is ordered the same way around #BFBFBF, from Dark4 #969595 up to Dark1 #B4B4B4
		/// and on through the Light steps. It is the only grey ramp with a Light5.
		/// </summary>
		public static readonly Color LightGrey = Color.FromHex("#BFBFBF");
		public static readonly Color LightGreyDark4 = Color.FromHex("#969595");
		public static readonly Color LightGreyDark3 = Color.FromHex("#A09F9F");
		public static readonly Color LightGreyDark2 = Color.FromHex("#AAAAAA");
		public static readonly Color LightGreyDark1 = Color.FromHex("#B4B4B4");
		public static readonly Color LightGreyLight1 = Color.FromHex("#CDCDCD");
		public static readonly Color LightGreyLight2 = Color.FromHex("#DBDBDB");
		public static readonly Color LightGreyLight3 = Color.FromHex("#E9E9E9");
		public static readonly Color LightGreyLight4 = Color.FromHex("#F7F7F7");
		public static readonly Color LightGreyLight5 = Color.FromHex("#F5F6F6");
		public static readonly Color DarkGrayishRed = Color.FromHex("#4D4B4B");
		/// <summary>
		/// Several separate reds exist, each with its own value: InputError #C53B3B, Reddish
		/// #C84848, ChestnutRose #CC5F5F and Red #FF0808. Editing one leaves the others unchanged.
		/// </summary>
		public static readonly Color InputError = Color.FromHex("#C53B3B");
		public static readonly Color Lynch = Color.FromHex("#727A80");
		/// <summary>
		/// Despite its name, this is not pure white. #F8F8FF sets blue to the full 0xFF and red and
		/// green to 0xF8 (248), which gives a faint blue tint, while the translucent whites below
		/// use pure #FFFFFF RGB.
		/// </summary>
		public static readonly Color White = Color.FromHex("#F8F8FF");
		/// <summary>
		/// The leading pair is alpha: 0xD8 = 216/255 ≈ 85%, which matches the suffix on the name.
		/// </summary>
		public static readonly Color White85 = Color.FromHex("#D8FFFFFF");
		/// <summary>
		/// Alpha 0xBF = 191/255 ≈ 75%.
		/// </summary>
		public static readonly Color White75 = Color.FromHex("#BFFFFFFF");
		/// <summary>
		/// Alpha 0x8A = 138/255 ≈ 54%.
		/// </summary>
		public static readonly Color White54 = Color.FromHex("#8AFFFFFF");
		/// <summary>
		/// From here several named colours repeat brand values as separate fields: BlueGrey =
		/// CalvovoSlate, Cerulean = CalvovoSky, CloudyBlue = CalvovoBlueLight4, DarkishBlue =
		/// CalvovoBlueDark1, Greyblue = CalvovoBlueLight3, PaleGrey = CalvovoBlueLight5,
		/// PeacockBlue = CalvovoBlue, Slate = CalvovoSlateDark1, WindowsBlue = CalvovoSkyLight2.
		/// Editing one leaves its twin unchanged.
		/// </summary>
		public static readonly Color BlueGrey = Color.FromHex("#5A7184");
		/// <summary>
		/// This is close to CalvovoGold #FAC832 but is its own value, so it is not a twin of any
		/// brand colour.
		/// </summary>
		public static readonly Color BrightSun = Color.FromHex("#FBC73E");
		public static readonly Color Cerulean = Color.FromHex("#0376BB");
		public static readonly Color CloudyBlue = Color.FromHex("#A9C2D5");
		/// <summary>
		/// This uses the same D8 (≈85%) alpha as White85, laid over CloudyBlue's RGB #A9C2D5.
		/// Changing CloudyBlue does not update this field.
		/// </summary>
		public static readonly Color CloudyBlue85 = Color.FromHex("#D8A9C2D5");
		public static readonly Color DarkishBlue = Color.FromHex("#024882");
		public static readonly Color DirectoireBlue = Color.FromHex("#0067AD");
		public static readonly Color Greyblue = Color.FromHex("#7AA2C3");
		public static readonly Color GreyishBlue = Color.FromHex("#5E88A1");
		/// <summary>
		/// This RGB differs from LightBlueGrey67's: #C3D4E2 here against #C3DAE7 there. The 67
		/// variant is therefore not this colour made translucent.
		/// </summary>
		public static readonly Color LightBlueGrey = Color.FromHex("#C3D4E2");
		/// <summary>
		/// Alpha AC = 172/255 ≈ 67%, over RGB #C3DAE7, the same RGB as CalvovoSkyLight5.
		/// </summary>
		public static readonly Color LightBlueGrey67 = Color.FromHex("#ACC3DAE7");
		/// <summary>
		/// #0979BD is near CalvovoSky and Cerulean (#0376BB) but is a separate value.
		/// </summary>
		public static readonly Color Lochmara = Color.FromHex("#0979BD");
		public static readonly Color PaleGrey = Color.FromHex("#D9E1E8");
		/// <summary>
		/// This is PaleGrey's RGB #D9E1E8 at D8 alpha (≈85%), built the same way as CloudyBlue85.
		/// </summary>
		public static readonly Color PaleGrey85 = Color.FromHex("#D8D9E1E8");
		public static readonly Color PeacockBlue = Color.FromHex("#015294");
		public static readonly Color Reddish = Color.FromHex("#C84848");
		public static readonly Color Slate = Color.FromHex("#4D6273");
		public static readonly Color WindowsBlue = Color.FromHex("#328EC6");
		public static readonly Color Red = Color.FromHex("#FF0808");
		/// <summary>
		/// This is close to BlueGrey and CalvovoSlate (#5A7184) but is a separate value, so editing
		/// those leaves it unchanged.
		/// </summary>
		public static readonly Color BayouxBlue = Color.FromHex("#56697A");
		public static readonly Color ChestnutRose = Color.FromHex("#CC5F5F");
	}
}
