using RubiconServer;
using RubiconServer.Enums;
using RubiconServer.Extensions;
using Xunit;

namespace RubiconServer.Tests
{
    /// <summary>
    /// ResourceLibrary's lists show each enum member with the text RubiconServer's GetString gives it.
    /// </summary>
    public class ResourceRulesTests
    {
        [Fact]
        public void MembersOfferedInListsHaveTheirOwnText()
        {
            Assert.False(string.IsNullOrEmpty(ReaderInterface.Rs485.GetString()));
            Assert.False(string.IsNullOrEmpty(ReaderInterface.Wiegand44.GetString()));
            // The use-case filter lists every TCUsecase member.
            Assert.All(System.Enum.GetValues<TCUsecase>(), uc => Assert.DoesNotContain("Неизвестная", uc.GetString()));
            Assert.False(string.IsNullOrEmpty(ConfigType.Ladoga_zones.GetString()));
            var unknown = ((BusterMode)0xFF).GetString();
            Assert.NotEqual(unknown, BusterMode.OnTamper.GetString());
            Assert.NotEqual(unknown, BusterMode.OnAlarm.GetString());
            Assert.NotEqual(BusterMode.OnTamper.GetString(), BusterMode.OnAlarm.GetString());
        }
    }
}
