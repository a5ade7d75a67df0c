/*
 * Checks that DataHandler passes insert, update and delete calls to each subscribed observer. It
 * also checks that forwarding to an observer stops once its subscription is disposed.
 */
using System;
using System.Collections.Generic;
using Braledor.Manager.Domain;
using Xunit;

namespace Braledor.Tests
{
    // DataHandler carries a changed member/centre from the screen that saved it to the screens that show it
    // (centerview → BraledorWindow's centre name and logo, MemberView → AnalyzePage's member name, ...).
    public class DataHandlerTests
    {
        /// <summary>
        /// Records each change as "kind value" so the order of calls can be compared; the other
        /// observer methods ignore their input.
        /// </summary>
        private class Screen : IDataObserver<object>
        {
            public readonly List<string> Seen = new List<string>();
            public void OnInsert(object value) => Seen.Add("insert " + value);
            public void OnUpdate(object value) => Seen.Add("update " + value);
            public void OnDelete(object value) => Seen.Add("delete " + value);
            public void OnNext(object value) { }
            public void OnError(Exception error) { }
            public void OnCompleted() { }
        }

        [Fact]
        public void Changes_reach_every_subscribed_screen_until_it_unsubscribes()
        {
            var handler = new DataHandler();
            var window = new Screen();
            var analyzePage = new Screen();
            handler.Subscribe(window);
            IDisposable subscription = handler.Subscribe(analyzePage);

            handler.OnUpdate("centre");
            // Only analyzePage is unsubscribed, so window alone receives the insert and delete
            // that follow.
            subscription.Dispose();
            handler.OnInsert("member");
            handler.OnDelete("member");

            Assert.Equal(new[] { "update centre", "insert member", "delete member" }, window.Seen);
            Assert.Equal(new[] { "update centre" }, analyzePage.Seen);
        }
    }
}
