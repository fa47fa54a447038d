/*
 * xUnit tests of the account rules beneath the dialogs. They cover the cached-user text that
 * UserInfo reads and writes, the order PrivilegeItem gives when sorted, reading a price out of
 * display text, and what DeepClone copies.
 */
using System;
using System.Linq;
using EasyPay.Utils;
using Xunit;

namespace EasyPay.Tests
{
    // The WPF dialogs do not run here; these tests cover the account rules beneath them.
    public class AccountTests
    {
        [Fact]
        public void UserCache_ReadsTheSavedUserBackOrNothing()
        {
            long ticks = new DateTime(2026, 12, 1, 8, 30, 0).Ticks;
            // Cache fields are joined by "-+-" in this order: user name, show name, VIP flag,
            // expiry text, and update time in ticks.
            UserInfo user = UserInfo.ToUserInfo("o6_abc-+-Alice-+-True-+-2027-06-30 00:00:00-+-" + ticks);
            Assert.Equal("o6_abc", user.UserName);
            Assert.Equal("Alice", user.ShowName);
            Assert.True(user.IsVIP);
            Assert.Equal("2027-06-30 00:00:00", user.ExpiredDate);
            Assert.Equal(ticks, user.UpdateDate.Ticks);
            // Writing with ToString and reading back with ToUserInfo gives the same text again.
            Assert.Equal(user.ToString(), UserInfo.ToUserInfo(user.ToString()).ToString());

            // A user who never bought has no expiry date.
            Assert.False(UserInfo.ToUserInfo("u-+--+-false-+--+-" + ticks).IsVIP);
            // Empty text and text without the separators both give null rather than an exception.
            Assert.Null(UserInfo.ToUserInfo(""));
            Assert.Null(UserInfo.ToUserInfo("not a cached user"));
        }

        [Fact]
        public void Privileges_AreListedFromTheDearestDown()
        {
            // OrderBy sorts the items by their own comparison, and the assert shows that it ranks
            // the higher price first: 198, 88, 30.
            var items = new[] { 30.0, 198.0, 88.0 }.Select(p => new PrivilegeItem { DigitalPrice = p }).OrderBy(p => p).ToArray();
            Assert.Equal(new[] { 198.0, 88.0, 30.0 }, items.Select(p => p.DigitalPrice));
        }

        [Fact]
        public void Price_IsReadFromTheTextAroundIt()
        {
            // The number inside currency text is read with grouping commas ignored, e.g.
            // "US$1,299.00" gives 1299; text with no number gives -1.
            Assert.Equal(12.5, "¥12.50".GetDoubleFromString());
            Assert.Equal(1299, "US$1,299.00".GetDoubleFromString());
            Assert.Equal(-1, "free".GetDoubleFromString());
        }

        // A plan with a property that can only be read, beside one that can be set.
        public class Plan
        {
            public string Name { get; set; }
            public string Label => "VIP " + Name;
        }

        [Fact]
        public void DeepClone_CopiesWhatCanBeSetAndSkipsReadOnlyProperties()
        {
            var item = new PrivilegeItem { Key = "001", Title = "VIP", Price = "30", DigitalPrice = 30, VIPType = 1 };
            PrivilegeItem copy = item.DeepClone();
            Assert.NotSame(item, copy);
            Assert.Equal(new object[] { "001", "VIP", "30", 30.0, 1 }, new object[] { copy.Key, copy.Title, copy.Price, copy.DigitalPrice, copy.VIPType });
            // Label has no setter, yet the clone shows "VIP a", because Label is computed from the
            // copied Name.
            Assert.Equal("VIP a", new Plan { Name = "a" }.DeepClone().Label);
        }
    }
}
