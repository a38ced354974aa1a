/*
 * Checks that the shared TokenContainer returns the very token object it generated, and returns
 * null for it once that object's ExpireTime is in the past.
 */
using System;
using NUnit.Framework;
using P1SyvonixContainer.Auth;

namespace FileUploadSwitcher.Tests
{
    public class TokenContainerTests
    {
        [Test]
        public void ExpiredTokenIsRejected()
        {
            var container = TokenContainer.GetInstance();
            var token = container.GenerateToken("server", 1, "api", "secret", 1);
            Assert.AreSame(token, container.GetToken(token.Key));

            token.ExpireTime = DateTime.Now.AddSeconds(-1);
            Assert.IsNull(container.GetToken(token.Key));
        }
    }
}
