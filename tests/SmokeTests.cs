using Xunit;
public class SmokeTests : GameTest { [Fact] public void Builds() { Assert.True(true); } }
