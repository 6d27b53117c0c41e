using Objects;
using Xunit;

namespace Tests.Objects
{
    public class RequestResponseTests
    {
        [Fact]
        public void AResponseEqualsItsDataUnlessItIsMissingOrFaulted()
        {
            var ok = new RequestResponse<string>("user");
            Assert.True(ok == "user");
            Assert.True(ok != "other");
            Assert.Equal(new RequestResponse<string>("user"), ok);
            Assert.Equal(new RequestResponse<string>("user").GetHashCode(), ok.GetHashCode());

            var faulted = new RequestResponse<string>("user") { isFaulted = true };
            Assert.False(faulted == "user");
            Assert.True(faulted != "user");
            Assert.NotEqual(faulted, ok);

            RequestResponse<string> missing = null;
            Assert.False(missing == "user");
            Assert.True(missing != "user");
        }
    }
}
