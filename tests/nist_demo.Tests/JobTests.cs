using Xunit;

namespace nist_demo.Tests
{
	// Each job, clicked in the started program as a user would.
	public class JobTests
	{
		[Fact]
		public void Register_reaches_the_library_which_refuses()
		{
			Assert.Empty(Gui.Click("RegisterButton"));
			Assert.Equal(-1, Form1.RegisterNIST());
		}
	}
}
