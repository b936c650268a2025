/*
 * Checks that starting from the icon ends on BelverixApp, with the splash gone and Guadalajara
 * listed.
 */
using AndroidStandIn;
using Xunit;

namespace cyvelin.Tests
{
	public class StartTests : PhoneTest
	{
		[Fact]
		public void TheLauncherSplashLeadsToTheCityList ()
		{
			Assert.Equal ("BelverixApp", Activity);
			Assert.DoesNotContain (Phone.Stack, a => a is SplashActivity);
			Assert.Contains ("Guadalajara", Screen);
		}
	}
}
