/*
 * Each fact round-trips a generated message through ToByteArray and ParseFrom, or checks Build: a
 * negative id, a repeated int field and a non-ASCII string survive, a nested commodity list keeps
 * its entry, and a builder lacking required fields reports itself uninitialized and refuses to
 * build.
 */
using System.Linq;
using Google.ProtocolBuffers;
using Xunit;

namespace Game.Tests
{
    // The protocol-buffer messages of the team, exchange and chamber services: a message built with
    // its builder, written to bytes and parsed back, gives the same fields.
    public class ProtoMessageTests
    {
        [Fact]
        public void TeamTargetComesBackWithItsFields()
        {
            var sent = TeamClient.SetTeamTarget.CreateBuilder()
                .SetTeamTargetType(TeamClient.TeamTargetType.Customized)
                .SetPredefinedTargetId(-7)
                .SetLevelFloor(30).SetLevelCeiling(60)
                .AddRangeFactionNeeds(new[] { 1, 3, 5 })
                .SetTargetDescription("一起打副本")
                .Build();

            var got = TeamClient.SetTeamTarget.ParseFrom(sent.ToByteArray());

            Assert.Equal(TeamClient.TeamTargetType.Customized, got.TeamTargetType);
            Assert.Equal(-7, got.PredefinedTargetId);
            Assert.Equal(60, got.LevelCeiling);
            Assert.Equal(new[] { 1, 3, 5 }, got.FactionNeedsList.ToArray());
            Assert.Equal("一起打副本", got.TargetDescription);
        }

        [Fact]
        public void ChamberPageKeepsItsCommodities()
        {
            // The commodity is passed as an unbuilt builder; AddCommodities takes it, and the
            // parsed list must hold exactly one entry, since Single throws otherwise.
            var item = ChamberClient.PricePageResponse.Types.Commodity.CreateBuilder().SetCommodityId(11).SetPrice(250).SetDailyLimit(3);
            var sent = ChamberClient.PricePageResponse.CreateBuilder().SetMajor(2).SetPageIndex(1).AddCommodities(item).Build();

            var got = ChamberClient.PricePageResponse.ParseFrom(sent.ToByteArray());

            Assert.Equal(2, got.Major);
            Assert.Equal(250, got.CommoditiesList.Single().Price);
        }

        [Fact]
        public void ExchangeCommodityMissingRequiredFieldsIsRefused()
        {
            // Only Id is set, so the other required fields of Commodity stay unset.
            var partial = ExchangeClient.Commodity.CreateBuilder().SetId(1);
            Assert.False(partial.IsInitialized);
            // ThrowsAny passes for Exception or any subclass, so the test pins the refusal, not
            // the exception type.
            Assert.ThrowsAny<System.Exception>(() => partial.Build());
        }
    }
}
