using Xamarin.Forms;

namespace XFappPrueba
{
	/// <summary>
	/// The game's banner view. On a phone an ad network fills it; here it stays empty.
	/// </summary>
	public class AdBanner : View
	{
		public enum Sizes
		{
			Standardbanner
		}

		public Sizes Size { get; set; }
	}
}
