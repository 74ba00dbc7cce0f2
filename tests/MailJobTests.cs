/*
 * Checks the jobs that send mail from start to finish. Each test starts a job through AspNetHost,
 * or calls CommonBL.SendEmail directly, and then scans the delivered messages in the maildir. It
 * looks for mail to the expected recipient that contains a given text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using Zalvirex.Project.BusinessLayer;
using ZalviRex.Project.Objects;

namespace ZalviRex.Tests
{
    /// <summary>
    /// The jobs that send mail, read back from the maildir of the SMTP server that .ci/run starts.
    /// </summary>
    public class MailJobTests
    {
        private const string Maildir = "/tmp/zalvirex-maildir";

        /// <summary>
        /// The address that the admin copy of each sign-up mail is expected to reach.
        /// </summary>
        private const string Admin = "admin@zalvirex.test";

        private static string[] MailsTo(string address, string mentioning)
        {
            // Reads every file in new/ on each call. A match needs a To header at the start of a
            // line plus the text anywhere in the mail. Unique addresses per test keep
            // Assert.Single from counting other tests' mail.
            return Directory.GetFiles(Path.Combine(Maildir, "new")).Select(File.ReadAllText)
                .Where(mail => mail.Contains("\nTo: " + address) && mail.Contains(mentioning)).ToArray();
        }

        [Fact]
        public void SignUpMailsTheUserAndTheAdmin()
        {
            string email = JobTests.NewEmail();

            Assert.True(AspNetHost.Call<bool>("SetUserInfo", new User { EmailId = email, Password = "secret", FirstName = "Ann", LastName = "Lee", isNewUser = true }));

            Assert.Contains("Dear Ann Lee,", Assert.Single(MailsTo(email, "Welcome to ZalviRex")));
            Assert.Contains("Name: Ann Lee", Assert.Single(MailsTo(Admin, email)));
        }

        [Fact]
        public void AUserFromAnotherSourceIsStoredAndMailed()
        {
            string email = JobTests.NewEmail();

            User stored = AspNetHost.Call<User>("SetAndGetUserInfoForOtherSourceAsObject", new User { EmailId = email, FirstName = "Gus", LastName = "Ray", SourceType = "Facebook", isNewUser = true });

            Assert.NotEmpty(stored.UserID);
            Assert.Equal("Facebook", stored.SourceType);
            Assert.Contains("Dear Gus Ray,", Assert.Single(MailsTo(email, "Welcome to ZalviRex")));
            Assert.Single(MailsTo(Admin, email));
        }

        [Fact]
        public void ForgotPasswordMailsTheStoredPasswordOnlyToAKnownEmail()
        {
            User user = JobTests.SignUp();
            string unknown = JobTests.NewEmail();

            Assert.True(AspNetHost.Call<bool>("GetForgotPasswordDetails", new User { EmailId = user.EmailId }));
            Assert.False(AspNetHost.Call<bool>("GetForgotPasswordDetails", new User { EmailId = unknown }));

            // The mail is expected to carry the stored password as plain text.
            Assert.Contains("is: secret", Assert.Single(MailsTo(user.EmailId, "Your ZalviRex password")));
            // An unknown address is expected to receive no mail at all.
            Assert.Empty(MailsTo(unknown, unknown));
        }

        [Fact]
        public void SendEmailUsesTheConfiguredSslAndClosesItsAttachments()
        {
            // Called in the test process, whose App.config asks for SSL that the server doesn't offer.
            string email = JobTests.NewEmail();
            string file = Path.GetTempFileName();

            // SendEmail is expected to return false, not throw, when the SSL connection fails.
            Assert.False(CommonBL.SendEmail(email, "Report", "body", Admin, "ZalviRex", null, null, new List<string> { file }));

            Assert.Empty(MailsTo(email, email));
            // Opening with FileShare.None throws if any handle to the attachment is still open, so
            // success shows that SendEmail released it even after failing.
            File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }
    }
}
