using System;
using System.Linq;
using Xamarin.Forms;
using Xunit;
using static PriteVel.Tests.Phone;

namespace PriteVel.Tests
{
    public class LaunchTests
    {
        [Fact]
        public void FirstLaunchCopiesAndUpgradesTheDatabaseThenEachLaunchIsCounted()
        {
            using (var phone = Launch())
            {
                Assert.Contains("[toast] Welcome to PriteVel", phone.Screen);
                Assert.Equal(1, Db<int>("SELECT version FROM version"));
                Assert.Equal(DateTime.Now.ToString("dd/MM/yyyy"), Db<string>("SELECT showDate FROM appUpdate"));
                Assert.Equal(1, Db<int>("SELECT likeCount FROM applike"));
                Assert.Equal(6, phone.Items("CategoryFlowList").Count());
            }
            using (Launch(fresh: false))
                Assert.Equal(2, Db<int>("SELECT likeCount FROM applike"));
        }
    }
}
