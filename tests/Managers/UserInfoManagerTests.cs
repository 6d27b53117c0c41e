using Managers.InfoManagers;
using Objects;
using UnityEngine;
using Xunit;

namespace Tests.Managers
{
    public class UserInfoManagerTests
    {
        [Fact]
        public void ThePlayersAccountIsReadFromTheBackend()
        {
            using var backend = new LocalBackend();
            var users = new GameObject("users").AddComponent<UserInfoManager>();
            try
            {
                var info = users.GetUserInfo();
                Assert.Equal("/user/info", backend.Answer("{\"isSuccess\":true,\"body\":{\"User\":{\"FirstName\":\"Goose\"}}}").path);
                Assert.True(info.Wait(5000));
                Assert.Equal(EApiResponse.SUCCESS, info.Result.Status);
                Assert.Equal("Goose", info.Result.Data.FirstName);
            }
            finally
            {
                Object.DestroyImmediate(users.gameObject);
            }
        }

        [Fact]
        public void AnExpiredSessionAndARefusedRequestComeBackFaultedWithTheirTexts()
        {
            using var backend = new LocalBackend();
            var users = new GameObject("users").AddComponent<UserInfoManager>();
            try
            {
                var expired = users.GetUserInfo();
                backend.Answer("", 401);
                Assert.True(expired.Wait(5000));
                Assert.Equal(EApiResponse.FAILURE_TOKEN_EXPIRED, expired.Result.Status);
                Assert.Equal(ErrorTexts.SESSION_EXPIRED, expired.Result.error.readableMessage);

                var kicked = users.GetUserInfo();
                backend.Answer("kicked until 2031-05-04T10:00:00Z", 400);
                Assert.True(kicked.Wait(5000));
                Assert.False(kicked.Result.Success);
                Assert.StartsWith("Kicked until ", kicked.Result.error.readableMessage);
            }
            finally
            {
                Object.DestroyImmediate(users.gameObject);
            }
        }
    }
}
