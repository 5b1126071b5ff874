using Microsoft.Phone.Marketplace;
using Microsoft.Phone.Tasks;
using Fusion.Interop;

namespace Fusion
{
	public class Marketplace : IMarketplace
	{
		/// <summary>
		/// 1 while the app runs as a trial.
		/// </summary>
		public sbyte isTrial()
		{
			return (sbyte)(new LicenseInformation().IsTrial() ? 1 : 0);
		}

		public void showMarketplace()
		{
			new MarketplaceDetailTask().Show();
		}
	}
}
