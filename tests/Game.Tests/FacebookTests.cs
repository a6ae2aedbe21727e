using System.Collections.Generic;
using Engine.Facebook;
using Xunit;

namespace Game.Tests
{
	public class FacebookTests
	{
		[Fact]
		public void LoginReportsFailureThroughItsCallbackWhenNobodyIsSignedIn()
		{
			List<bool> results = new List<bool>();

			// The first login initialises the SDK on the way; the second finds it initialised.

			FacebookManager.ExLogin(ok => results.Add(ok));
			FacebookManager.ExLogin(ok => results.Add(ok), "public_profile");

			Assert.Equal(new[] { false, false }, results);
			Assert.False(FacebookManager.IsLogin);
		}
	}
}
