/*
 * Sends mail through SmtpSender and IsBasicEmail to a local SMTP sink that an xUnit class fixture
 * shares across all tests of the class. Each test instance writes a small attachment into its own
 * temp folder, and Dispose removes that folder. Subjects carry a GUID, so WaitForMessage picks out
 * the message of the current test among everything else the sink has received.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;
using PelreBex;
using Xunit;

namespace QlmControls.Tests
{
    public class MailTests : IClassFixture<SmtpSinkFixture>, IDisposable
    {
        private readonly SmtpSinkFixture sink;
        /// <summary>
        /// A GUID-named folder keeps the file name report.txt fixed, which is the name
        /// AssertAttachment expects.
        /// </summary>
        private readonly string attachment = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "report.txt");

        public MailTests(SmtpSinkFixture sink)
        {
            this.sink = sink;
            Directory.CreateDirectory(Path.GetDirectoryName(attachment));
            File.WriteAllText(attachment, "attached text");
        }

        public void Dispose()
        {
            Directory.Delete(Path.GetDirectoryName(attachment), true);
        }

        private static void AssertAttachment(MimeMessage message)
        {
            // Single() requires exactly one MIME-part attachment.
            MimePart part = message.Attachments.OfType<MimePart>().Single();
            Assert.Equal("report.txt", part.FileName);
            using (MemoryStream content = new MemoryStream())
            {
                // DecodeTo undoes the transfer encoding, so the bytes compared are the original
                // file text.
                part.Content.DecodeTo(content);
                Assert.Equal("attached text", System.Text.Encoding.UTF8.GetString(content.ToArray()));
            }
        }

        [Fact]
        public void SmtpSender_SendMail_DeliversSubjectBodyAndAttachment()
        {
            // The last argument enables sending; the disabled-sender test passes false there.
            SmtpSender sender = new SmtpSender("Tester", "wizard@test.example", "127.0.0.1", SmtpSinkFixture.Port, false, "", "", true);
            string subject = "MailKit " + Guid.NewGuid();

            // The To string holds two addresses separated by ';', one with a display name and one
            // without; both must arrive.
            bool sent = sender.SendMail("\"Licence Wizard\" <wizard@test.example>", "Other Name", "\"Customer\" <customer@test.example>;buyer@test.example", null, null, subject, "The licence body", false, new List<string> { attachment }, out string error, out string log);

            Assert.True(sent, error);
            MimeMessage message = sink.WaitForMessage(subject);
            Assert.NotNull(message);
            // The display name inside the from string wins over the fromDisplayName argument.
            MailboxAddress from = message.From.Mailboxes.Single();
            Assert.Equal("Licence Wizard", from.Name);
            Assert.Equal("wizard@test.example", from.Address);
            Assert.Equal(new[] { "customer@test.example", "buyer@test.example" }, message.To.Mailboxes.Select(m => m.Address));
            Assert.Contains("The licence body", message.TextBody);
            AssertAttachment(message);
        }

        [Fact]
        public void SmtpSender_SendMail_WithOnlyNoneRecipients_FailsWithoutSending()
        {
            SmtpSender sender = new SmtpSender("Tester", "wizard@test.example", "127.0.0.1", SmtpSinkFixture.Port, false, "", "", true);

            // The recipients "None" and "none" leave no real recipient, so SendMail returns false
            // with an error message.
            bool sent = sender.SendMail("wizard@test.example", "Wizard", "None", "none", null, "Nothing", "body", false, null, out string error, out string log);

            Assert.False(sent);
            Assert.Contains("not defined", error);
        }

        [Fact]
        public void SmtpSender_SendMail_WhenDisabled_SendsNothing()
        {
            SmtpSender sender = new SmtpSender("Tester", "wizard@test.example", "127.0.0.1", SmtpSinkFixture.Port, false, "", "", false);

            // With sending disabled, SendMail returns false.
            Assert.False(sender.SendMail("wizard@test.example", "Wizard", "customer@test.example", null, null, "Disabled", "body", false, null, out string error, out string log));
        }

        [Fact]
        public void IsBasicEmail_SendSmtpMail_DeliversSubjectBodyAndAttachment()
        {
            string subject = "System.Net.Mail " + Guid.NewGuid();

            // The single string argument is an attachment path.
            bool sent = IsBasicEmail.SendSmtpMail("127.0.0.1", "customer@test.example", "wizard@test.example", subject, "The basic body", attachment);

            Assert.True(sent);
            MimeMessage message = sink.WaitForMessage(subject);
            Assert.NotNull(message);
            Assert.Equal("wizard@test.example", message.From.Mailboxes.Single().Address);
            Assert.Equal("customer@test.example", message.To.Mailboxes.Single().Address);
            Assert.Contains("The basic body", message.TextBody);
            AssertAttachment(message);
        }

        [Fact]
        public void IsBasicEmail_SendSmtpMail_WithMissingAttachment_ReturnsFalse()
        {
            // An attachment path that does not exist makes SendSmtpMail return false.
            Assert.False(IsBasicEmail.SendSmtpMail("127.0.0.1", "customer@test.example", "wizard@test.example", "Missing", "body", attachment + ".missing"));
        }
    }
}
